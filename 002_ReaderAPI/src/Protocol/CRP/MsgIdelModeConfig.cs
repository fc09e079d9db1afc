/*
 * Builds a fixed 4-byte idle-mode request holding the mode, a constant 1, and a big-endian time.
 * It exposes a view whose ConfigResult is the first byte of msgBody, or 0 if there is none.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgIdelModeConfig : BaseMessage
    {
        public MsgIdelModeConfig(byte mode, ushort time)
        {
            // Layout: mode, 1, high byte of time, low byte of time. For example, time 500 (0x01F4)
            // gives mode, 01, 01, F4.
            msgBody = new byte[4];
            msgBody[0] = mode;
            msgBody[1] = 1;
            msgBody[2] = (byte) (time >> 8);
            msgBody[3] = (byte) time;
        }

        public MsgIdelModeConfig.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgIdelModeConfig.ReceivedInfo(msgBody);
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
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
