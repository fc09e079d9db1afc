using ReaderAPI.Core;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// The enum value is sent as one byte, so ProtocolVersion values must fit in 0 to 255.
    /// </summary>
    class MsgProtocolTypeConfig : BaseMessage
    {
        public MsgProtocolTypeConfig(ProtocolVersion protocol)
        {
            // A value above 255 is cut to its low byte by the cast.
            msgBody = new byte[] { (byte)protocol };
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // As for the other LRP settings, the result byte 0x10 means success.
                if (rxData == null)
                {
                    // No reply returns Timeout without storing it in statusCode.
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
                // A value set here is overwritten by the next read once a reply has arrived.
                statusCode = value;
            }
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        /// <summary>
        /// Extends the core ReceivedInfo only to add ConfigResult.
        /// </summary>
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
                    byte result = 0x00;

                    // An empty reply body gives 0x00, which counts as failure.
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
