/*
 * Reads a tag's user data, selecting the tag by its UID.
 */
using System;
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.PRP
{
    class ReadUserDatas : BaseMessage, IMessageNotification
    {
        public ReadUserDatas() { }

        public ReadUserDatas(byte[] uidBuff)
        {
            // The body is the UID followed by 0x00 0x04; for example, an 8-byte UID gives 10
            // bytes.
            msgBody = new byte[uidBuff.Length + 2];
            int i = 0;
            System.Array.Copy(uidBuff, 0, msgBody, 0, uidBuff.Length);
            i += uidBuff.Length;
            msgBody[i] = 0x00;
            i++;
            msgBody[i] = 0x04;
        }

        public byte[] UserData
        {
            get
            {
                // Returns 16 bytes starting at reply offset 10, or null without a reply of at
                // least 26 bytes.
                if (rxData == null || rxData.Length < 26) { return null; }
                byte[] uData = new byte[16];
                System.Array.Copy(rxData, 10, uData, 0, 16);
                return uData;
            }
        }
    }
}
