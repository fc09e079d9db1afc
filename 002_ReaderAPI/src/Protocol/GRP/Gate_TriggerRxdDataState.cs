/*
 * Parses an unsolicited notification of the trigger read state into a
 * Gate_TriggerRxdDataStateParameter, decoding rxData on each ReceivedMessage access.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 触发读卡状态上传
    /// </summary>
    class Gate_TriggerRxdDataState : BaseMessageNotification
    {
        public Gate_TriggerRxdDataState()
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
            /// 触发状态
            /// </summary>
            public Gate_TriggerRxdDataStateParameter TriggerState
            {
                get
                {
                    Gate_TriggerRxdDataStateParameter result = null;
                    // Only a body of exactly 2 bytes is parsed; any other length gives null.
                    if (this.buff.Length == 2)
                    {
                        result = new Gate_TriggerRxdDataStateParameter();
                        result.Channel = this.buff[0];
                        // Byte 0 is the channel. IsStart is true only when byte 1 is 0, so any
                        // nonzero value such as 1 reads as false.
                        result.IsStart = this.buff[1] == 0;
                    }
                    return result;
                }
            }
        }
    }
}
