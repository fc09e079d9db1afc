/*
 * Queries the two timing values with an empty body. The reply holds a leading byte, then time at 1
 * and keeptime at 2, in the order Gate_IrDelayConfig sends them.
 */
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_IrDelayQuery : BaseMessage
    {
        public Gate_IrDelayQuery()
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

            public byte Time
            {
                get
                {
                    byte ret = 0;
                    // A reply without byte 1 gives Time 0.
                    if (buff.Length >= 2)
                    {
                        ret = buff[1];
                    }
                    return ret;
                }
            }

            public byte KeepTime
            {
                get
                {
                    byte ret = 0;
                    // KeepTime needs three bytes, so a two-byte reply gives a real Time with
                    // KeepTime 0.
                    if (buff.Length >= 3)
                    {
                        ret = buff[2];
                    }
                    return ret;
                }
            }
        }

    }
}
