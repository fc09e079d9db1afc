/*
 * Sends a port number and a power value and reads a one-byte result. StatusCode reports Timeout
 * with no reply, Success when the first reply byte is 0, and Failed otherwise. It re-parses rxData
 * on every read through ReceivedMessage.
 */
using ReaderAPI;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.VALLEZO
{
    class SetPowerInfo : BaseMessage
    {
        public SetPowerInfo()
            : base()
        { }


        public SetPowerInfo(byte  portnum,byte power)
            : base()
        {
            // The body is two bytes, with the port number first and the power second.
            msgBody = new byte[2] { portnum, power };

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
