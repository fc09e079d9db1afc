/*
 * Builds a one-byte request that sets the antenna value, then reads the reader's one-byte answer
 * back as a status. The constructor fills msgBody. StatusCode checks rxData for a reply and then
 * asks ReceivedMessage, which wraps msgBody, for ConfigResult: 0 means success and any other value
 * means failure.
 */
namespace ReaderAPI.Protocol.CRP
{
    /// <summary>
    /// 配置天线运行参数
    /// </summary>
    class MsgAntennaConfig : BaseMessage
    {
        /// <summary>
        /// 配置天线属性
        /// </summary>
        /// <param name="antenna">天线数（1~3）</param>
        public MsgAntennaConfig(byte antenna)
        {
            // The antenna argument is sent unchanged as the whole body, and this constructor does
            // not check its range.
            msgBody = new byte[] { antenna };
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // No received data means the exchange timed out, and the getter returns without
                // touching statusCode.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.ConfigResult == 0)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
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
                if (msgBody == null)
                {
                    return null;
                }
                // A new wrapper is built on every access, so a caller holding an old instance does
                // not see later changes to msgBody.
                return new ReceivedInfo(msgBody);
            }
        }

        #region Internal Class

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// 获取配置结果
            /// </summary>
            public byte ConfigResult
            {
                get
                {

                    byte state = 0;
                    // An empty buffer reads as 0, which StatusCode treats as success.
                    if (buff.Length >= 1)
                    {
                        state = buff[0];
                    }

                    return state;
                }

            }
        }

        #endregion
    }
}
