/*
 * Sends an antenna-enable request whose body is the caller's byte array as given, and reads a
 * one-byte result. StatusCode reports Timeout with no reply, Success on a first reply byte of 0,
 * and Failed otherwise. It re-parses rxData each time it is read.
 */
using ReaderAPI;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.VALLEZO
{
    class SetAntEnable : BaseMessage
    {
        public SetAntEnable()
            : base()
        { }


        public SetAntEnable(byte []  ant)
            : base()
        {
            // The array is assigned, not copied, so later changes to the caller's array change the
            // body.
            msgBody = ant;

        }
        
        public override MsgStatusCode StatusCode
        {
            get
            {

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
                    // An empty reply body yields 0 and so counts as Success.
                    byte v = 0x00;
                    if (buff.Length >= 1)
                    {
                        v = buff[0];
                    }
                    return v;
                }
            }
         
            
        }
    }
}
