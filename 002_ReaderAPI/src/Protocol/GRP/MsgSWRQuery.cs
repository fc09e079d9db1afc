/*
 * Builds a six-byte query of an address byte, the big-endian antenna and a frequency byte. It
 * reads forward and reflected values and the CalcType byte from the reply. The two constructors
 * differ only in the first byte: 0x01 by default, or an address the caller chooses.
 */
using System;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgSWRQuery : BaseMessage
    {
        public MsgSWRQuery(uint ant, byte freq)
        {
            msgBody = new byte[6];
            msgBody[0] = 0x01;
            msgBody[1] = (byte)(ant >> 24);
            msgBody[2] = (byte)(ant >> 16);
            msgBody[3] = (byte)(ant >> 8);
            msgBody[4] = (byte)(ant);
            msgBody[5] = freq;
        }
        /// <summary>
        /// Same layout as the other constructor, with the caller's address in place of 0x01.
        /// </summary>
        public MsgSWRQuery(byte address, uint ant, byte freq)
        {
            msgBody = new byte[6];
            msgBody[0] = address;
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
        //信息应答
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
            /// 下行的值
            /// </summary>
            public UInt16 Forward
            {
                get
                {
                    // Each value is a single byte widened to UInt16; byte 0 of the reply is not
                    // exposed.
                    UInt16 result = 0;
                    // A payload of one byte or less gives 0.
                    if (this.buff.Length > 1)
                    {
                        result = this.buff[1];
                    }
                    return result;
                }
            }
            /// <summary>
            /// 反射的值
            /// </summary>
            public UInt16 BackWord
            {
                get
                {
                    UInt16 result = 0;
                    // The reflected value comes from byte 2, and is 0 when the reply has two bytes
                    // or fewer.
                    if (this.buff.Length > 2)
                    {
                        result = this.buff[2];
                    }
                    return result;
                }
            }

            public byte CalcType
            {
                get
                {
                    byte result = 0;
                    // Byte 3, or 0 on a reply of three bytes or fewer.
                    if (this.buff.Length > 3)
                    {
                        result = this.buff[3];
                    }
                    return result;
                }
            }
        }
    }
}
