/*
 * Wraps a raw command buffer so it can be passed through to the reader.
 */
using System;
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.PRP
{
    class PassMessage:BaseMessage,IMessageNotification
    {
        public PassMessage() { }

        public PassMessage(byte[] buffer)
        {
            // The body is a length byte, the buffer, then 0x20 0x4E 0x00, so it is four bytes
            // longer than the buffer.
            msgBody = new byte[buffer.Length + 4];
            int i = 0;
            msgBody[0] = (byte)(buffer.Length);
            i++;
            System.Array.Copy(buffer, 0, msgBody, i, buffer.Length);
            i += buffer.Length;
            msgBody[i] = 0x20;
            i++;
            msgBody[i] = 0x4E;
            i++;
            msgBody[i] = 0x00;
        }
    }
}
