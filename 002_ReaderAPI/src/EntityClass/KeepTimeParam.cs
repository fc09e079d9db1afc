/*
 * Dwell times, as 16-bit values, for each antenna and each frequency.
 */
namespace ReaderAPI.EntityClass
{
    public class KeepTimeParam
    {
        public ushort AntKeepTime;
        public ushort FreqKeepTime;
    }
}
