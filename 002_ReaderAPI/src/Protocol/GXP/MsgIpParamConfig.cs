/*
 * Sends an IP parameter configuration whose body is whatever IpParameter.getData produces, and
 * MsgIpParamQuery reads the reply back through IpParameter.setData. StatusCode is Timeout while
 * rxData is null, and otherwise Success only when ConfigResult (byte 0 of msgBody) is 0x00.
 */
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GXP
{
    class MsgIpParamConfig : BaseMessage
    {
        public MsgIpParamConfig(IpParameter ipParam)
            : base()
        {
            msgBody = ipParam.getData();
        }

        /// <summary>
        /// Only the Timeout branch skips statusCode. Both other branches store what they return,
        /// replacing anything set through the setter.
        /// </summary>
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

            public byte ConfigResult
            {
                get
                {
                    // An empty body returns 0 and so reports Success.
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
