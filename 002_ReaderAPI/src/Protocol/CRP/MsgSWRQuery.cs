/*
 * Sends an empty query and exposes a view whose Forward and BackWord values are buffer bytes 0 and
 * 1, each widened to ushort.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgSWRQuery : BaseMessage
    {
        public MsgSWRQuery()
        {
        }

        public MsgSWRQuery.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgSWRQuery.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public ushort BackWord
            {
                get
                {
                    // This reads offset 1, so a buffer shorter than 2 bytes throws
                    // IndexOutOfRangeException.
                    return (ushort) (ushort) buff[1];
                }
            }

            public ushort Forward
            {
                get
                {
                    // This reads offset 0 and throws on an empty buffer.
                    return (ushort) (ushort) buff[0];
                }
            }
        }
    }
}
