/*
 * Builds the RS485 configuration command as a 3-byte body: the address from RS485Parameter, a
 * fixed byte of 1, and a baud-rate code. StatusCode follows the configuration pattern: Timeout
 * while rxData is null, otherwise Success only when byte 0 of msgBody is 0x00. A value set through
 * the setter is replaced on the next read that finds rxData.
 */
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GXP
{
    class MsgRS485ParamConfig : BaseMessage
    {
        public MsgRS485ParamConfig(RS485Parameter param)
            : base()
        {
            msgBody = new byte[3];
            msgBody[0] = param.Address;
            msgBody[1] = 1;
            // Codes 0-4 map R9600 through R460800, the same table MsgComParamConfig uses. Any
            // other BaudRate falls back to 2, the R115200 code.
            switch (param.BaudRate)
            {
                case BaudRate.R9600:
                    msgBody[2] = 0;
                    break;
                case BaudRate.R19200:
                    msgBody[2] = 1;
                    break;
                case BaudRate.R115200:
                    msgBody[2] = 2;
                    break;
                case BaudRate.R230400:
                    msgBody[2] = 3;
                    break;
                case BaudRate.R460800:
                    msgBody[2] = 4;
                    break;
                default:
                    msgBody[2] = 2;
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
                // A new ReceivedInfo is built on each read over the current msgBody.
                return new ReceivedInfo(msgBody);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public byte ConfigResult
            {
                get
                {
                    // Returns 0 when the body is empty, and StatusCode treats that as Success.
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
