/*
 * Builds a three-byte command of a speed byte and a 16-bit big-endian angle, and reads the reply's
 * first byte as the result.
 */
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgSetRotateParam : BaseMessage
    {
        public MsgSetRotateParam(byte speed, int angle)
        {
            msgBody = new byte[3];
            msgBody[0] = speed;
            // Only the low 16 bits of angle are sent: 360 becomes 0x01, 0x68, and 65536 becomes
            // 0x00, 0x00.
            msgBody[1] = (byte)((angle>>8)&0xFF);
            msgBody[2] = (byte)(angle & 0xFF);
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
        /// <summary>
        /// 处理数据流的信息，得到对应的属性信息
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }
            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // 0 on an empty payload.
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
