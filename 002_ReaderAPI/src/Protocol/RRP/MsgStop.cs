/*
 * Sends the stop command and turns its one-byte reply into a status. The constructor clears
 * isReturn, as MsgTagInventory does. StatusCode gives Timeout when there is no rxData, and
 * otherwise Success or Failed depending on whether the first byte is 0x01.
 */
namespace ReaderAPI.Protocol.RRP
{
    class MsgStop : BaseMessage
    {
        public MsgStop()
        {
            isReturn = false;
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // A null rxData yields Timeout and leaves statusCode as it was.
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
