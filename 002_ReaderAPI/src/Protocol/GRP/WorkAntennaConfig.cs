/*
 * Builds a one-byte work-antenna command and reports Success only when the first reply byte is
 * 0x10. The parameterless constructor sends a single 0x00 byte; the other sends the given antenna
 * byte unchanged. StatusCode returns Timeout when no reply is stored, and otherwise decodes rxData
 * again through ReceivedMessage.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 配置工作天线
    /// </summary>
    class WorkAntennaConfig : BaseMessage
    {
        public WorkAntennaConfig()
            : base()
        {
            msgBody = new byte[1];
        }
        public WorkAntennaConfig(byte antenna)
            : base()
        {
            msgBody = new byte[1] { antenna };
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
                // An empty reply body reads as 0 and so counts as Failed. Whenever a reply is
                // stored, a value set through the setter is replaced on the next read.
                if (ReceivedMessage.ConfigResult == 0x10)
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
