/*
 * Sends a one-byte body holding the port number, and reads the reply's first byte as the
 * configuration result, or 0 when the payload is empty.
 */
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
	class MsgSetReaderPortNum : BaseMessage
	{
		public MsgSetReaderPortNum(byte portnum)
		{
			// Values above 255 cannot be passed, since the parameter is already a byte.
			msgBody = new byte[] { portnum };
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
