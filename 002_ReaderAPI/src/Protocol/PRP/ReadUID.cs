/*
 * Reads a tag UID. The body is fixed at 0x00, and getUID returns reply bytes 10-17, or null when
 * the reply is absent or shorter than 18 bytes.
 */
using System;
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.PRP
{
    class ReadUID : BaseMessage, IMessageNotification
    {
        public ReadUID()
        {
            msgBody = new byte[1] { 0x00 };
        }

        public byte[] getUID()
        {
            if (rxData == null || rxData.Length < 18) { return null; }
            byte[] uid = new byte[8] ;
            System.Array.Copy(rxData, 10, uid, 0, 8);
            return uid;
        }

    }
}
