/*
 * Sends an empty query and exposes a view that casts the first buffer byte to ProtocolVersion. An
 * empty buffer gives Unknown.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgProtocolTypeQuery : BaseMessage
    {
        public MsgProtocolTypeQuery()
        {
        }

        public MsgProtocolTypeQuery.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgProtocolTypeQuery.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public ProtocolVersion Protocol
            {
                get
                {
                    // Unknown is returned only for an empty buffer.
                    ProtocolVersion result = ProtocolVersion.Unknown;
                    if (buff.Length > 0)
                    {
                        // C# allows casts to values the enum does not name, so an unlisted byte
                        // comes back as an unnamed ProtocolVersion.
                        result = (ProtocolVersion) buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
