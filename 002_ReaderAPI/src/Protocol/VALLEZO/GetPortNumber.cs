/*
 * Queries the reader with an empty request body and reads back a result byte and a count.
 * StatusCode maps a first reply byte of 0 to Success and any other value to Failed. It re-parses
 * rxData each time it is read.
 */
using ReaderAPI;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.VALLEZO
{
    class GetPortNumber : BaseMessage
    {
        public GetPortNumber()
            : base()
        {
        }

        public override MsgStatusCode StatusCode
        {
            get
            {

                // A missing reply is Timeout. This check comes first because ReceivedMessage
                // parses rxData.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }

                if (ReceivedMessage.ConfigResult == 0x00)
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
            public byte ConfigResult
            {
                get
                {
                    // An empty reply body gives 0, which StatusCode reports as Success.
                    byte v = 0x00;
                    if (buff.Length >= 1)
                    {
                        v = buff[0];
                    }
                    return v;
                }
            }

            public int powerNum
            {
                get
                {
                    int v = 0;
                   
                        // The count is the second reply byte widened to int, 0 to 255. It is 0
                        // when only the result byte came back.
                        if (buff.Length > 1)
                        {
                            v = buff[1];
                        }
                    
                    return v;
                }
            }


        }
    }
}
