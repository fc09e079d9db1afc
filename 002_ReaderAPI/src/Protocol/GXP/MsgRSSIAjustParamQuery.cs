/*
 * Sends a query with no body set and decodes the first two reply bytes as a big-endian 16-bit RSSI
 * adjustment value.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgRSSIAjustParamQuery : BaseMessage
    {
        public MsgRSSIAjustParamQuery()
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

            public ushort RSSI
            {
                get
                {
                    ushort result = 0;
                    if (buff.Length >= 2)
                    {
                        // For example, 01 50 gives 0x0150 (336). A reply shorter than two bytes
                        // reads as 0.
                        result = (ushort)(buff[0] << 8 | buff[1]);
                    }
                    return result;
                }
            }
        }
    }
}
