/*
 * Requests one buffered tag record from the reader and parses that record from the decoded reply.
 * The three-byte body starts with 0x00. The handler registered on OnExecuting copies two bytes
 * from the previous raw reply into body bytes 1 and 2, so a repeated execution carries values from
 * the last reply. ReceivedMessage builds a new ReceivedInfo from rxData on each access. Its
 * properties read fixed offsets, or offsets shifted by the EPC length read in the constructor.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 读取缓存标签数据
    /// </summary>
    class Gate_RxdBufData : BaseMessage
    {
        public Gate_RxdBufData()
            : base()
        {
            msgBody = new byte[3];
            msgBody[0] = 0x00;
            this.isReturn = false;
            this.OnExecuting += new EventHandler(Gate_RxdBufData_OnExecuting);
        }

        private void Gate_RxdBufData_OnExecuting(object sender, EventArgs e)
        {
            if (this.rxData != null)
            {
                // Offsets 5 and 6 index the raw frame in rxData, not the decoded body. Before any
                // reply exists rxData is null, and the two bytes stay 0.
                Array.Copy(this.rxData, 5, msgBody, 1, 2);
            }
        }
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
            private int epcLen;
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
                // epcLen is read big-endian from bytes 8 and 9, and stays 0 when the body is
                // shorter than 10 bytes. EPC, PC, Antenna, RSSI and TID all shift by it.
                if (buff.Length >= 10)
                {
                    epcLen = (buff[8] << 8) + buff[9];
                }
            }
            /// <summary>
            /// 标签序号
            /// </summary>
            public UInt16 TagNUM
            {
                get
                {
                    UInt16 result = 0;
                    if (buff.Length >= 2)
                    {
                        // Bytes 0 and 1 form a big-endian number; for example, 0x01 0x2C gives
                        // 300.
                        result = (UInt16)((buff[0] << 8) + buff[1]);
                    }
                    return result;
                }
            }
            /// <summary>
            /// 时间
            /// </summary>
            public DateTime Time
            {
                get
                {
                    DateTime result = DateTime.MinValue;
                    byte[] timeBytes = null;
                    if (buff.Length >= 6)
                    {
                        timeBytes = new byte[4];
                        Array.Copy(buff, 2, timeBytes, 0, 4);
                        // Four big-endian bytes are read as seconds and added to the 1970 base.
                        // For example, 00 00 0E 10 is 3600 seconds, one hour after the base. A
                        // body shorter than 6 bytes leaves DateTime.MinValue.
                        int seconds = (timeBytes[0] << 24) + (timeBytes[1] << 16) + (timeBytes[2] << 8) + timeBytes[3];
                        result = new DateTime(1970, 1, 1).AddSeconds(seconds);
                    }
                    return result;
                }
            }
            /// <summary>
            /// 通道
            /// </summary>
            public byte Chanel
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 7)
                    {
                        result = buff[6];
                    }
                    return result;
                }
            }
            /// <summary>
            /// 进出状态
            /// </summary>
            public byte InOutState
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 8)
                    {
                        result = buff[7];
                    }
                    return result;
                }
            }
            /// <summary>
            /// EPC
            /// </summary>
            public byte[] EPC
            {
                get
                {
                    byte[] result = null;
                    // The EPC starts at byte 10 and is epcLen bytes long. A body too short for it
                    // yields null rather than a partial array.
                    if (buff.Length >= 10 + epcLen)
                    {
                        result = new byte[epcLen];
                        Array.Copy(buff, 10, result, 0, result.Length);
                    }
                    return result;
                }
            }
            /// <summary>
            /// PC
            /// </summary>
            public byte[] PC
            {
                get
                {
                    byte[] result = null;
                    if (buff.Length >= 12 + epcLen)
                    {
                        result = new byte[2];
                        // The two PC bytes follow the EPC directly. With epcLen 12 they sit at
                        // bytes 22 and 23, with the antenna at 24 and the RSSI at 25 and 26.
                        Array.Copy(buff, 10 + epcLen, result, 0, 2);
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
                    if (buff.Length >= 13 + epcLen)
                    {
                        result = buff[12 + epcLen];
                    }
                    return result;
                }
            }
            /// <summary>
            /// RSSI
            /// </summary>
            public double RSSI
            {
                get
                {
                    double result = 0;
                    if (buff.Length >= 15 + epcLen)
                    {
                        // The array is filled in reverse for BitConverter, so on a little-endian
                        // machine byte 13+epcLen becomes the high byte. For example, 0xFF, 0x38
                        // gives -200 and an RSSI of -20.0.
                        byte[] rssibytes = { (byte)0x00, buff[13 + epcLen] };
                        rssibytes[0] = buff[14 + epcLen];
                        result = BitConverter.ToInt16(rssibytes, 0) / 10.0;
                    }
                    return result;
                }
            }
            /// <summary>
            /// TID
            /// </summary>
            public byte[] TID
            {
                get
                {
                    byte[] result = null;
                    if (buff.Length >= 19 + epcLen)
                    {
                        // The TID section must begin with a 0x00 byte, then the 0x03 marker, then
                        // a big-endian two-byte length. With epcLen 12 these are bytes 27, 28 and
                        // 29 to 30, and the TID data starts at byte 31. Any mismatch, or a
                        // truncated TID, returns null.
                        int deftPoint = 15 + epcLen;
                        if (buff[deftPoint] == 0x00)
                        {
                            deftPoint += 1;
                            if (buff[deftPoint] == 0x03)
                            {
                                int tidLen = (buff[deftPoint + 1] << 8) + buff[deftPoint + 2];
                                deftPoint += 3;
                                if (buff.Length >= deftPoint + tidLen)
                                {
                                    result = new byte[tidLen];
                                    Array.Copy(buff, deftPoint, result, 0, result.Length);
                                }
                            }
                        }
                    }
                    return result;
                }
            }
        }
    }
}
