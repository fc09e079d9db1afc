/*
 * Sends an address query whose body is left as the base constructor set it, and reads the address
 * from the reply.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 查询读写器地址
    /// </summary>
    class ReaderAddressQuery : BaseMessage
    {
        public ReaderAddressQuery()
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
            /// 地址
            /// </summary>
            public byte Address
            {
                get
                {
                    byte result = 0;
                    // The address is taken from byte 1, not byte 0. A null body, or one shorter
                    // than 2 bytes, yields 0, which cannot be told apart from a reported address
                    // of 0.
                    if (buff != null && buff.Length >= 2)
                    {
                        result = buff[1];
                    }
                    return result;
                }
            }
        }


    }
}
