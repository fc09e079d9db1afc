/*
 * Requests the gate's Wiegand settings with no body and turns the reply into a Gate_WGParameter.
 * Offsets 1 to 3 hold the enable, format and content values. Two 16-bit big-endian times follow at
 * offsets 5–6 and 8–9, with bytes 4 and 7 skipped.
 */
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgGetWGParameter : BaseMessage
    {
        public MsgGetWGParameter()
        {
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
            /// <summary>
            /// 韦根参数
            /// </summary>
            public Gate_WGParameter WGParam
            {
                get
                {
                    Gate_WGParameter param = null;
                    // Fewer than four bytes gives null. Four to nine bytes give the enums but
                    // leave both times at their defaults.
                    if (this.buff.Length >= 4)
                    {
                        param = new Gate_WGParameter();
                        param.isenable = (Gate_WGParameter.WGEnable)this.buff[1];
                        param.format = (Gate_WGParameter.WGConnFormat)this.buff[2];
                        param.transcontent = (Gate_WGParameter.TransContent)this.buff[3];
                        if (this.buff.Length >= 10)
                        {
                            // 0x01, 0xF4 gives 500.
                            param.NegativePulseWith = (this.buff[5] << 8| this.buff[6]) ;
                            param.PulseInterval = (this.buff[8] << 8|this.buff[9]);

                        }

                    }
                    return param;
                }
            }
        }
    }
}
