/*
 * Sends a query with no body set and reads forward and backward values as single bytes at
 * positions 0 and 1. Each is widened to ushort, so it ranges from 0 to 255 and reads 0 when
 * missing.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgSWRQuery : BaseMessage
    {
        public MsgSWRQuery()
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

            public ushort Forward
            {
                get
                {
                    if (buff.Length >= 1)
                    {
                        // Only one byte is used, so the upper byte of the ushort is always zero.
                        return (ushort)(buff[0]);
                    }
                    return 0;
                }
            }

            public ushort BackWord
            {
                get
                {
                    // A one-byte reply gives Forward but leaves BackWord at 0.
                    if (buff.Length >= 2)
                    {
                        return (ushort)(buff[1]);
                    }
                    return 0;
                }
            }
        }
    }
}
