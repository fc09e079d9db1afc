/*
 * Sends a stop command with no body and sets the inherited isReturn flag to false. StatusCode maps
 * a missing rxData to Timeout. Otherwise it maps a ConfigResult of 0 to Success and any other
 * value to Failed.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgStop : BaseMessage
    {
        public MsgStop()
        {
            // This constructor is the only place in this file that touches isReturn. It builds no
            // msgBody.
            isReturn = false;
        }

        public override MsgStatusCode StatusCode
        {
            // Each read with rxData present recomputes statusCode and returns it, while a null
            // rxData always gives Timeout.
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                // ConfigResult falls back to 0 on an empty buffer, and that is treated as Success.
                if (ReceivedMessage.ConfigResult == 0)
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

        public MsgStop.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                // The view is built over msgBody, and is null when no body has been set.
                return new MsgStop.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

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
