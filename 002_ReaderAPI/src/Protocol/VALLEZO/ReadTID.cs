/*
 * Handles the TID read command, which sends no body here. Any reply is reported as Success, and
 * only a missing reply as Timeout. ReceivedInfo adds no fields of its own.
 */
using ReaderAPI;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.VALLEZO
{
    class ReadTID : BaseMessage
    {
        public ReadTID()
            : base()
        { }


        public override MsgStatusCode StatusCode
        {
            get
            {

                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }

                // Reply content is not inspected, so even an empty body is Success.
                statusCode = MsgStatusCode.Success;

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
                byte[] rxbody = Decode.getRxMessageData(rxData);
                if (rxbody == null)
                {
                    return null;
                }
                return new ReceivedInfo(rxbody);
            }
        }
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
              : base(buff)
            {
            }
        }
    }
}
