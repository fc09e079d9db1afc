/*
 * Defines the CRP outgoing frame layout and the protocol constants that the CRP decoder also
 * relies on. GetMsgBuff lays out the header, the message type with the RS485 flag folded into its
 * high byte, an optional address byte, a big-endian body length, the body, and a 2-byte CRC.
 * ERROR_DICTIONARY maps error codes 0 to 8 to their message text.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
namespace ReaderAPI.Protocol.CRP
{
	internal abstract class MessageFrame
	{
        protected static byte msgHeader = (byte)170;
        /// <summary>
        /// Header, two type bytes, two length bytes and two CRC bytes, with an empty body.
        /// </summary>
        protected static byte msgMinLen = 7;
        protected byte[] msgBody = new byte[0];
        protected ushort msgType;
        protected internal byte address;
        protected ushort bodyLength;
        protected ushort crc;
        public bool IsRS485;
        public static Dictionary<byte, string> ERROR_DICTIONARY = new Dictionary<byte, string>
	{
		{
			0,
			"错误的类型号"
		},
		{
			1,
			"CRC校验错误"
		},
		{
			2,
			"错误的MID"
		},
		{
			3,
			"协议控制字其他错误"
		},
		{
			4,
			"当前状态无法执行该指令"
		},
		{
			5,
			"指令队列已满"
		},
		{
			6,
			"消息参数不完整"
		},
		{
			7,
			"帧长度超过限制"
		},
		{
			8,
			"其他错误"
		}
	};
		public static byte MsgHeader
		{
			get
			{
				return MessageFrame.msgHeader;
			}
		}
		public static byte MsgMinLen
		{
			get
			{
				return MessageFrame.msgMinLen;
			}
		}
		public byte[] GetMsgBuff()
		{
			// Seven bytes of framing around the body, plus one for the RS485 address.
			int frameLength = 7 + this.msgBody.Length;
			if (this.IsRS485)
			{
				frameLength++;
			}
			byte[] frame = new byte[frameLength];
			int index = 0;
			frame[index] = MessageFrame.msgHeader;
			index++;
			// Bit 32 of the second byte marks an RS485 frame; Common.IsRS485 and the decoders test
			// that same bit.
			frame[index] = (byte)((((int)this.msgType & 65280) >> 8) + (this.IsRS485 ? 32 : 0));
			index++;
			frame[index] = (byte)((int)this.msgType & 255);
			index++;
			if (this.IsRS485)
			{
				frame[index] = this.address;
				index++;
			}
			frame[index] = (byte)((this.msgBody.Length & 65280) >> 8);
			index++;
			frame[index] = (byte)((int)this.msgBody.Length & 255);
			index++;
			Array.Copy(this.msgBody, 0, frame, index, this.msgBody.Length);
			index += this.msgBody.Length;
			// The CRC covers everything after the header and before the CRC itself; for a 2-byte
			// body without an address, frameLength is 9 and bytes 1 to 6 are checked.
			byte[] crcData = new byte[frameLength - 3];
			Array.Copy(frame, 1, crcData, 0, crcData.Length);
			Array.Copy(Checksum.ComputeCRC(crcData, crcData.Length), 0, frame, index, 2);
			return frame;
		}
	}
}
