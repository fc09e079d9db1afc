/*
 * Abstract base that keeps a received byte buffer for its subclasses.
 */
namespace ReaderAPI.Core
{
    internal abstract class ReceivedInfo
    {
        protected byte[] buff;

        public ReceivedInfo(byte[] buff)
        {
            this.buff = buff;
        }
    }
}
