/*
 * Builds a fixed five-byte request that sets the report interval and RSSI threshold, then reads
 * back a one-byte result. The body holds two tagged fields: type 1 with the interval as a
 * big-endian 16-bit value, then type 2 with the threshold byte.
 */
namespace ReaderAPI.Protocol.CRP
{
    class MsgTagReportParamConfig : BaseMessage
    {
        /// <summary>
        /// 配置读写器上传参数
        /// </summary>
        /// <param name="time">数据上传间隔时间(单位：ms)</param>
        /// <param name="rssi">数据上传RSSI门限值(单位：db)</param>
        public MsgTagReportParamConfig(ushort time, byte rssi)
        {
            msgBody = new byte[5];
            msgBody[0] = 1;
            // A time of 1000 is sent as 0x03 0xE8, so the body becomes 01 03 E8 02 followed by
            // rssi.
            msgBody[1] = (byte)((time >> 8) & 0xFF);
            msgBody[2] = (byte)(time & 0xFF);

            msgBody[3] = 2;
            msgBody[4] = rssi;
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // No reply means timeout, and statusCode is updated only once data has arrived.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                // Result byte 0 is success, and anything else is Failed.
                if (ReceivedMessage.ConfigResult == 0)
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

        #region Internal Class

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// 获取配置结果
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte state = 0;
                    // Reads 0 from an empty buffer, which StatusCode treats as success.
                    if (buff.Length >= 1)
                    {
                        state = buff[0];
                    }
                    return state;
                }
            }
        }

        #endregion
    }
}
