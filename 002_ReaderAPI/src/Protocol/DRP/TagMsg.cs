/*
 * Exposes the TID carried in a DRP tag notification.
 */
using System;
namespace ReaderAPI.Protocol.DRP
{
	internal class TagMsg : BaseMessage
	{
		public byte[] Tid
		{
			get
			{
				if (this.rxData == null)
				{
					return null;
				}
				byte[] tid = new byte[8];
				if (this.rxData.Length < 2)
				{
					return tid;
				}
				// The length byte minus 2 is the TID length, capped at 8 and at the bytes after
				// offset 4; with a length byte of 5 only 3 bytes are copied and the rest stay 0.
				int length = this.rxData[1] - 2;
				length = Math.Min(length, tid.Length);
				length = Math.Min(length, this.rxData.Length - 4);
				if (length > 0)
				{
					Array.Copy(this.rxData, 4, tid, 0, length);
				}
				return tid;
			}
		}
        /// <summary>
        /// Decode.ParseMessageNotification creates this class by reflection, which needs this
        /// parameterless constructor.
        /// </summary>
        public TagMsg()
		{
		}
	}
}
