/*
 * Queries the reader's RFID capabilities and parses the reply body by fixed offsets: minimum and
 * maximum power, antenna count, a counted frequency list and a counted protocol list. Each
 * property checks the body length on its own and returns 0 or null when the body is too short.
 */
using System;

namespace ReaderAPI.Protocol.GXP
{
    class MsgRfidCapabilityQuery: BaseMessage
    {
        public MsgRfidCapabilityQuery()
            : base()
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
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public byte MinPower
            {
                get
                {
                    byte power = 0;
                    if (buff.Length >= 1)
                    {
                        power = buff[0];
                    }
                    return power;
                }
            }
            public byte MaxPower
            {
                get
                {
                    byte power = 0;
                    if (buff.Length >= 2)
                    {
                        power = buff[1];
                    }
                    return power;
                }
            }
            public byte AntennaCount
            {
                get
                {
                    byte count = 0;
                    if (buff.Length >= 3)
                    {
                        count = buff[2];
                    }
                    return count;
                }
            }
            public byte[] FreqList
            {
                get
                {
                    byte[] list = null;
                    if (buff.Length >= 5)
                    {
                        // Bytes 3-4 give the big-endian count F, and the list follows at index 5.
                        // If the body is shorter than F + 5, the array keeps its size F but stays
                        // zero-filled.
                        int freqCount = (buff[3] << 8) + buff[4];
                        list = new byte[freqCount];
                        if (buff.Length >= freqCount + 5)
                        {
                            Array.Copy(buff, 5, list, 0, freqCount);
                        }
                    }

                    return list;
                }
            }
            public byte[] RfidProtocolList
            {
                get
                {
                    // The protocol count P sits right after the frequency list, at F + 5 and F +
                    // 6, and the list starts at F + 7. For {10, 30, 4, 0, 2, f1, f2, 0, 1, p1}, F
                    // is 2, P is 1 and the result is {p1}. A body too short for P returns a
                    // zero-filled array of F bytes, and one too short for the list returns a
                    // zero-filled array of P bytes.
                    byte[] list = null;
                    if (buff.Length >= 5)
                    {
                        int freqCount = (buff[3] << 8) + buff[4];
                        list = new byte[freqCount];
                        if (buff.Length >= freqCount + 7)
                        {
                            int protocolCount = (buff[freqCount + 5] << 8) + buff[freqCount + 6];
                            list = new byte[protocolCount];
                            if (buff.Length >= protocolCount + freqCount + 7)
                            {
                                Array.Copy(buff, freqCount + 7, list, 0, protocolCount);
                            }
                        }
                    }

                    return list;
                }
            }
        }
    }
}
