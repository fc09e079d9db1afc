/*
 * Builds a kill command for a tag and maps the reply's first byte to a status. The body is 0x01,
 * the four-byte big-endian antenna and the four-byte kill password. When a selection is given, tag
 * 0x01 follows with a 16-bit length and the selection bytes. StatusCode reports Timeout with no
 * reply, Success when the result byte is 0, and Failed otherwise.
 */
using System;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgKillTag : BaseMessage
    {
        public MsgKillTag() { }
        public MsgKillTag(KillTagParameter param)
        {


            // There are nine fixed bytes, and a selection adds three header bytes plus its data,
            // so a 12-byte selection makes 24.
            int length =9;
            if (param.SelectTagParameter != null)
            {
                length += 3 + param.SelectTagParameter.Length;
            }

            int index = 0;
            msgBody = new byte[length];
            msgBody[0] = 0x01;
            msgBody[1] = (byte)(param.Antenna >> 24);
            msgBody[2] = (byte)(param.Antenna >> 16);
            msgBody[3] = (byte)(param.Antenna >> 8);
            msgBody[4] = (byte)(param.Antenna);
            // Only the first four password bytes are sent, so KillPassword needs at least four.
            msgBody[5] = (param.KillPassword[0]);
            msgBody[6] = (param.KillPassword[1]);
            msgBody[7] = (param.KillPassword[2]);
            msgBody[8] = (param.KillPassword[3]);

            index = 9;
            if (param.SelectTagParameter != null)
            {
                msgBody[index++] = 0x01;

                // The selection length goes high byte first, so 300 bytes gives 0x01, 0x2C.
                msgBody[index++] = (byte)((param.SelectTagParameter.Length >> 8) & 0xff);

                msgBody[index++] = (byte)(param.SelectTagParameter.Length & 0xFF);

                Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
            }
     
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }

                if (this.ReceivedMessage.KillResult == 0)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set
            {
                statusCode = value;
            }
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
		//信息应答
        /// <summary>
        /// 处理数据流的信息，得到对应的属性信息
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }
            /// <summary>
            /// 销毁结果
            /// </summary>
            public byte KillResult
            {
                get
                {
					// An empty payload yields 0, which StatusCode reads as success.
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
