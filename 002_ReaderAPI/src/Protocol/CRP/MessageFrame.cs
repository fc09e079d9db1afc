using System;
using System.Collections.Generic;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
namespace ReaderAPI.Protocol.CRP
{
	internal abstract class MessageFrame
	{
        protected static byte msgHeader = (byte)170;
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
			int i = 7 + this.msgBody.Length;
			if (this.IsRS485)
			{
				i++;
			}
			byte[] array = new byte[i];
			int num = 0;
			array[num] = MessageFrame.msgHeader;
			num++;
			array[num] = (byte)((((int)this.msgType & 65280) >> 8) + (this.IsRS485 ? 32 : 0));
			num++;
			array[num] = (byte)((int)this.msgType & 255);
			num++;
			if (this.IsRS485)
			{
				array[num] = this.address;
				num++;
			}
			array[num] = (byte)((this.msgBody.Length & 65280) >> 8);
			num++;
			array[num] = (byte)((int)this.msgBody.Length & 255);
			num++;
			Array.Copy(this.msgBody, 0, array, num, this.msgBody.Length);
			num += this.msgBody.Length;
			byte[] array2 = new byte[i - 3];
			Array.Copy(array, 1, array2, 0, array2.Length);
			Array.Copy(Checksum.ComputeCRC(array2, array2.Length), 0, array, num, 2);
			return array;
		}
	}
}
