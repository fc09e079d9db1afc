/*
 * Encodes an antenna value as four big-endian bytes, followed by a one-byte frequency, for a
 * five-byte body, and exposes byte 0 of msgBody as Result.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgCarrierWave : BaseMessage
    {
        public MsgCarrierWave(uint ant, byte freq)
        {
            msgBody = new byte[5];
            // For example, ant 0x00000003 is written as 00 00 00 03.
            msgBody[0] = (byte)((ant >> 24) & 0xFF);
            msgBody[1] = (byte)((ant >> 16) & 0xFF);
            msgBody[2] = (byte)((ant >> 8) & 0xFF);
            msgBody[3] = (byte)(ant & 0xFF);
            msgBody[4] = freq;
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

            public ushort Result
            {
                get
                {
                    // The byte is widened to ushort, so Result is between 0 and 255. There is no
                    // length check, so an empty buffer throws.
                    return buff[0];
                }
            }
        }
    }
}
