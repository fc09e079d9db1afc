/*
 * Sends the reset command with no body set here and reports its outcome. StatusCode returns
 * Timeout when rxData is null, and otherwise Success or Failed from the first byte of the wrapped
 * msgBody.
 */
namespace ReaderAPI.Protocol.RRP
{
    class MsgReaderReset : BaseMessage
    {
        public MsgReaderReset()
        {

        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // The stored statusCode is only updated once rxData exists; Timeout itself is
                // never stored.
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
                        // Only 0x01 counts as success; an empty buffer reads false.
                        result = (buff[0] == 0x01);
                    }

                    return result;
                }
            }
        }
    }
}
