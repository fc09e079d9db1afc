/*
 * Packs a Gate_GpiTriggerParameter into a fixed 8-byte body and reads back a one-byte result. The
 * byte layout is the one Gate_GpiTriggerQuery parses from reply offset 1 onward.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_GpiTriggerConfig : BaseMessage
    {
        public Gate_GpiTriggerConfig(Gate_GpiTriggerParameter param)
        {
            msgBody = new byte[8];
            msgBody[0] = param.Port;
            msgBody[1] = param.Start;
            msgBody[2] = param.Stop;
            // Delay and KeepTime go high byte first, so a Delay of 500 becomes 0x01, 0xF4.
            msgBody[3] = (byte)(param.Delay >> 8);
            msgBody[4] = (byte)(param.Delay & 0xff);
            msgBody[5] = (byte)(param.KeepTime >> 8);
            msgBody[6] = (byte)(param.KeepTime & 0xff);
            // AutoStop is the last byte, at index 7.
            msgBody[7] = param.AutoStop;
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            /// <summary>
            /// 配置结果  1：成功
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte ret = 0;
                    // No reply bytes gives 0.
                    if (buff.Length >= 1)
                    {
                        ret = buff[0];
                    }
                    return ret;
                }
            }
        }
    }
}
