/*
 * Sends a query with no body set and reads the mode from byte 0 and a 16-bit time from bytes 1–2
 * of the reply, with 0 for any field whose bytes are missing.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgIdelModeQuery : BaseMessage
    {
        public MsgIdelModeQuery()
        {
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

            public byte IdelMode
            {
                get
                {
                    // A one-byte reply yields the mode, but IdelTime still reads 0.
                    if (buff.Length >= 1)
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
                    ushort time = 0;
                    // Bytes 1 and 2 form the time, high byte first, so 01 2C gives 300. A reply
                    // under three bytes gives 0.
                    if (buff.Length >= 3)
                    {
                        time = (ushort)((buff[1] << 8) + buff[2]);
                    }
                    return time;
                }
            }
        }
    }
}
