/*
 * Builds a one-byte body holding a ProtocolVersion value, and exposes a view whose ConfigResult is
 * the first byte of msgBody, or 0 when that is empty.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgProtocolTypeConfig : BaseMessage
    {
        public MsgProtocolTypeConfig(ProtocolVersion protocol)
        {
            // The cast keeps only the low 8 bits of the enum's numeric value.
            msgBody = new byte[] { (byte) protocol };
        }

        public MsgProtocolTypeConfig.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgProtocolTypeConfig.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)
                    {
                        // The result is byte 0 of the wrapped buffer.
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
