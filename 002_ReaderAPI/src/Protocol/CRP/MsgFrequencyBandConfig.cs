/*
 * Encodes a frequency-area choice as a one-byte band code and reports the reader's one-byte reply
 * as success or failure. The switch maps CN1, CN2, CN3, FCC and ETSI to codes 0x00 to 0x04. These
 * are the same codes MsgFrequencyBandQuery decodes, so an area written here reads back as the same
 * area.
 */
namespace ReaderAPI.Protocol.CRP
{
    class MsgFrequencyBandConfig : BaseMessage
    {
        public MsgFrequencyBandConfig(EntityClass.FrequencyArea frequencyBand)
        {
            // The body is always exactly one byte.
            msgBody = new byte[1];
            switch (frequencyBand)
            {
                case EntityClass.FrequencyArea.CN1:
                    msgBody[0] = 0x00; break;
                case EntityClass.FrequencyArea.CN2:
                    msgBody[0] = 0x01; break;
                case EntityClass.FrequencyArea.CN3:
                    msgBody[0] = 0x02; break;
                case EntityClass.FrequencyArea.FCC:
                    msgBody[0] = 0x03; break;
                case EntityClass.FrequencyArea.ETSI:
                    msgBody[0] = 0x04; break;
                // Any other area, such as TEST, falls back to 0x03 and is therefore sent as FCC.
                default:
                    msgBody[0] = 0x03; break;
            }


        }
        

        public override MsgStatusCode StatusCode
        {
            get
            {
                // Timeout is returned without updating statusCode, so a value set earlier through
                // the setter is left in place.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                // A ConfigResult of 0 means the reader accepted the band, and any non-zero byte is
                // reported as Failed.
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
                    // An empty buffer yields 0 and so counts as success.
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
