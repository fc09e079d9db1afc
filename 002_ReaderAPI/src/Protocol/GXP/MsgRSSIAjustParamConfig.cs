/*
 * Sends a 16-bit RSSI adjustment value as two big-endian bytes and reads byte 0 of the reply as
 * ConfigResult.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgRSSIAjustParamConfig : BaseMessage
    {
        public MsgRSSIAjustParamConfig(ushort rssi)
        {
            msgBody = new byte[2];
            // The high byte goes first, so 0x0150 is written as 01 50; the query message decodes
            // the reply in the same order.
            msgBody[0] = (byte)(rssi >> 8);
            msgBody[1] = (byte)rssi;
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
                    if (buff.Length >= 1)
                    {
                        // An empty reply reads as 0.
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
