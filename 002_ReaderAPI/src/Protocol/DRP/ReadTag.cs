/*
 * Requests a block of tag data and reads a 16-byte user-data block from the reply.
 */
using System;
namespace ReaderAPI.Protocol.DRP
{
	internal class ReadTag : BaseMessage
	{
		public byte[] UserData
		{
			get
			{
				byte[] data = new byte[16];
				// The reply must hold at least 20 bytes; the data starts after the first four
				// bytes.
				Array.Copy(this.rxData, 4, data, 0, 16);
				return data;
			}
		}
        public ReadTag()
		{
		}
		public ReadTag(int addr, int sum)
		{
			this.msgBody = new byte[2];
			// Address and count are each truncated to one byte.
			this.msgBody[0] = (byte)addr;
			this.msgBody[1] = (byte)sum;
		}
	}
}
