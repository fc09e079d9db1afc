/*
 * RF control command that carries a one-byte argument and checks the reader's reply.
 */
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.PRP
{
    class RFControll:BaseMessage,IMessageNotification
    {
        public RFControll() { }

        public RFControll(byte open)
        {
            msgBody = new byte[2];
            msgBody[0] = open;
            msgBody[1] = 0x00;
        }

        public bool ConfigResult
        {
            get
            {
                // True only when a reply of at least 11 bytes has 0x00 at byte 10; a missing reply
                // counts as failure.
                if (rxData == null || rxData.Length <= 10)
                {
                    return false;
                }
                if (rxData[10] == 0x00) { return true; }
                return false;
            }
        }
    }
}
