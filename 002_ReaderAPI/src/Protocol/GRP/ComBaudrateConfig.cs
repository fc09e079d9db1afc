/*
 * Builds a one-byte command that asks the reader to switch its serial baud rate, and reads the
 * one-byte reply. The constructor fills msgBody. Once a reply is stored in rxData, StatusCode
 * decodes it through ReceivedMessage and reports Success only when the first body byte is 0x10.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 配置波特率
    /// </summary>
    class ComBaudrateConfig : BaseMessage
    {
        /// <summary>
        /// 配置波特率
        /// </summary>
        /// <param name="baudRate">38400、115200</param>
        public ComBaudrateConfig(BaudRate baudRate)
            : base()
        {
            msgBody = new byte[1];
            // 115200 maps to 0x04 and 38400 maps to 0x03. Any other BaudRate value falls to
            // default and leaves the array's initial 0x00 in place.
            switch (baudRate)
            {
                case BaudRate.R115200:
                    msgBody[0] = 0x04;
                    break;
                case BaudRate.R38400:
                    msgBody[0] = 0x03;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                // With no reply stored, the result is Timeout and the statusCode field is left
                // untouched. When a reply exists, any value written through the setter is replaced
                // on the next read.
                if (this.rxData == null)
                    return MsgStatusCode.Timeout;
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
                    // An empty reply body reads as 0, which is not 0x10, so StatusCode reports
                    // Failed for it.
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
