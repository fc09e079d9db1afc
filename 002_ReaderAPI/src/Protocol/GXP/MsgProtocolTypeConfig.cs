/*
 * Sends the ProtocolVersion as a one-byte body and reads byte 0 of the reply as ConfigResult.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgProtocolTypeConfig : BaseMessage
    {
        public MsgProtocolTypeConfig(ProtocolVersion protocol)
        {
            // The cast keeps only the low byte of the enum value, so protocol values must lie
            // between 0 and 255 to arrive intact.
            msgBody = new byte[]{(byte)protocol};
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

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // An empty reply reads as 0.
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
