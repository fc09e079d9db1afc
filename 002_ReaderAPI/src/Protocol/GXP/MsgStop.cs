/*
 * Sends a stop request with no body set and sets the inherited isReturn flag to false. StatusCode
 * returns Timeout while rxData is null; otherwise a ConfigResult of 0 maps to Success and any
 * other value to Failed. ReceivedMessage wraps msgBody in a new ReceivedInfo on each access.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgStop : BaseMessage
    {
        public MsgStop()
        {
            isReturn = false;
        }

        public override MsgStatusCode StatusCode
        {
            // The getter also stores its computed status in statusCode, so once rxData is present,
            // a value written through the setter is replaced by the next read.
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // An empty reply reads as 0, which StatusCode reports as Success.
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
