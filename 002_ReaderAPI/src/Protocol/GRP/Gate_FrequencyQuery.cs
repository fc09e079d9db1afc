/*
 * Queries a gate device's frequency settings, addressed by one body byte, and decodes a reply
 * whose meaning depends on its type byte at offset 1 and its band byte at offset 2. With type 0x01
 * the reply carries a hop flag, a point count at offset 5 and a point list from offset 6. With
 * type 0x02 it carries start and end indexes, or, with band 0x04, a spacing, a quantity and a
 * 24-bit start. The same offsets are read under different names in each case, so callers should
 * check FrequencyType before choosing which properties to trust.
 */
using System.Collections.Generic;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_FrequencyQuery : BaseMessage
    {
        /// <summary>
        /// Without an address, the body holds 0x01.
        /// </summary>
        public Gate_FrequencyQuery()
        {
            msgBody = new byte[] { 0x01 };
        }
        public Gate_FrequencyQuery(byte address)
        {
            msgBody = new byte[] { address };
        }
        public override MsgStatusCode StatusCode
        {
            // Any reply counts as success and the payload is not inspected; only the success path
            // stores into statusCode.
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                statusCode = MsgStatusCode.Success;
                return statusCode;
            }
            set
            {
                statusCode = value;
            }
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

        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }
            /// <summary>
            /// 获取频段设置方式
            /// </summary>
            public byte FrequencyType
            {
                get
                {
                    byte result = 0;
                    // 0 signals a reply too short to carry the type byte.
                    if (this.buff != null && this.buff.Length > 1)
                    {
                        result = this.buff[1];
                    }
                    return result;
                }
            }
            /// <summary>
            /// 工作频率的频段
            /// </summary>
            public byte FrequencyBand
            {
                get
                {
                    // 0x04 is returned when the reply is too short to hold a band byte.
                    byte result = 0x04;
                    if (this.buff != null && this.buff.Length > 2)
                    {
                        result = this.buff[2];
                    }
                    return result;
                }
            }
            /// <summary>
            /// 获取自动跳频标志
            /// </summary>
            public bool isAuto
            {
                get
                {
                    // This defaults to true unless a type 0x01 reply has at least four bytes, in
                    // which case any nonzero byte 3 means true.
                    bool result = true;
                    if (this.buff != null && this.buff.Length > 3 && this.buff[1] == 0x01)
                    {
                        result = buff[3] != 0;
                    }
                    return result;
                }
                
            }
            /// <summary>
            /// 工作频率个数
            /// </summary>
            public int FreqCount
            {
                get
                {
                    int result = 0;
                    // Only type 0x01 replies carry a count; other types give 0.
                    if (this.buff != null && this.buff.Length > 5 && this.buff[1] == 0x01)
                    {
                        result = this.buff[5];
                    }
                    return result;
                }
            }
            /// <summary>
            /// 跳频点列表
            /// </summary>
            public List<byte> FreqList
            {
                get
                {
                    // An empty list comes back on a short reply, on another type, or when the
                    // count byte claims more points than follow. A count of 3 needs at least 9
                    // bytes and yields buff[6..8].
                    List<byte> result = new List<byte>();
                    if (this.buff != null && this.buff.Length > 6 && this.buff[1] == 0x01)
                    {
                        int count = this.buff[5];
                        if (this.buff.Length > 5 + count)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                result.Add(this.buff[6 + i]);
                            }
                        }
                    }
                    return result;
                }
            }
            /// <summary>
            /// 当前工作频率的起始序号
            /// </summary>
            public byte StartFreqIndex
            {
                get
                {
                    // 0xFF is the fallback for short replies, for a type other than 0x02, and for
                    // band 0x04, whose bytes 3 and 4 mean spacing and quantity instead.
                    byte result = 0xFF;
                    if (this.buff != null && this.buff.Length >= 5 && this.buff[2] != 0x04 && this.buff[1] == 0x02)
                    {
                        result = this.buff[3];
                    }
                    return result;
                }
            }

            /// <summary>
            /// 当前工作频率的结束序号
            /// </summary>
            public int EndFreqIndex
            {
                get
                {
                    // The value is held as a byte, so the fallback reaches callers as 255 through
                    // the int return.
                    byte result = 0xFF;
                    if (this.buff != null && this.buff.Length >= 5 && this.buff[2] != 0x04 && this.buff[1] == 0x02)
                    {
                        result = this.buff[4];
                    }
                    return result;
                }
            }

            /// <summary>
            /// 获取频率间隔
            /// </summary>
            public byte FreqSpace
            {
                get
                {
                    byte result = 0;
                    // Two layouts share bytes 3 to 7: type 0x02 with band 0x04, or type 0x01 with
                    // band 0xFF and byte 3 above 8. Any other combination returns 0.
                    if (this.buff != null && this.buff.Length > 5)
                    {
                        if (this.buff[2] == 0x04 && this.buff[1] == 0x02)
                        {
                            result = this.buff[3];
                        }
                        else if (this.buff[1] == 0x01 && this.buff[2] == 0xFF && this.buff[3] > 0x08)
                        {
                            result = this.buff[3];
                        }
                        
                    }
                    return result;
                }
            }
            /// <summary>
            /// 获取跳频频点个数
            /// </summary>
            public byte FreqQuantity
            {
                get
                {
                    byte result = 0;
                    // This needs at least seven bytes and the same type and band combinations as
                    // FreqSpace.
                    if (this.buff != null && this.buff.Length > 6)
                    {
                        if (this.buff[2] == 0x04 && this.buff[1] == 0x02)
                        {
                            result = this.buff[4];
                        }
                        else if (this.buff[1] == 0x01 && this.buff[2] == 0xFF && this.buff[3] > 0x08)
                        {
                            result = this.buff[4];
                        }
                    }
                    return result;
                }
            }
            /// <summary>
            /// //跳频起始频率
            /// </summary>
            public int StartFreq
            {
                get
                {
                    int result = 0;
                    // Bytes 5 to 7 form a big-endian 24-bit value, so 0x0D, 0xBB, 0xA0 gives
                    // 900000.
                    if (this.buff != null && this.buff.Length >= 8)
                    {
                        if (this.buff[2] == 0x04 && this.buff[1] == 0x02)
                        {
                            result = (this.buff[5] << 16) + (this.buff[6] << 8) + this.buff[7];
                        }
                        else if (this.buff[1] == 0x01 && this.buff[2] == 0xFF && this.buff[3] > 0x08)
                        {
                            result = (this.buff[5] << 16) + (this.buff[6] << 8) + this.buff[7];
                        }
                    }
                    return result;
                }
            }
        }
    }
}
