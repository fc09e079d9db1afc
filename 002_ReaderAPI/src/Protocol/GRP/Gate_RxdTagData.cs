/*
 * Parses an unsolicited tag report into an RxdTagData. The decoded body holds a two-byte
 * big-endian EPC length, the EPC, two CRC bytes, and a status section of antenna, two RSSI bytes
 * and a state byte. Optional tagged blocks follow. ReadBlock walks those blocks with a shared
 * cursor, so TID, user and reserved data are taken only in that order.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using System;
namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 标签主动上传类
    /// </summary>
    class Gate_RxdTagData : BaseMessageNotification
    {
        public Gate_RxdTagData()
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
            /// 标签数据
            /// </summary>
            public RxdTagData TagData
            {
                get
                {
                    RxdTagData rxData = null;
                    // A non-null body always yields an RxdTagData, even when the EPC does not fit;
                    // its fields then keep their defaults.
                    if (this.buff != null)
                    {
                        int deftPoint = 0;
                        rxData = new RxdTagData();
                        if (this.buff.Length >= 2 && this.buff.Length >= 2 + (this.buff[0] << 8) + this.buff[1])
                        {
                            rxData.EPC = new byte[(this.buff[0] << 8) + this.buff[1]];
                            deftPoint += 2;
                            Array.Copy(this.buff, deftPoint, rxData.EPC, 0, rxData.EPC.Length);
                            deftPoint += rxData.EPC.Length;
                            deftPoint += 2;//CRC
                            byte state = 0;
                            // The status section needs EPC length + 8 bytes in total. With a
                            // 12-byte EPC that is 20 bytes, putting the antenna at byte 16, the
                            // RSSI at 17 and 18, and the state at 19.
                            if (this.buff.Length >= rxData.EPC.Length + 8) //状态值解析
                            {
                                rxData.Antenna = this.buff[deftPoint];
                                deftPoint += 1;
                                byte[] rssibytes = { (byte)0x00, this.buff[deftPoint] };
                                deftPoint += 1;
                                // The RSSI bytes are swapped for BitConverter, so on a
                                // little-endian machine 0xFF, 0x38 gives -200 and then -20.0.
                                rssibytes[0] = this.buff[deftPoint];
                                deftPoint += 1;
                                short RSSI = BitConverter.ToInt16(rssibytes, 0);
                                rxData.RSSI = RSSI / 10.0;
                                state = this.buff[deftPoint];
                                deftPoint += 1;
                            }
                            // Blocks are read only when the state byte is 0 and at least two bytes
                            // follow the status section. Each block is a marker byte (0x03, 0x04
                            // or 0x05), a two-byte big-endian length, then the data.
                            if (state == 0 && this.buff.Length >= rxData.EPC.Length + 10)
                            {
                                if (this.buff[deftPoint] == 0x03)
                                {
                                    rxData.TID = ReadBlock(ref deftPoint);
                                }
                                if (this.buff.Length > deftPoint && this.buff[deftPoint] == 0x04)
                                {
                                    rxData.UserData = ReadBlock(ref deftPoint);
                                }
                                if (this.buff.Length > deftPoint && this.buff[deftPoint] == 0x05)
                                {
                                    rxData.ReserveData = ReadBlock(ref deftPoint);
                                }
                            }
                        }
                    }
                    return rxData;
                }
            }

            /// <summary>
            /// On a truncated header or truncated data the block is null and the cursor does not
            /// move. The next marker test then reads the same byte and fails.
            /// </summary>
            private byte[] ReadBlock(ref int point)
            {
                if (this.buff.Length < point + 3)
                    return null;
                int len = (this.buff[point + 1] << 8) + this.buff[point + 2];
                if (this.buff.Length < point + 3 + len)
                    return null;
                byte[] block = new byte[len];
                Array.Copy(this.buff, point + 3, block, 0, len);
                point += 3 + len;
                return block;
            }
        }
    }
}
