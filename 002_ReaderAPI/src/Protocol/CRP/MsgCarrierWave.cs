/*
 * Encodes an antenna number and a frequency byte into a body of 2 or 5 bytes, and exposes a view
 * whose Result is the first byte of msgBody.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgCarrierWave : BaseMessage
    {
        /// <summary>
        /// Bits 0-7 of ant always go in byte 0. Only when bits 8-23 are non-zero does the body grow
        /// to 5 bytes: a marker byte 1, then bits 16-23, then bits 8-15. Bits above 23 are never
        /// written. Example: ant 0x0102 gives 02, freq, 01, 00, 01.
        /// </summary>
        public MsgCarrierWave(uint ant, byte freq)
        {
            int length = 2;
            if ((ant & 0xffff00) > 0)
            {
                length += 3;
            }
            msgBody = new byte[length];
            msgBody[0] = (byte) (ant & 0xff);
            msgBody[1] = freq;
            if (length > 2)
            {
                msgBody[2] = 1;
                msgBody[3] = (byte) ((ant >> 0x10) & 0xff);
                msgBody[4] = (byte) ((ant >> 8) & 0xff);
            }
        }

        public MsgCarrierWave.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgCarrierWave.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public ushort Result
            {
                get
                {
                    // An empty buffer throws IndexOutOfRangeException here.
                    return (ushort) (ushort) buff[0];
                }
            }
        }
    }
}
