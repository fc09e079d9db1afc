/*
 * Builds a five-byte command with two tagged fields: tag 0x01 with a 16-bit big-endian time, and
 * tag 0x02 with an RSSI byte. It derives a status from the result byte.
 */
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgTagReportParamConfig : BaseMessage
    {
        public MsgTagReportParamConfig(ushort time, byte rssi)
        {
            msgBody = new byte[5];

            msgBody[0] = 0x01;
            // A time of 300 is sent as 0x01, 0x2C.
            msgBody[1] = (byte)((time >> 8) & 0xFF);
            msgBody[2] = (byte)(time & 0xff);

            msgBody[3] = 0x02;
            msgBody[4] = rssi;
        }
        public override MsgStatusCode StatusCode
        {
            get
            {
                // No reply gives Timeout. Otherwise a result byte of 0x00 means Success and any
                // other value means Failed.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (this.ReceivedMessage.ConfigResult == 0x00)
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
                if (msgBody == null)
                {
                    return null;
                }
                return new ReceivedInfo(msgBody);
            }
        }


        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// 成功、失败
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // 0 when the buffer is empty.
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
