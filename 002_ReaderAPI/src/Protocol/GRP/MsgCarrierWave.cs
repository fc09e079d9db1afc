/*
 * Builds a carrier test command and reads its result. The six-byte body is 0x01, the antenna value
 * as four big-endian bytes, then the frequency byte.
 */
using System;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgCarrierWave : BaseMessage
    {
        public MsgCarrierWave(uint ant, byte freq)
        {
            msgBody = new byte[6];
            msgBody[0] = 0x01;
            // Antenna 0x00000003 becomes 00 00 00 03.
            msgBody[1] = (byte)(ant >> 24);
            msgBody[2] = (byte)(ant >> 16);
            msgBody[3] = (byte)(ant >> 8);
            msgBody[4] = (byte)(ant);
            msgBody[5] = freq;
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] buff = Decode.getRxMessageData(rxData);
                if (buff == null)
                {
                    return null;
                }
                return new ReceivedInfo(buff);
            }
        }
        //载波测试应答
        /// <summary>
        /// 处理数据流的信息，得到对应的属性信息
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }
            /// <summary>
            /// 测试结果
            /// </summary>
            public UInt16 Result
            {
                get
                {

                    // The result is the first payload byte, widened to UInt16.
                    return this.buff[0];
                }
            }
 
        }
    }
}
