/*
 * Lays out outgoing PRP frames. Subclasses fill msgBody and msgType, and getMsgBuff wraps them
 * with the header, length, constant bytes, type, optional RS485 address and CRC. A static table
 * maps one-byte error codes to text.
 */
using System;
using System.Collections.Generic;
namespace ReaderAPI.Protocol.PRP
{
    public abstract class MessageFrame
    {
        protected byte[] msgHeader = new byte[2] { 0x7E, 0x55 };
        protected int msgType;
        protected byte address;
        protected short bodyLength;
        protected byte[] msgBody = new byte[0];
        protected short crc;
        protected bool isRS485;
        /// <summary>
        /// Filled once by the static constructor with codes 0x00 to 0x08.
        /// </summary>
        public static Dictionary<byte, string> eRROR_DICTIONARY = new Dictionary<byte, string>();
        static MessageFrame()
        {
            eRROR_DICTIONARY.Add(0x00, "错误的类型号");
            eRROR_DICTIONARY.Add(0x01, "CRC校验错误");
            eRROR_DICTIONARY.Add(0x02, "错误的MID");
            eRROR_DICTIONARY.Add(0x03, "协议控制字其他错误");
            eRROR_DICTIONARY.Add(0x04, "当前状态无法执行该命令");
            eRROR_DICTIONARY.Add(0x05, "指令队列已满");
            eRROR_DICTIONARY.Add(0x06, "消息参数不完整");
            eRROR_DICTIONARY.Add(0x07, "帧长度超过限制");
            eRROR_DICTIONARY.Add(0x08, "其他错误");

        }

        public byte[] getMsgBuff()
        {
            // The 11 fixed bytes are header 2, length 1, four constant bytes, type 2 and CRC 2.
            // RS485 adds one address byte.
            int msgBuffLength = 11 + msgBody.Length;
            if (isRS485)
            {
                msgBuffLength++;
            }
            byte[] msgBytes = new byte[msgBuffLength];
            int i = 0;
            msgBytes[i] = msgHeader[0];
            i++;
            msgBytes[i] = msgHeader[1];
            i++;
            // The length excludes the header and the length byte itself. For example, RFControll's
            // 2-byte body gives a 13-byte frame with 10 stored here.
            msgBytes[i] = (byte)(msgBuffLength - 3);
            i++;
            msgBytes[i] = 0x00;
            i++;
            msgBytes[i] = 0x00;
            i++;
            msgBytes[i] = 0x01;
            i++;
            msgBytes[i] = 0x00;
            i++;
            // The low byte of the type, with 0x20 added when RS485.
            msgBytes[i] = (byte)((msgType & 0x00FF) + (isRS485 ? 0x20 : 0x00));
            i++;
            msgBytes[i] = (byte)((msgType & 0xFF00) >> 8);
            i++;
            if (isRS485)
            {
                msgBytes[i] = address;
                i++;
            }
            System.Array.Copy(msgBody, 0, msgBytes, i, msgBody.Length);
            i += msgBody.Length;
            // The CRC runs from offset 2 up to the checksum (frame length minus 4 bytes). The
            // first two bytes Util.Int32ToBytesUnReverse yields for it close the frame, and
            // Decode.Parse compares against the same two bytes.
            byte[] tmp = new byte[msgBuffLength - 4];
            System.Array.Copy(msgBytes, 2, tmp, 0, tmp.Length);
            System.Array.Copy(Util.Int32ToBytesUnReverse(CheckSum.calCrc(tmp, 0, tmp.Length)), 0, msgBytes, i, 2);
            
            return msgBytes;

        }
    }
}
