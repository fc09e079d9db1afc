/*
 * Builds the command body that sets the reader's EPC filter, and reads the first byte of the reply
 * as the result. The constructor packs a FilterParameter into a mode byte, a length byte, an RSSI
 * byte, the ASCII text and a big-endian interval. ReceivedMessage wraps whatever
 * Decode.getRxMessageData extracts from rxData.
 */
using System;
using System.Text;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
	class CMD_EPCFilterConfig : BaseMessage
	{
        public CMD_EPCFilterConfig(FilterParameter filterparam)
        {
            // The body is five fixed bytes plus one per character. For "AB" with interval 1000 it
            // is mode, 2, rssi, 'A', 'B', 0x03, 0xE8.
            msgBody = new byte[filterparam.filterStr.Length + 5];
            msgBody[0] = (byte)filterparam.filterMode;
            // Only the low 8 bits of the text length fit in this byte.
            msgBody[1] = (byte)filterparam.filterStr.Length;
            msgBody[2] = (byte)filterparam.rssi;
            Array.Copy(Encoding.ASCII.GetBytes(filterparam.filterStr), 0, msgBody, 3, filterparam.filterStr.Length);
            msgBody[3 + filterparam.filterStr.Length] = (byte)(filterparam.interval >> 8);
            msgBody[4 + filterparam.filterStr.Length] = (byte)filterparam.interval;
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

		public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
		{
			public ReceivedInfo(byte[] buff)
				: base(buff)
			{
			}
            /// <summary>
            /// 配置结果
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (this.buff.Length >= 1)
                    {
                        result = this.buff[0];
                    }
                    return result;
                }
            }
		}
	}
}
