/*
 * Builds a lock command for a tag's memory and maps the reply's first byte to a status. After
 * 0x01, the big-endian antenna, and the memory and lock-type bytes, two optional sections may
 * follow in a fixed order. The first is tag 0x01 with a 16-bit length and the selection bytes,
 * then tag 0x02 with the access password. StatusCode gives Timeout without a reply, Success on
 * result 0, and Failed otherwise.
 */
using System;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgLockTag : BaseMessage
    {
        public MsgLockTag() { }
        public MsgLockTag(LockTagParameter param)
        {

            
            // There are seven fixed bytes. A selection adds three plus its length and a password
            // adds five, so a 12-byte selection with a password makes 27.
            int length = 7;
            if (param.SelectTagParameter != null)
            {
                length += 3 + param.SelectTagParameter.Length;
            }
            // The five bytes cover the 0x02 tag and a four-byte password. Array.Copy below copies
            // the whole password, so it must be four bytes to fit.
            if (param.AccessPassword != null)
            {
                length += 5;
            }

            int index = 0;
            msgBody = new byte[length];
            msgBody[0] = 0x01;
            msgBody[1] = (byte)(param.Antenna >> 24);
            msgBody[2] = (byte)(param.Antenna >> 16);
            msgBody[3] = (byte)(param.Antenna >> 8);
            msgBody[4] = (byte)(param.Antenna);
            // The enum values are cast straight to single bytes.
            msgBody[5] = (byte)(param.LockMemory);
            msgBody[6] = (byte)(param.LockType);

            index = 7;
            
            if (param.SelectTagParameter != null)
            {
                msgBody[index++] = 0x01;

                msgBody[index++] = (byte)((param.SelectTagParameter.Length >> 8) & 0xff);

                msgBody[index++] = (byte)(param.SelectTagParameter.Length & 0xFF);

                Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
                // Advancing past the selection places the password section right after it.
                index += param.SelectTagParameter.Length;
            }
            if (param.AccessPassword != null)
            {
                msgBody[index] = 0x02;
                index++;
                Array.Copy(param.AccessPassword, 0, msgBody, index, param.AccessPassword.Length);
                index += param.AccessPassword.Length;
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

                if (this.ReceivedMessage.LockResult == 0)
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
            /// 锁定结果
            /// </summary>
            public byte LockResult
            {
                get
                {
					// An empty payload reads as 0 and so counts as success.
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
