/*
 * Packs four byte arguments into a four-byte body in the order subfreq, power, offset, state. Byte
 * 0 of the reply is read as ConfigResult, which is 0 if the reply is empty.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgPowerAjustParamConfig : BaseMessage
    {
        public MsgPowerAjustParamConfig(byte subfreq, byte power, byte offset, byte state)
        {
            // Positions are fixed: the query message reads the offset back from index 2, the same
            // place it is written here.
            msgBody = new byte[4];
            msgBody[0] = subfreq;
            msgBody[1] = power;
            msgBody[2] = offset;
            msgBody[3] = state;
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                // A new ReceivedInfo is created on each access.
                return new ReceivedInfo(msgBody);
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
                    byte result = 0;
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
