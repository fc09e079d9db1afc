/*
 * Decodes a tag report notification from msgBody in which the first eight bytes are the tag's TID
 * and byte 8 is the antenna. From byte 9 on, the constructor walks type-tagged fields and stores
 * RSSI, read result and user data in private fields that the properties return. The EPC getter
 * returns null on every call.
 */
using System;

namespace ReaderAPI.Protocol.CRP
{
    class MsgRxd6BTagData : BaseMessageNotification
    {
        public MsgRxd6BTagData() { }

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

        #region Internal Class

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            byte[] rssi;
            byte tagReadResult;
            byte[] tid;
            byte[] user;
            byte[] reserved;
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
                // Parsing starts only when at least two bytes follow the antenna byte. Shorter
                // buffers leave every parsed field at its default.
                if (this.buff.Length >= 11)
                {
                    process(9);
                }

            }
            /// <summary>
            /// p is the index of the next type byte. Types 1 and 2 each carry one value byte, and
            /// type 3 carries a one-byte length then that many user bytes. Any other type consumes
            /// only its type byte. A field cut off by the buffer end stops the walk, keeping the
            /// fields read so far.
            /// </summary>
            void process(int p)
            {
                do
                {
                    byte type = buff[p];
                    p++;
                    switch (type)
                    {
                        case 1:
                            //RSSI
                            if (p >= buff.Length) return;
                            rssi = new byte[] { buff[p] };
                            p++;
                            break;
                        case 2:
                            if (p >= buff.Length) return;
                            tagReadResult = buff[p];
                            p++;
                            break;
                        case 3:
                            if (p >= buff.Length) return;
                            int userLen = (buff[p]);
                            p++;
                            // For type 3 with length byte 4 at index 10, bytes 11 to 14 become
                            // UserData.
                            if (p + userLen > buff.Length) return;
                            user = new byte[userLen];
                            Array.Copy(buff, p, user, 0, userLen);
                            p += userLen;
                            break;
                    }

                } while (p < buff.Length);
            }

            /// <summary>
            /// 获取EPC信息
            /// </summary>
            public byte[] EPC
            {
                get
                {


                    return null;
                }

            }

            /// <summary>
            /// 获取天线号
            /// </summary>
            public byte Antenna
            {
                get
                {
                    byte ant = 0;
                    if (buff.Length >= 9)
                    {
                        ant = buff[8];
                    }
                    return ant;
                }
            }


            public double RSSI
            {
                get
                {
                    // The RSSI byte is split into a 3-bit mantissa m (low bits) and a 5-bit
                    // exponent e (high bits). rssi is set only when a type 1 field was parsed.
                    int bit1 = rssi[0] & 7;
                    int bit2 = (rssi[0]) >> 3;

                    // The value is 20·log10(2^e·(1 + m/8)) − 110. Byte 0x50 gives e = 10 and m =
                    // 0, so 20·log10(1024) − 110 ≈ −49.8.
                    double r = 20 * Math.Log10(Math.Pow(2, bit2) * (1 + bit1 / (Math.Pow(2, 3)))) - 110;
                    return r;
                }
            }

            public byte[] TID
            {
                get
                {
                    // Each read builds a fresh copy of bytes 0 to 7, which replaces any value
                    // given to the setter. A buffer under eight bytes yields eight zero bytes.
                    tid = new byte[8];
                    if (buff.Length >= 8)
                    {
                        Array.Copy(buff, 0, tid, 0, 8);
                    }

                    return tid;
                }
                set
                {
                    tid = value;
                }
            }


            public byte[] UserData
            {
                get
                {
                    return user;
                }
                set
                {
                    user = value;
                }
            }


            public byte TagReadResult
            {
                get
                {
                    return tagReadResult;
                }
                set
                {
                    tagReadResult = value;
                }
            }


            public byte[] Reserved
            {
                get
                {
                    // Only the setter assigns reserved, and parsing never fills it.
                    return reserved;
                }
                set
                {
                    reserved = value;
                }
            }
        }

        #endregion
    }
}
