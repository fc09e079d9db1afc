/*
 * Builds a three-byte command that turns a GPO output on or off: addr, the GPO number, then 0x01
 * for open or 0x00 for closed. StatusCode is not overridden, so status comes from BaseMessage.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_SetLEDGPO : BaseMessage
    {
        public Gate_SetLEDGPO(byte addr, byte gpo, bool isOpen)
            : base()
        {
            // The inherited address field is always 0x01 whatever addr is given; addr travels only
            // in body byte 0.
            address = 0x01;
            msgBody = new byte[3];
            msgBody[0] = addr;
            msgBody[1] = gpo;
            msgBody[2] = (byte)(isOpen ? 0x01 : 0x00);
        }
        /// <summary>
        /// 封装后的返回类
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(this.rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        /// <summary>
        /// 封装后的返回类
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }
            /// <summary>
            /// 配置状态
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // An empty reply body gives 0.
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
