/*
 * Fields of one frame, shared by sent and received messages; head defaults to 0xEA and address to
 * 0xFF.
 */
namespace ReaderAPI.Protocol.GRP
{
    abstract class MessageFrame
    {
        protected ushort msgLength;
        protected uint msgType;
        protected byte[] msgBody;
        protected byte crc;

        protected byte head = 0xEA;
        protected internal byte address = 0xFF;
        protected MessageFrame()
        {
        }
    }
}
