/*
 * Reader network info: target and reader addresses and ports, a work mode, a 6-byte MAC array with
 * its string form, and a receive buffer.
 */
namespace ReaderAPI.EntityClass
{
    public class ReaderServerInfo
    {
        public string  target_IP;
        public int target_Port;
        public int work_Mode;
        public string reader_IP;
        public string reader_GateWay;
        public string reader_Mask;
        public int reader_Port;
        public byte[] reader_MAC = new byte[6];
        public string MAC_Str;


        public byte[] receiveBuf;
    }
}
