/*
 * Sends a sub-frequency byte and a power byte, and exposes byte 2 of the reply as Offset.
 */
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
	class MsgPowerAjustParamQuery : BaseMessage
	{
        public MsgPowerAjustParamQuery(byte subfreq, byte power)
        {
            // The body is exactly these two bytes, in the same order as the first two of
            // MsgPowerAjustParamConfig.
            msgBody = new byte[2];
            msgBody[0] = subfreq;
            msgBody[1] = power;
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
            public byte Offset
            {
                get
                {
                    byte result = 0;
                    // The reply needs at least three bytes, and shorter replies yield 0. Bytes 0
                    // and 1 are not exposed.
                    if (this.buff.Length >= 3)
                    {
                        result = this.buff[2];
                    }
                    return result;
                }
            }

        }

	}
}
