/*
 * Builds the two-byte body of a request that sets the buffer mode, then parses the reply. The
 * constructor packs a Gate_BufModeInfo into the body. After the exchange fills rxData,
 * ReceivedMessage pulls the reply payload through Decode.getRxMessageData and wraps it.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_BufModeConfig : BaseMessage
    {
        public Gate_BufModeConfig(Gate_BufModeInfo bufMode)
        {
            msgBody = new byte[2];
            // Enabled is sent as 1 and disabled as 2, not 0.
            msgBody[0] = (byte)(bufMode.IsEnable ? 1 : 2);
            // Byte 1 is 1 only when OffLineDataCount is 0. Any nonzero count, such as 300, sends
            // 0, and the count itself is not sent.
            msgBody[1] = (byte)(bufMode.OffLineDataCount == 0 ? 1 : 0);
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(rxData);
                // When no reply data can be decoded, the result is null rather than an empty
                // ReceivedInfo.
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            /// <summary>
            /// 配置结果  1：成功
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte ret = 0;
                    // An empty reply reads as 0.
                    if (buff.Length >= 1)
                    {
                        ret = buff[0];
                    }
                    return ret;
                }
            }
        }
    }
}
