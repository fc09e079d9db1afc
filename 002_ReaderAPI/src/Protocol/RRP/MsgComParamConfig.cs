/*
 * Builds the one-byte command that sets the reader's serial baud rate and reads back a success
 * flag. The constructor maps the BaudRate enum to a code in msgBody. StatusCode reports Timeout
 * when rxData is null, and otherwise Success or Failed from the first byte that ReceivedMessage
 * exposes.
 */
namespace ReaderAPI.Protocol.RRP
{
    class MsgComParamConfig : BaseMessage
    {
        public MsgComParamConfig(BaudRate baudRate)
        {
            msgBody = new byte[1];

            // Codes run from 0x00 for 9600 up to 0x07 for 921600; e.g. R115200 gives 0x04. A value
            // with no case leaves the byte at 0x00, the same code as 9600.
            switch (baudRate)
            {
                case BaudRate.R9600:
                    msgBody[0] = 0x00;
                    break;
                case BaudRate.R19200:
                    msgBody[0] = 0x01;
                    break;
                case BaudRate.R38400:
                    msgBody[0] = 0x02;
                    break;
                case BaudRate.R57600:
                    msgBody[0] = 0x03;
                    break;
                case BaudRate.R115200:
                    msgBody[0] = 0x04;
                    break;
                case BaudRate.R230400:
                    msgBody[0] = 0x05;
                    break;
                case BaudRate.R460800:
                    msgBody[0] = 0x06;
                    break;
                case BaudRate.R921600:
                    msgBody[0] = 0x07;
                    break;
            }
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // Returns Timeout without touching the stored statusCode, so a value written
                // through the setter is overwritten as soon as rxData is present.
                if (rxData == null)
                    return MsgStatusCode.Timeout;

                if (ReceivedMessage.Result == true)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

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
                    return null;

                // A fresh wrapper is built around msgBody on each read.
                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }

            public bool Result
            {
                get
                {
                    bool result = false;

                    // An empty buffer counts as failure; only 0x01 in the first byte means
                    // success.
                    if (buff.Length >= 1)
                    {
                        result = (buff[0] == 0x01);
                    }

                    return result;
                }
            }
        }
    }
}
