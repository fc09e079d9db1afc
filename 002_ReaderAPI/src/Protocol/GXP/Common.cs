/*
 * Reads the frame header: it takes the message type from bytes 3 and 4, tells RS485 frames apart
 * by bit 0x20 of byte 3, and checks the header byte, the declared length and the CRC. The message
 * classes call Validate first and then GetMessageID on the same bytes.
 */
using System;
namespace ReaderAPI.Protocol.GXP
{
    internal class Common
    {
        /// <summary>
        /// 从接收到的数据提取MessageID
        /// </summary>
        /// <param name="recvMsg">接收缓冲区</param>
        /// <returns>MessageID，如果是RS485协议，返回的32位数字中高24位是msgType，低8位是address</returns>
        internal static UInt32 GetMessageID(byte[] recvMsg)
        {
            // Frames shorter than 5 bytes give UInt32.MaxValue as the base ID.
            UInt32 msgID = UInt32.MaxValue;
            if (recvMsg.Length >= 5)
            {
                // The low 5 bits of byte 3 are the high part and byte 4 the low part, e.g. 0x21
                // and 0x05 give 0x0105.
                msgID = (UInt32)(((UInt32)(recvMsg[3] & 0x1F) << 8) + recvMsg[4]);
            }
            // RS485 frames append the address byte at offset 5 as the low 8 bits.
            if (IsRS485(recvMsg))
            {
                // E.g. base 0x0105 with address 0x02 at byte 5 gives 0x010502.
                msgID = (msgID << 8) + recvMsg[5];
            }

            return msgID;
        }

        internal static bool IsRS485(byte[] recvMsg)
        {
            // Frames too short to hold byte 3 count as not RS485.
            if (recvMsg.Length < 4)
            {
                return false;
            }
            // Bit 0x20 of byte 3 marks an RS485 frame, the same flag Validate uses to skip the
            // address byte.
            return ((recvMsg[3] & 0x20) > 0);
        }

        internal static bool Validate(byte[] msgbuff)
        {
            int ptr = 0;
            if (msgbuff.Length >= 1)
            {
                // The first byte must be the frame header; an empty array skips this check and
                // later fails the CRC check.
                if (msgbuff[ptr] != MessageFrame.MsgHeader)
                {
                    return false;
                }
                ptr++;
            }
            if (msgbuff.Length >= 5)
            {
                // Skips two bytes to the flag byte at 3; when it is an RS485 frame, the address
                // byte makes the length field sit one place later.
                ptr += 2;
                if ((msgbuff[ptr] & 0x20) > 0)
                {
                    ptr++;
                }
                // ptr now points at the two-byte length field: 5 for a plain frame, 6 for RS485.
                ptr += 2;
            }
            if (msgbuff.Length >= ptr + 2)
            {
                // The whole frame must be the body length plus ptr plus 2 length bytes and 2 CRC
                // bytes, e.g. body 3 with ptr 5 needs 12 bytes.
                if (((msgbuff[ptr] << 8) + msgbuff[ptr + 1] + ptr + 4) != msgbuff.Length)
                {
                    return false;
                }
            }
            if (!Checksum.CheckCRC(msgbuff))
            {
                return false;
            }
            return true;
        }
    }
}
