/*
 * Sends a query with an empty body for the buffer mode and turns the reply into a
 * Gate_BufModeInfo. ReceivedMessage is null when no reply data can be decoded.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_BufModeQuery : BaseMessage
    {
        public Gate_BufModeQuery()
        {
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            public Gate_BufModeInfo BufMode
            {
                get
                {
                    Gate_BufModeInfo ret = null;
                    // Needs at least four bytes: byte 0 is skipped, byte 1 is the enable flag and
                    // bytes 2–3 hold a big-endian count. A shorter reply gives null.
                    if (buff.Length >= 4)
                    {
                        ret = new Gate_BufModeInfo();
                        // Only 1 counts as enabled, so the 2 that the config message sends for
                        // disabled reads as false.
                        ret.IsEnable = buff[1] == 1;
                        // High byte first: 0x01, 0x2C gives 256 + 44 = 300.
                        ret.OffLineDataCount = (ushort)((buff[2] << 8) + buff[3]);
                    }
                    return ret;
                }
            }
        }

    }
}
