/*
 * Builds outgoing DRP request frames and holds the DRP error-code texts. getMsgBuff writes the
 * header byte, a length byte, and the type byte with bit 32 set for RS485, followed by the body.
 * BaseMessage derives from this class and supplies the type and body.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
namespace ReaderAPI.Protocol.DRP
{
	public abstract class MessageFrame
	{
        protected byte[] msgHeader = new byte[] { 
170};
        protected byte[] msgBody = new byte[0];
        protected int msgType;
        protected byte address;
        protected short bodyLength;
        protected short crc;
        public bool isRS485;
        public static Dictionary<byte, string> eRROR_DICTIONARY;
        static MessageFrame()
        {
            MessageFrame.eRROR_DICTIONARY = new Dictionary<byte, string>();
            MessageFrame.eRROR_DICTIONARY.Add(0, "错误的类型号");
            MessageFrame.eRROR_DICTIONARY.Add(1, "CRC校验错误");
            MessageFrame.eRROR_DICTIONARY.Add(2, "错误的MID");
            MessageFrame.eRROR_DICTIONARY.Add(3, "协议控制字其他错误");
            MessageFrame.eRROR_DICTIONARY.Add(4, "当前状态无法执行该命令");
            MessageFrame.eRROR_DICTIONARY.Add(5, "指令队列已满");
            MessageFrame.eRROR_DICTIONARY.Add(6, "消息参数不完整");
            MessageFrame.eRROR_DICTIONARY.Add(7, "帧长度超过限制");
            MessageFrame.eRROR_DICTIONARY.Add(8, "其他错误");
        }
        public byte[] getMsgBuff()
        {
            int frameLength = 3 + this.msgBody.Length;
            if (this.isRS485)
            {
                frameLength++;
            }
            byte[] frame = new byte[frameLength];
            int index = 0;
            frame[index] = this.msgHeader[0];
            index++;
            // The length counts the body plus the type byte; ReadTag(0, 4) produces the bytes 170,
            // 3, 145, 0, 4, which Decode reads back as a 5-byte frame.
            frame[index] = (byte)(this.msgBody.Length + 1);
            index++;
            // Only the low 8 bits of msgType are sent.
            frame[index] = (byte)((this.msgType & 255) + (this.isRS485 ? 32 : 0));
            index++;
            Array.Copy(this.msgBody, 0, frame, index, this.msgBody.Length);
            return frame;
        }
	}
}
