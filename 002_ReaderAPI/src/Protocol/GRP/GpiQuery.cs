/*
 * Sends a GPI level query and exposes the reply without further parsing. The constructor writes no
 * body, leaving msgBody as the base constructor set it.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 读取GPI端口状态
    /// </summary>
    class GpiQuery : BaseMessage
    {
        public GpiQuery()
            : base()
        { }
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
            /// GPI电平
            /// </summary>
            public byte[] GpiLevels
            {
                get
                {
                    // Every byte of the decoded body is returned as one level with no length
                    // check, so the number of levels equals the body length.
                    return this.buff;
                }
            }
        }


    }
}
