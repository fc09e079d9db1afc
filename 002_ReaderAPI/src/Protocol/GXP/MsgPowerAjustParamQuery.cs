/*
 * Sends subfreq and power as a two-byte body and reads a single offset byte from index 2 of the
 * reply; the two leading reply bytes are not exposed.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgPowerAjustParamQuery : BaseMessage
    {
        public MsgPowerAjustParamQuery(byte subfreq, byte power)
        {
            msgBody = new byte[2];
            msgBody[0] = subfreq;
            msgBody[1] = power;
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

            public byte Offset
            {
                get
                {
                    byte offset = 0;
                    // At least three bytes are needed. The offset sits after two leading bytes,
                    // where the config body also places it after subfreq and power; a shorter
                    // reply reads as 0.
                    if (buff.Length >= 3)
                    {
                        offset = buff[2];
                    }
                    return offset;
                }
            }
        }
    }
}
