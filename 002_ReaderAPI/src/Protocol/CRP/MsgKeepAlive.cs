/*
 * Carries a 32-bit serial number as a four-byte big-endian body and reads it back through
 * ReceivedMessage.
 */
namespace ReaderAPI.Protocol.CRP
{
    /// <summary>
    /// 心跳包
    /// </summary>
    class MsgKeepAlive : BaseMessage
    {
        /// <summary>
        /// This constructor leaves msgBody unset, so ReceivedMessage returns null.
        /// </summary>
        public MsgKeepAlive() { }
        public MsgKeepAlive(int msgSerialNumber)
        {
            msgBody = new byte[4];
            // Serial 0x12345678 is written as 12 34 56 78, and a negative serial keeps its
            // two's-complement bytes.
            msgBody[0] = ((byte)(msgSerialNumber >> 24));
            msgBody[1] = ((byte)((msgSerialNumber >> 16) & 0xFF));
            msgBody[2] = ((byte)((msgSerialNumber >> 8) & 0xFF));
            msgBody[3] = ((byte)(msgSerialNumber & 0xFF));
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

        #region Internal Class

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public int MsgSerialNumber
            {
                get
                {
                    int msgNum = 0;
                    if (buff.Length >= 4)
                    {
                        // Shifting byte 0 into the top bits restores negative serials, so the
                        // encode and decode round-trip for every int. Fewer than four bytes give
                        // 0.
                        msgNum = (buff[0] << 24) + (buff[1] << 16) + (buff[2] << 8) + buff[3];
                    }

                    return msgNum;
                }

            }
        }

        #endregion
    }
}
