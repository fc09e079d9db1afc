/*
 * Splits the DRP byte stream into frames and builds message objects from them. A DRP frame starts
 * with byte 170, then a length byte, then a type byte, and spans the length value plus two bytes.
 * Parse accumulates chunks in buffList, extracts every complete frame of an accepted type, and
 * keeps the unfinished tail for the next call. ParseMessageNotification keys on the type byte.
 */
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
				// The connect probe reads 4 units starting at address 0.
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
			uint result = uint.MaxValue;
			if (msg.Length >= 3)
			{
				// The type byte is the message ID; DRP has no RS485 address in the ID here.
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
			if (this.buffList.Count < 3)
			{
				return;
			}
			int startIndex = 0;
			int j = 0;
			for (; j < this.buffList.Count - 1; j++)
			{
				byte b = this.buffList[j];
				if (170 == b)
				{
					startIndex = j;
					if (startIndex >= this.buffList.Count - 2)
					{
						break;
					}
					int length = this.buffList[startIndex + 1];
					byte type = this.buffList[startIndex + 2];
					// Only these type codes start a frame; a type 145 frame also needs a length
					// between 1 and 100, otherwise the byte 170 is treated as data.
					bool isKnownFrame = type == 1 || type == 225 || type == 144 || type == 234 || (type == 145 && length > 0 && length <= 100);
					if (!isKnownFrame)
					{
						continue;
					}
					// A frame whose bytes have not all arrived stops the scan, and the bytes from
					// its header on are kept.
					if (this.buffList.Count - startIndex < length + 2)
					{
						break;
					}
					// The length byte counts from the type byte onward, so the header and length
					// byte add two; length 3 gives a 5-byte frame.
					byte[] frame = new byte[length + 2];
					for (int k = startIndex; k < startIndex + frame.Length; k++)
					{
						int offset = k - startIndex;
						frame[offset] = this.buffList[k];
					}
					msgAry.Add(frame);
					// Moves j to the frame's last byte so the loop's increment resumes right after
					// the frame.
					j = startIndex + frame.Length - 1;
				}
			}
			// Everything from j on is kept; when no header is pending, this leaves at most the
			// final byte.
			List<byte> rest = new List<byte>();
			while (j < this.buffList.Count)
			{
				rest.Add(this.buffList[j]);
				j++;
			}
			this.buffList = rest;
		}
		public IMessageNotification ParseMessageNotification(byte[] recvMsg)
		{
			IMessageNotification result = null;
			// A too-short message gives uint.MaxValue, which becomes 255 here; types missing from
			// msgType, such as 225, give null.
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
