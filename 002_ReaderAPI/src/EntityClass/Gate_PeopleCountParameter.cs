/*
 * People-count settings: three integer counters and a display mode byte.
 */
namespace ReaderAPI.EntityClass
{
    public class Gate_PeopleCountParameter
    {
        public int Inter;
        public int In;
        public int Out;
        public byte DisplayMode;
    }
}
