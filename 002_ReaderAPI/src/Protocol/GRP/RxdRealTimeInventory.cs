/*
 * Parses one real-time inventory tag record. Byte 0 carries antenna bits and the EPC starts at
 * byte 3. The final byte holds both an RSSI index and an extra antenna flag. Bytes 1 and 2 are not
 * read, and the constructor sets no body.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;


namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 实时盘点
    /// </summary>
    class RxdRealTimeInventory : BaseMessage
    {

        public RxdRealTimeInventory()
            : base() { }
        /// <summary>
        /// 封装后的返回类
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(this.rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        /// <summary>
        /// 封装后的返回类
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }
 
            /// <summary>
            /// EPC
            /// </summary>
            public byte[] EPC
            {
                get
                {
                    byte[] result = null;
                    if (buff.Length > 4)
                    {
                        // Everything from byte 3 up to, but not including, the last byte is the
                        // EPC. A 16-byte body gives a 12-byte EPC at bytes 3 to 14, and bodies of
                        // 4 bytes or fewer give null.
                        int epclen = buff.Length - 4;
                        result = new byte[epclen];
                        Array.Copy(buff, 3, result, 0, epclen);
                    }
                    return result;
                }
            }
            /// <summary>
            /// 天线
            /// </summary>
            public byte Antenna
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)
                        result = (byte)(buff[0] & 0x3);
                    if ((buff[buff.Length - 1] & 0x80) > 0)
                    {
                        result += 4;
                    }
                    return result;
                }
            }
            /// <summary>
            /// RSSI
            /// </summary>
            public int RSSI
            {
                get
                {
                    byte RSSIVal = buff[buff.Length - 1];
                    if ((RSSIVal & 0x80) > 0)
                    {
                        // Bit 7 belongs to the antenna number, so it is cleared before the
                        // remaining value (0 to 127) indexes VALLEZO.RSSIDictionary.List. For
                        // example, 0x85 looks up entry 5.
                        RSSIVal &= 0x7F;
                    }
                    return VALLEZO.RSSIDictionary.List[RSSIVal];
                }
            }
        }
    }
}
