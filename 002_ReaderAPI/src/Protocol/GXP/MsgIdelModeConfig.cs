/*
 * Builds a four-byte body of mode, a constant 1, then the 16-bit time in big-endian order. Byte 0
 * of the reply is read as ConfigResult, which is 0 when the reply is empty.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgIdelModeConfig : BaseMessage
    {
        public MsgIdelModeConfig(byte mode, ushort time)
        {
            msgBody = new byte[4];
            msgBody[0] = mode;
            msgBody[1] = 1;
            // The time is split high byte first, so 300 (0x012C) is written as 01 2C.
            msgBody[2] = (byte)(time >> 8);
            msgBody[3] = (byte)time;
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // An empty buffer gives 0 instead of throwing.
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
