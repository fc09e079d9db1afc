/*
 * Builds a nine-byte command: the antenna as four big-endian bytes, start and end frequencies as
 * 16-bit big-endian values, and a loop flag. The reply's first byte is read as the result.
 */
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgRFSignalAutoTest : BaseMessage
    {
        public MsgRFSignalAutoTest(uint ant, ushort startfreq, ushort endfreq, bool loop)
        {
            msgBody = new byte[9];
            // Unlike MsgCarrierWave and MsgSWRQuery, no 0x01 byte precedes the antenna.
            msgBody[0] = (byte)(ant >> 24);
            msgBody[1] = (byte)(ant >> 16);
            msgBody[2] = (byte)(ant >> 8);
            msgBody[3] = (byte)(ant);

            // A start of 9020 becomes 0x23, 0x3C.
            msgBody[4] = (byte)(startfreq >> 8);
            msgBody[5] = (byte)(startfreq);
            msgBody[6] = (byte)(endfreq >> 8);
            msgBody[7] = (byte)(endfreq);
            // true is sent as 1 and false as 0.
            msgBody[8] = (byte)(loop?1:0);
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
        }

    }
}
