/*
 * Wiegand output settings: on or off, frame format (26, 34 or 66 bit), whether the EPC or TID tail
 * is sent, and two pulse timing integers.
 */
namespace ReaderAPI.EntityClass
{
    public class Gate_WGParameter
    {
        public enum WGEnable
        {
            disable = 0,
            enable = 1
        }
        public enum WGConnFormat
        {
            WG_26 = 0,
            WG_34 = 1,
            WG_66 = 2
        }
        public enum TransContent
        {
            EPC_Tail = 0,
            TID_Tail = 1
        }
        public WGEnable isenable;
        public WGConnFormat format;
        public TransContent transcontent;
        public int NegativePulseWith;
        public int PulseInterval;
    }

}
