/*
 * Gate in/out state report: three integer counters and a state byte.
 */
namespace ReaderAPI.EntityClass
{
    public class Gate_InOutStateParameter
    {
        public int Inter;
        public int In;
        public int Out;
        public byte State;
    }
}
