/*
 * Builds a five-byte command of the big-endian antenna and a frequency byte, and reads a reply of
 * result, 32-bit frequency and RSSI. Each reply property checks the length it needs and returns 0
 * on a shorter payload.
 */
using System;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgRFSignalTest : BaseMessage
    {
        public MsgRFSignalTest(uint ant, byte freq)
        {
            // There is no 0x01 prefix: the antenna starts at byte 0 and the frequency is byte 4.
            msgBody = new byte[5];
            msgBody[0] = (byte)(ant >> 24);
            msgBody[1] = (byte)(ant >> 16);
            msgBody[2] = (byte)(ant >> 8);
            msgBody[3] = (byte)(ant);
            msgBody[4] = freq;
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
        //查询应答
        /// <summary>
        /// 处理数据流的信息，得到对应的属性信息
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }
            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (this.buff.Length >= 1)
                    {
                        result = this.buff[0];
                    }
                    return result;
                }
            }
            public UInt32 Freq
            {
                get
                {
                    if (this.buff.Length >= 5)
                    {
                        // Bytes 1 to 4 are read big-endian, so 00 0D BB A0 gives 900000. The casts
                        // keep the arithmetic in UInt32 to match the return type.
                        return ((UInt32)this.buff[1] << 24 | (UInt32)this.buff[2] << 16 | (UInt32)this.buff[3] << 8 |(UInt32)this.buff[4]);
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            public byte RSSI
            {
                get
                {
                    // RSSI needs six bytes and comes from offset 5, right after the frequency.
                    if (this.buff.Length >= 6)
                    {
                        return this.buff[5 ];
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

        }
    }
}
