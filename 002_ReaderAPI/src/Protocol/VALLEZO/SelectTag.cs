/*
 * Parses the reply to a tag-select command into an EPC, an antenna number and an RSSI. The reply
 * is read from both ends: three leading bytes, then the EPC, then one trailing byte. The high bit
 * of that trailing byte extends the antenna number, and its low seven bits index the RSSI table.
 */
using System;
using System.Collections.Generic;
using ReaderAPI;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.VALLEZO
{
    class SelectTag : BaseMessage
    {
        public SelectTag()
            : base()
        { }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rxbody = Decode.getRxMessageData(rxData);
                if (rxbody == null)
                {
                    return null;
                }
                return new ReceivedInfo(rxbody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
         
            public ReceivedInfo(byte[] buff)
              : base(buff)
            {
            }

            public byte[] EPC
            {
                get
                {
                    byte[] v = null;
                    if (buff.Length > 4)
                    {
                        // The EPC spans from offset 3 up to but not including the last byte, so a
                        // 16-byte reply yields a 12-byte EPC.
                        int len1 = buff.Length - 4;
                        v = new byte[len1];
                        Array.Copy(buff, 3, v, 0, len1);
                    }
                    return v;
                }
            }
            public byte Antenna
            {
                get
                {
                    byte v = 0x00;
                    if (buff.Length >= 1)
                    {
                        // The low two bits of the first byte give 0 to 3, and the trailing high
                        // bit adds 4, so values run 0 to 7.
                        v = (byte)(buff[0] & 0x03);
                    }

                    if ((buff[buff.Length - 1] & 0x80) > 0)
                    {
                        v += 4;
                    }

                    return v;
                }
            }
            public int RSSI
            {
                get
                {
                    // A last byte of 0x85 adds 4 to the antenna and looks up entry 5 in
                    // RSSIDictionary.List.
                    byte rssi = buff[buff.Length - 1];
                    if ((rssi & 0x80) > 0)
                    {
                        rssi &= 0x7F;
                    }
                    return RSSIDictionary.List[rssi];
                }
            }


        }
    }
}
