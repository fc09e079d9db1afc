/*
 * Parses an unsolicited in/out direction notification into a Gate_InOutStateParameter, decoding
 * rxData again on every ReceivedMessage access.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 查询进出方向状态结果实体返回
    /// </summary>
    class Gate_RxdInOutResult : BaseMessageNotification
    {
        public Gate_RxdInOutResult()
            : base() { }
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
            /// 方向
            /// </summary>
            public Gate_InOutStateParameter State
            {
                get
                {
                    Gate_InOutStateParameter result = null;
                    // At least 13 bytes are needed. Three 4-byte values at offsets 0, 4 and 8 are
                    // converted by Util.BytesToInt32 into Inter, In and Out, then the state byte
                    // is read at 12. Extra bytes are ignored, and shorter bodies give null.
                    if (this.buff.Length >= 13)
                    {
                        result = new Gate_InOutStateParameter();
                        result.Inter = Util.BytesToInt32(this.buff, 0);
                        result.In = Util.BytesToInt32(this.buff, 4);
                        result.Out = Util.BytesToInt32(this.buff, 8);
                        result.State = this.buff[12];
                    }
                    return result;
                }
            }
        }
    }
}
