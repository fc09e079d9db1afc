/*
 * Sends a one-byte body holding an address, which is 1 by default. It reads two 16-bit times from
 * the reply at the same offsets where the config body places its antenna and frequency values.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgKeepTimeQuery : BaseMessage
    {
        public MsgKeepTimeQuery()
        {
            // The default 1 matches the leading byte of the parameterless config constructor.
            msgBody = new byte[] { 1 };
        }

        public MsgKeepTimeQuery(byte address)
        {
            msgBody = new byte[] { address };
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

            public ushort KeepTime
            {
                get
                {
                    ushort time = 0;
                    // At least four bytes are needed. Bytes 2–3 are read big-endian, skipping the
                    // leading byte and the block flag.
                    if (buff.Length > 3)
                    {
                        time = (ushort)((buff[2] << 8) + buff[3]);
                    }
                    return time;
                }
            }

            public ushort FreqTime
            {
                get
                {
                    ushort time = 0;
                    // At least seven bytes are needed. For example, 00 C8 at offsets 5–6 gives
                    // 200. A reply without the second block reads as 0.
                    if (buff.Length > 6)
                    {
                        time = (ushort)((buff[5] << 8) + buff[6]);
                    }
                    return time;
                }
            }
        }
    }
}
