/*
 * Sets two one-byte timing values, time then keeptime, and exposes the first reply byte as the
 * result.
 */
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_IrDelayConfig:BaseMessage
    {
        public Gate_IrDelayConfig(byte time, byte keeptime)
        {
            // Both values are sent as given, with no unit conversion here.
            msgBody = new byte[2] { time, keeptime };
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(rxData);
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
                    // An empty reply yields 0.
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
