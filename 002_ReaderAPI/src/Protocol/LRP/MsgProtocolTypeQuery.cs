using ReaderAPI.Core;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// Empty-body query; the first reply data byte is cast straight to ProtocolVersion.
    /// </summary>
    class MsgProtocolTypeQuery : BaseMessage
    {
        public MsgProtocolTypeQuery()
        {
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // Any reply counts as success: its one data byte is the protocol, not a 0x10
                // result, so the base rule for 6-byte replies does not apply.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else
                {
                    statusCode = MsgStatusCode.Success;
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public ProtocolVersion Protocol
            {
                get
                {
                    ProtocolVersion result = ProtocolVersion.Unknown;
                    if (buff.Length >= 1)
                    {
                        result = (ProtocolVersion)buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
