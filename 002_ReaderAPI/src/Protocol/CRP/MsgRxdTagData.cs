/*
 * Decodes a tag report notification from msgBody: a two-byte EPC length, the EPC, two bytes not
 * read here, an antenna byte, then type-tagged fields. The constructor walks those fields once and
 * stores RSSI, read result, TID, user data and reserved data in private fields that the properties
 * return. EPC and Antenna are re-read from the buffer on each access.
 */
using System;

namespace ReaderAPI.Protocol.CRP
{
    class MsgRxdTagData : BaseMessageNotification
    {
        public MsgRxdTagData() { }
        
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
                if (this.buff.Length >= 2)
                {
                    int epcLen = (this.buff[0] << 8) + this.buff[1];
                    // At least one byte must follow the antenna byte at epcLen + 4. With a 12-byte
                    // EPC, the EPC spans bytes 2 to 13, the antenna is byte 16 and parsing starts
                    // at 17.
                    if (this.buff.Length > epcLen + 5)
                    {
                        process(epcLen + 5);
                    }
                }
                
            }
            /// <summary>
            /// Types 1 and 2 carry one value byte. Types 3, 4 and 5 carry a two-byte big-endian
            /// length followed by that many bytes of TID, user or reserved data. An unknown type
            /// consumes only its own byte. A field cut off at the end of the buffer ends the walk,
            /// and earlier fields are kept.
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
                            //TID
                            if (p + 2 > buff.Length) return;
                            // For example, bytes 03 00 0C starting at p − 1 announce a 12-byte TID
                            // right after the length.
                            int tidLen = (buff[p] << 8) + buff[p + 1];
                            p += 2;
                            if (p + tidLen > buff.Length) return;
                            tid = new byte[tidLen];
                            Array.Copy(buff, p, tid, 0, tidLen);
                            p += tidLen;
                            break;
                        case 4:
                            if (p + 2 > buff.Length) return;
                            int userLen = (buff[p] << 8) + buff[p + 1];
                            p += 2;
                            if (p + userLen > buff.Length) return;
                            user = new byte[userLen];
                            Array.Copy(buff, p, user, 0, userLen);
                            p += userLen;
                            break;
                        case 5:
                            if (p + 2 > buff.Length) return;
                            int reserveLen = (buff[p] << 8) + buff[p + 1];
                            p += 2;
                            if (p + reserveLen > buff.Length) return;
                            reserved = new byte[reserveLen];
                            Array.Copy(buff, p, reserved, 0, reserveLen);
                            p += reserveLen;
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
                    byte[] epc = null;
                    if (buff.Length >= 2)
                    {
                        int epcLen = (buff[0] << 8) + buff[1];
                        // Returns null when the buffer cannot hold the declared EPC.
                        if (buff.Length >= epcLen + 2)
                        {
                            epc = new byte[epcLen];
                            Array.Copy(buff, 2, epc, 0, epcLen);
                        }
                    }
                    return epc;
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
                    if (buff.Length >= 2)
                    {
                        int epcLen = (buff[0] << 8) + buff[1];
                        // The antenna byte sits two bytes past the end of the EPC, and 0 is
                        // returned if the buffer stops before it.
                        if (buff.Length >= epcLen + 5)
                        {
                            ant = buff[epcLen + 4];
                        }
                    }
                    return ant;
                }
            }


            public double RSSI
            {
                get
                {
                    // The low 3 bits are the mantissa m and the upper 5 bits the exponent e. rssi
                    // stays null unless a type 1 field was parsed.
                    int bit1 = rssi[0] & 7;
                    int bit2 = (rssi[0]) >> 3;

                    // For e of 1 or more, 2 << (e − 1) equals 2^e. Byte 0x53 gives e = 10 and m =
                    // 3, so 20·log10(1024·1.375) − 110 ≈ −47.0.
                    double r = 20 * Math.Log10((2 << (bit2 - 1)) * (1 + bit1 / 8.0)) - 110;
                    return r;
                }
            }

            public byte[] TID
            {
                get
                {
                    // Null unless a type 3 field was parsed or a value was set.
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
