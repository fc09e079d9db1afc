/*
 * Packs a Gate_WGParameter into a nine-byte body and reads the reply's first byte as the result.
 * The enable, format and content bytes come first. Two tagged 16-bit big-endian fields follow: tag
 * 0x01 with the negative pulse width, then tag 0x02 with the pulse interval.
 */
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgSetWGParameter : BaseMessage
    {
        public MsgSetWGParameter(Gate_WGParameter param)
        {
            msgBody = new byte[9];
            // The three enum values are cast straight to single bytes, so they must fit 0 to 255.
            msgBody[0] = (byte)(param.isenable);
            msgBody[1] = (byte)(param.format);
            msgBody[2] = (byte)(param.transcontent);
            msgBody[3] = 0x01;
            // Only the low 16 bits are kept, so a width of 500 gives 0x01, 0xF4.
            msgBody[4] = (byte)(param.NegativePulseWith >> 8);
            msgBody[5] = (byte)(param.NegativePulseWith);
            msgBody[6] = 0x02;
            msgBody[7] = (byte)(param.PulseInterval >> 8);
            msgBody[8] = (byte)(param.PulseInterval);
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
            /// 配置结果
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
