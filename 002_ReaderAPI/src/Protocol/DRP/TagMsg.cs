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
				byte[] array = new byte[8];
				if (this.rxData.Length < 2)
				{
					return array;
				}
				int num = (int)(this.rxData[1] - 2);
				num = Math.Min(num, array.Length);
				num = Math.Min(num, this.rxData.Length - 4);
				if (num > 0)
				{
					Array.Copy(this.rxData, 4, array, 0, num);
				}
				return array;
			}
		}
        public TagMsg()
		{
		}
	}
}
