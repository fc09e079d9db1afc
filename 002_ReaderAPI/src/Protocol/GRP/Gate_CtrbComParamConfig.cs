/*
 * Sets the serial speed and address in a two-byte body and reads back a one-byte result.
 * ReceivedMessage wraps the decoded reply, or is null if there is none.
 */
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_CtrbComParamConfig : BaseMessage
    {
        public Gate_CtrbComParamConfig(BaudRate baudrate, byte address)
        {
            msgBody = new byte[2];
            // Each listed BaudRate maps to a code from 1 to 5. Any other value falls to default
            // and leaves byte 0 at 0, and the message is still built.
            switch (baudrate)
            {
                case BaudRate.R19200: msgBody[0] = 0x01; break;
                case BaudRate.R38400: msgBody[0] = 0x02; break;
                case BaudRate.R115200: msgBody[0] = 0x03; break;
                case BaudRate.R230400: msgBody[0] = 0x04; break;
                case BaudRate.R460800: msgBody[0] = 0x05; break;
                default:
                    break;
            }
            // The address is sent unchanged in byte 1.
            msgBody[1] = address;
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
                    // A reply with no bytes yields 0.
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
