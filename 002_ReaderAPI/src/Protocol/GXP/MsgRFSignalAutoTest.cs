/*
 * Builds a nine-byte automatic RF test body: a big-endian 32-bit antenna value, big-endian 16-bit
 * start and end frequencies, and a loop flag byte. Byte 0 of the reply is read as ConfigResult.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgRFSignalAutoTest : BaseMessage
    {
        public MsgRFSignalAutoTest(uint ant, ushort startfreq, ushort endfreq, bool loop)
        {
            // The layout is fixed: bytes 0–3 are the antenna, 4–5 the start frequency, 6–7 the end
            // frequency, and 8 the loop flag.
            msgBody = new byte[9];
            msgBody[0] = (byte)((ant >> 24) & 0xFF);
            msgBody[1] = (byte)((ant >> 16) & 0xFF);
            msgBody[2] = (byte)((ant >> 8) & 0xFF);
            msgBody[3] = (byte)(ant & 0xFF);
            // For example, startfreq 920 (0x0398) becomes 03 98.
            msgBody[4] = (byte)(startfreq >> 8);
            msgBody[5] = (byte)startfreq;
            msgBody[6] = (byte)(endfreq >> 8);
            msgBody[7] = (byte)endfreq;
            // true is sent as 1 and false as 0.
            msgBody[8] = (byte)(loop == true?1:0);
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
