/*
 * Splits the CRP byte stream into whole frames and turns each frame into a typed message object.
 * Parse appends every incoming chunk to buffList and cuts frames from its front, leaving any
 * partial frame there for the next call. Frames are resynchronised on the header byte and kept
 * only when their type is in MessageType.msgType and their CRC passes. ParseMessageNotification
 * then maps the type code to a class name in this namespace and creates that class by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.CRP
{
	internal class Decode : IProcess
	{
		private List<byte> buffList = new List<byte>();
		private byte[] recvbuff;
		public IMessage ConnectMessage
		{
			// Connecting and disconnecting both use a fresh reader-info query.
			get
			{
				return new MsgReaderInfoQuery();
			}
		}
		public IMessage DisconnectMessage
		{
			get
			{
				return new MsgReaderInfoQuery();
			}
		}
		void IProcess.Parse(byte[] buff, out List<byte[]> msgAry)
		{
			msgAry = new List<byte[]>();
			if (buff == null)
			{
				return;
			}
			for (int i = 0; i < buff.Length; i++)
			{
				this.buffList.Add(buff[i]);
			}
			// Seven bytes is the smallest frame: header, two type bytes, two length bytes and two
			// CRC bytes.
			if (this.buffList.Count < (int)MessageFrame.MsgMinLen)
			{
				return;
			}
			int bodyLength = 0;
			while (this.buffList.Count > 0)
			{
				// Bytes before a header cannot start a frame, so they are dropped.
				while (this.buffList.Count > 0 && this.buffList[0] != MessageFrame.MsgHeader)
				{
					this.buffList.RemoveAt(0);
				}
				if (this.buffList.Count < (int)MessageFrame.MsgMinLen)
				{
					break;
				}
				if (this.buffList[0] == MessageFrame.MsgHeader)
				{
					// An RS485 frame carries its address byte before the length.
					int lengthIndex = (this.buffList[1] & 32) > 0 ? 4 : 3;
					if (0 > this.buffList.Count - (int)MessageFrame.MsgMinLen)
					{
						break;
					}
					// GetMessageType masks out the RS485 flag, so the same key matches frames with
					// and without an address byte.
					if (MessageType.msgType.ContainsKey(this.GetMessageType(this.buffList.ToArray())))
					{
						bodyLength = (Convert.ToInt32(this.buffList[lengthIndex]) << 8) + Convert.ToInt32(this.buffList[lengthIndex + 1]);
						// A body longer than 250 bytes is not trusted; dropping three bytes makes
						// the scan look for the next header.
						if (bodyLength > 250)
						{
							this.buffList.RemoveRange(0, 3);
						}
						else
						{
							// The frame size is the body plus 7, plus 1 when lengthIndex is 4; a
							// 4-byte body without an address gives 11 bytes. If those bytes have
							// not all arrived yet, the loop stops and keeps them for the next
							// call.
							if (bodyLength + (int)MessageFrame.MsgMinLen + lengthIndex - 3 > this.buffList.Count)
							{
								break;
							}
							byte[] frame = new byte[bodyLength + (int)MessageFrame.MsgMinLen + lengthIndex - 3];
							Array.Copy(this.buffList.ToArray(), 0, frame, 0, frame.Length);
							if (Checksum.CheckCRC(frame))
							{
								msgAry.Add(frame);
								this.buffList.RemoveRange(0, frame.Length);
							}
							else
							{
								// Dropping only the header byte lets a real frame that starts
								// inside the rejected bytes still be found.
								this.buffList.RemoveAt(0);
							}
						}
					}
					else
					{
						this.buffList.RemoveAt(0);
					}
				}
			}
		}
		public IMessageNotification ParseMessageNotification(byte[] recvMsg)
		{
			IMessageNotification result = null;
			ushort messageType = this.GetMessageType(recvMsg);
			if (MessageType.msgType.ContainsKey(messageType))
			{
				// The class is looked up by its full name in this namespace; Type.GetType with
				// true throws when no such type exists, and the type needs a parameterless
				// constructor.
				result = (IMessageNotification)Activator.CreateInstance(Type.GetType(MethodBase.GetCurrentMethod().DeclaringType.Namespace + "." + MessageType.msgType[messageType], true));
				result.ReceivedData = recvMsg;
			}
			return result;
		}
		public ushort GetMessageType(byte[] msg)
		{
			ushort result = 0;
			if (msg != null && msg.Length >= 3)
			{
				result = (ushort)((ushort)(((int)msg[1] & 31) << 8) + (ushort)msg[2]);
			}
			return result;
		}
		public uint GetMessageID(byte[] msg)
		{
			return Common.GetMessageID(msg);
		}
	}
}
