/*
 * Builds a serial baud-rate configuration command whose one-byte body is a code for the chosen
 * BaudRate, and reports the outcome through StatusCode. MsgComParamQuery decodes the same 0-4
 * codes back into BaudRate values. As in the other configuration messages, StatusCode is Timeout
 * while rxData is null, and otherwise Success only when ConfigResult (byte 0 of msgBody) is 0x00.
 */
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GXP
{
    class MsgComParamConfig : BaseMessage
    {
        public MsgComParamConfig(BaudRate baudRate)
            : base()
        {
            msgBody = new byte[1];
            // Codes run from 0 to 4, R9600 up to R460800. Any other BaudRate value is sent as 2,
            // the R115200 code, so the body never carries a code outside that range.
            switch (baudRate)
            {
                case BaudRate.R9600:
                    msgBody[0] = 0;
                    break;
                case BaudRate.R19200:
                    msgBody[0] = 1;
                    break;
                case BaudRate.R115200:
                    msgBody[0] = 2;
                    break;
                case BaudRate.R230400:
                    msgBody[0] = 3;
                    break;
                case BaudRate.R460800:
                    msgBody[0] = 4;
                    break;
                default:
                    msgBody[0] = 2;
                    break;
            }
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (ReceivedMessage.ConfigResult == 0x00)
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
                return new ReceivedInfo(msgBody);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Returns 0 when the body is empty, and StatusCode counts that as Success.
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
