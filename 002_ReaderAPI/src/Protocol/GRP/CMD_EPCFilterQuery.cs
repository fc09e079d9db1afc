/*
 * Asks the reader for its current EPC filter with an empty body and parses the reply. The reply
 * properties read a fixed layout: mode at offset 1, text length at 2, RSSI at 3, the ASCII text
 * from 4, and a big-endian interval in the two bytes after the text. Each property checks the
 * buffer length first and falls back to a default instead of throwing.
 */
using System;
using System.Text;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
	class CMD_EPCFilterQuery : BaseMessage
	{
        public CMD_EPCFilterQuery()
        {
            msgBody = new byte[0];
        }

		public ReceivedInfo ReceivedMessage
		{
			get
			{
				byte[] buff = Decode.getRxMessageData(rxData);
				if (buff == null)
				{
					return null;
				}
				return new ReceivedInfo(buff);
			}
		}

		//查询应答
		public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
		{
			public ReceivedInfo(byte[] buff)
				: base(buff)
			{
			}

            public FilterMode FilterMode
            {
                get
                {
                    // Replies of 100 bytes or more are treated as invalid here and in
                    // FilterString, which yields Mode_NULL.
                    if (this.buff != null && this.buff.Length > 1
                       && this.buff.Length < 100)
                    {
                        return (FilterMode)this.buff[1];
                    }
                    return FilterMode.Mode_NULL;
                }
            }
            public string FilterString
            {
                get
                {
                    try
                    {
                        if (this.buff != null && this.buff.Length > 2
                        && this.buff.Length < 100)
                        {
                            // If the length byte is larger than the data left, Array.Copy throws,
                            // and the catch below turns that into a null result.
                            int epcLen = this.buff[2];
                            byte[] filterChar = new byte[epcLen];
                            Array.Copy(this.buff, 4, filterChar, 0, epcLen);
                            return Encoding.ASCII.GetString(filterChar);
                        }
                    }
                    catch(Exception)
                    {
                        
                    }
                    return null;
                }
            }
            public int FilterRSSI
            {
                get
                {
                    if (this.buff != null && this.buff.Length > 3)
                    {
                        return this.buff[3];
                    }
                    return 0;
                }
            }
            public int FilterInterval
            {
                get
                {
                    try
                    {
                        // The buffer length minus five must exceed the text length so that both
                        // interval bytes exist. With text length 2 and an 8-byte reply, 3 > 2, and
                        // buff[6], buff[7] = 0x03, 0xE8 give 1000.
                        if (this.buff != null && this.buff.Length > 2
                       && this.buff.Length - 5 > this.buff[2])
                        {
                            int index = this.buff[2];
                            return (this.buff[index + 4] << 8) + this.buff[index + 5];
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                    return 0;
                }
            }
		}
	}
}
