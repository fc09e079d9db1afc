/*
 * Packs four bytes into a command body: sub-frequency, power, offset and state, in that order. It
 * reads the first byte of the reply as the configuration result.
 */
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
	class MsgPowerAjustParamConfig : BaseMessage
	{
        public MsgPowerAjustParamConfig(byte subfreq,byte power,byte offset,byte state)
        {
            // The device tells the four values apart by position only, with no tags or lengths.
            msgBody = new byte[4];
            msgBody[0] =subfreq;
            msgBody[1] =power;
            msgBody[2] =offset;
            msgBody[3] = state;//拉制状态  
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
            /// <summary>
            /// This returns 0 when the payload is empty, so callers cannot tell an empty reply from
            /// a 0 result.
            /// </summary>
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
