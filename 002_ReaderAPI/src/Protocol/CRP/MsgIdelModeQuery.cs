/*
 * Sends an empty query and exposes a view that reads an idle mode from byte 0 and a big-endian
 * idle time from bytes 1 and 2. Each value defaults to 0 when the buffer is too short.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgIdelModeQuery : BaseMessage
    {
        public MsgIdelModeQuery()
        {
        }

        public MsgIdelModeQuery.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgIdelModeQuery.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public byte IdelMode
            {
                get
                {
                    if (buff.Length > 0)
                    {
                        return buff[0];
                    }
                    return 0;
                }
            }

            public ushort IdelTime
            {
                get
                {
                    ushort result = 0;
                    // At least 3 bytes are required. With fewer, the time is 0 even when a mode
                    // byte is present.
                    if (buff.Length > 2)
                    {
                        // Bytes 01 F4 at offsets 1 and 2 give 0x01F4, which is 500.
                        result = (ushort) ((buff[1] << 8) | buff[2]);
                    }
                    return result;
                }
            }
        }
    }
}
