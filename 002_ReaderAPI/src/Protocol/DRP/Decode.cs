using System;
using System.Collections.Generic;
using System.Linq;
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.DRP
{
	internal class Decode : IProcess
	{
		private List<byte> buffList = new List<byte>();
		private byte[] recvbuff;
		private bool start;
		public IMessage ConnectMessage
		{
			get
			{
				return new ReadTag(0, 4);
			}
		}
		public IMessage DisconnectMessage
		{
			get
			{
				return null;
			}
		}
		public uint GetMessageID(byte[] msg)
		{
			uint result = 4294967295u;
			if (msg.Length >= 3)
			{
				result = (uint)(msg[2] & 255);
			}
			return result;
		}
		void IProcess.Parse(byte[] recvbuff, out List<byte[]> msgAry)
		{
			msgAry = new List<byte[]>();
			for (int i = 0; i < recvbuff.Length; i++)
			{
				this.buffList.Add(recvbuff[i]);
			}
			if (this.buffList.Count((byte aboutType) => true) < 3)
			{
				return;
			}
			int startIndex = 0;
			int j = 0;
			for (; j < this.buffList.Count - 1; j++)
			{
				byte b = this.buffList[j];
				if (170 == (int)b)
				{
					startIndex = j;
					if (startIndex >= this.buffList.Count - 2)
					{
						break;
					}
					int num = (int)this.buffList[startIndex + 1];
					byte b2 = this.buffList[startIndex + 2];
					bool isKnownFrame = b2 == 1 || b2 == 225 || b2 == 144 || b2 == 234 || (b2 == 145 && num > 0 && num <= 100);
					if (!isKnownFrame)
					{
						continue;
					}
					if (this.buffList.Count - startIndex < num + 2)
					{
						break;
					}
					byte[] array = new byte[num + 2];
					for (int k = startIndex; k < startIndex + array.Length; k++)
					{
						int num2 = k - startIndex;
						array[num2] = this.buffList[k];
					}
					msgAry.Add(array);
					j = startIndex + array.Length - 1;
				}
			}
			List<byte> list2 = new List<byte>();
			while (j < this.buffList.Count)
			{
				list2.Add(this.buffList[j]);
				j++;
			}
			this.buffList = list2;
		}
		public IMessageNotification ParseMessageNotification(byte[] recvMsg)
		{
			IMessageNotification result = null;
			byte key = (byte)this.GetMessageID(recvMsg);
			if (MessageType.msgType.ContainsKey((uint)key))
			{
				result = (IMessageNotification)Activator.CreateInstance(Type.GetType("ReaderAPI.Protocol.DRP." + MessageType.msgType[(uint)key], true));
				result.ReceivedData = recvMsg;
			}
			return result;
		}
	}
}
