/*
 * Sends a query with no body set and decodes byte 0 of the reply as a ProtocolVersion.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgProtocolTypeQuery : BaseMessage
    {
        public MsgProtocolTypeQuery()
        {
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
                    // An empty reply gives ProtocolVersion.Unknown. Any byte is cast without a
                    // range check, so values with no named member come through as unnamed enum
                    // values.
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
