/*
 * Mirrors MsgKeepAlive for the incoming direction: a 32-bit serial number is packed into four
 * big-endian body bytes and unpacked by ReceivedMessage.
 */
namespace ReaderAPI.Protocol.CRP
{
    class MsgRxdKeepAlive : BaseMessage
    {
        /// <summary>
        /// With this constructor msgBody stays unset and ReceivedMessage returns null.
        /// </summary>
        public MsgRxdKeepAlive() { }
        public MsgRxdKeepAlive(int msgSerialNumber)
        {
            msgBody = new byte[4];
            // The cast to byte keeps only the low eight bits of each shifted value, so serial 258
            // becomes 00 00 01 02.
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
                        // Reassembles the big-endian bytes, and a buffer shorter than four bytes
                        // yields 0.
                        msgNum = (buff[0] << 24) + (buff[1] << 16) + (buff[2] << 8) + buff[3];
                    }
                    return msgNum;
                }

            }

            
        }

        #endregion
    }
}
