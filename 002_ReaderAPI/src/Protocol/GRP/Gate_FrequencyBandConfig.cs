/*
 * Sends a two-byte frequency-region command and reports success when the first byte of the decoded
 * reply is 0x00. StatusCode returns Timeout when rxData is null. Otherwise it reads ConfigResult
 * through ReceivedMessage, which decodes rxData again on every access.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 配置频率范围指令
    /// </summary>
    class Gate_FrequencyBandConfig : BaseMessage
    {
        public Gate_FrequencyBandConfig(byte region)
            : base()
        {
            msgBody = new byte[2];
            // Byte 0 is fixed at 0x01 here, where Gate_FrequencyConfig can put a caller-supplied
            // address in the same slot. Byte 1 carries the region unchanged.
            msgBody[0] = 0x01;
            msgBody[1] = region;
        }
        /// <summary>
        /// 状态
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (this.rxData == null)
                    return MsgStatusCode.Timeout;
                if (ReceivedMessage.ConfigResult == 0x00)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;
                return statusCode;
            }
            set { statusCode = value; }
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
            /// 配置状态
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // A reply with an empty body yields 0, the same value as the success code, so
                    // StatusCode reports Success for it.
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
