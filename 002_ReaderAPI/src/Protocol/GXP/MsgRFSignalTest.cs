/*
 * Sends an antenna value and a frequency byte in a five-byte body. The reply is read as a result
 * byte, a 32-bit big-endian frequency and an RSSI byte, and each field reads 0 when the reply is
 * too short to contain it.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgRFSignalTest : BaseMessage
    {
        public MsgRFSignalTest(uint ant, byte freq)
        {
            // This is the same five-byte layout used for the carrier-wave message: four big-endian
            // antenna bytes, then freq.
            msgBody = new byte[5];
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

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)
                    {
                        // ConfigResult takes byte 0, so the frequency starts at byte 1.
                        result = buff[0];
                    }
                    return result;
                }
            }

            public uint Freq
            {
                get
                {
                    // At least five bytes are needed. For example, bytes 1–4 of 00 00 03 98 give
                    // 920.
                    if (buff.Length >= 5)
                    {
                        return ((uint)buff[1] << 24 | (uint)buff[2] << 16 | (uint)buff[3] << 8 | (uint)buff[4]);
                    }
                    return 0;
                }
            }

            public byte RSSI
            {
                get
                {
                    // RSSI is byte 5, so a complete reply is six bytes: result, four frequency
                    // bytes, then RSSI.
                    if (buff.Length >= 6)
                    {
                        return buff[5];
                    }
                    return 0;
                }
            }
        }
    }
}
