/*
 * Builds a keep-time configuration body: a leading byte, then up to two three-byte blocks, each a
 * flag of 1 followed by a big-endian 16-bit time. The antenna block comes first and the frequency
 * block second. One constructor fixes the leading byte at 1; the other writes a caller-supplied
 * address there, and the layout is otherwise identical. Byte 0 of the reply is read as
 * ConfigResult.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgKeepTimeConfig : BaseMessage
    {
        public MsgKeepTimeConfig(ushort antkeeptime, ushort freqkeeptime)
        {
            // step is the write cursor and starts just past the leading byte; count starts at 1 to
            // cover that byte.
            byte step = 1;
            byte count = 1;
            if (antkeeptime >= 0)
            {
                count += 3;
            }
            // The frequency block is added only when freqkeeptime is nonzero, so passing 0 leaves
            // it out entirely.
            if (freqkeeptime > 0)
            {
                count += 3;
            }

            // For example, antkeeptime 500 (0x01F4) and freqkeeptime 200 (0x00C8) give 01 01 01 F4
            // 01 00 C8; with freqkeeptime 0 the body ends after 01 F4.
            msgBody = new byte[count];
            // Leading byte is always 1 in this overload; the other overload takes an address and
            // writes it as the leading byte.
            msgBody[0] = 1;
            if (antkeeptime >= 0)
            {
                // Each block starts with a 1 before its high and low bytes.
                msgBody[step++] = 1;
                msgBody[step++] = (byte)(antkeeptime >> 8);
                msgBody[step++] = (byte)antkeeptime;
            }
            if (freqkeeptime > 0)
            {
                msgBody[step++] = 1;
                msgBody[step++] = (byte)(freqkeeptime >> 8);
                msgBody[step++] = (byte)freqkeeptime;
            }
        }

        /// <summary>
        /// The address argument is written as the leading byte of the body.
        /// </summary>
        public MsgKeepTimeConfig(byte address, ushort antkeeptime, ushort freqkeeptime)
        {
            byte step = 1;
            byte count = 1;
            if (antkeeptime >= 0)
            {
                count += 3;
            }
            if (freqkeeptime > 0)
            {
                count += 3;
            }

            msgBody = new byte[count];
            // Only this byte differs from the other constructor; the address appears at the same
            // offset the query message sends.
            msgBody[0] = address;

            if (antkeeptime >= 0)
            {
                msgBody[step++] = 1;
                msgBody[step++] = (byte)(antkeeptime >> 8);
                msgBody[step++] = (byte)antkeeptime;
            }
            if (freqkeeptime > 0)
            {
                msgBody[step++] = 1;
                msgBody[step++] = (byte)(freqkeeptime >> 8);
                msgBody[step++] = (byte)freqkeeptime;
            }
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
                    // An empty reply reads as 0.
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
