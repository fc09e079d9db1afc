/*
 * Starts a real-time inventory with a single repeat byte and parses the summary reply. The reply
 * body holds the antenna at byte 0, a big-endian read rate at bytes 1 and 2, and a big-endian
 * total at bytes 3 to 6. Each field returns 0 when the body is too short to contain it.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary> 
    /// 实时盘点
    /// </summary>
    class RealTimeInventory : BaseMessage
    {
        public RealTimeInventory(byte repeat)
            : base()
        {
            msgBody = new byte[1] { repeat };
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
            public ReceivedInfo(byte[] buff)
                : base(buff) { }
            /// <summary>
            /// 天线
            /// </summary>
            public byte Antenna
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)
                    {
                        result = (byte)buff[0];
                    }
                    return result;
                }
            }
            /// <summary>
            /// 读取率
            /// </summary>
            public UInt16 ReadRate
            {
                get
                {
                    UInt16 result = 0;
                    if (buff.Length >= 3)
                    {
                        // For example, bytes 0x01 0x2C give a read rate of 300.
                        result = (UInt16)((buff[1] << 8) + buff[2]);
                    }
                    return result;
                }
            }
            /// <summary>
            /// 盘点出的总数量
            /// </summary>
            public UInt32 TotalRead
            {
                get
                {
                    UInt32 result = 0;
                    if (buff.Length >= 7)
                    {
                        // The shifted sum is computed as int and then cast, so a top byte of 0x80
                        // or more keeps its bit pattern as an unsigned value in an unchecked
                        // context. For example, bytes 00 01 86 A0 give 100000.
                        result = (UInt32)((buff[3] << 24) + (buff[4] << 16) + (buff[5] << 8) + buff[6]);
                    }
                    return result;
                }
            }
        }


    }
}
