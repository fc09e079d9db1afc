/*
 * Builds an outgoing frame: header A5 5A, a big-endian total length, the type byte, the body, one
 * CRC byte from Checksum.ComputeCRC, then 0D 0A.
 */
using System;

namespace ReaderAPI.Protocol.RRP
{
    internal abstract class MessageFrame
    {
        protected byte[] msgHeader = {0xA5, 0x5A};
        protected UInt16 msgLength;
        protected byte msgType;
        protected byte[] msgBody = new byte[0];
        protected byte crc;
        protected byte[] msgEnd = { 0x0D, 0x0A};

        public byte[] GetMsgBuff()
        {
            // The total is 8 plus the body length and is also stored in msgLength: a 6-byte body
            // gives 14, written as 00 0E.
            msgLength = (UInt16)(msgHeader.Length + sizeof(UInt16) + sizeof(byte) + msgBody.Length + sizeof(byte) + msgEnd.Length);
            byte[] msgBuff = new byte[msgLength];
            int msgIndex = 0;
            Array.Copy(msgHeader, 0, msgBuff, 0, msgHeader.Length);
            msgIndex += msgHeader.Length;
            msgBuff[msgIndex] = (byte)(msgLength >> 8);
            msgIndex++;
            msgBuff[msgIndex] = (byte)(msgLength & 0xFF);
            msgIndex++;
            msgBuff[msgIndex] = msgType;
            msgIndex++;
            Array.Copy(msgBody, 0, msgBuff, msgIndex, msgBody.Length);
            msgIndex += msgBody.Length;
            // The CRC covers every byte before its own slot, so the count excludes the CRC byte
            // and the two trailer bytes.
            crc = Checksum.ComputeCRC(msgBuff, msgBuff.Length - sizeof(byte) - msgEnd.Length);
            msgBuff[msgIndex] = crc;
            msgIndex++;
            Array.Copy(msgEnd, 0, msgBuff, msgIndex, msgEnd.Length);
            return msgBuff;
        }
    }
}
