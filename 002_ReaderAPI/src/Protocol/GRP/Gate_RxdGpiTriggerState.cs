/*
 * Parses a GPI trigger notification that the reader sends without a request, so the class derives
 * from BaseMessageNotification instead of BaseMessage. ReceivedMessage decodes rxData on each
 * access. GpiState turns the decoded body into a Gate_GpiTriggerStateParameter.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// GPI触发状态上传
    /// </summary>
    class Gate_RxdGpiTriggerState : BaseMessageNotification
    {
        public Gate_RxdGpiTriggerState()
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
            /// GPI触发状态
            /// </summary>
            public Gate_GpiTriggerStateParameter GpiState
            {
                get
                {
                    Gate_GpiTriggerStateParameter result = null;
                    // Only a body of exactly 11 bytes is parsed: port, trigger and level at bytes
                    // 0 to 2, then 8 time bytes at 3 to 10 passed to Util.GetUTC. Any other
                    // length, including a longer one, gives null.
                    if (this.buff.Length == 11)
                    {
                        result = new Gate_GpiTriggerStateParameter();
                        result.Port = this.buff[0];
                        result.Trigger = this.buff[1];
                        result.Level = this.buff[2];
                        byte[] timeBytes = new byte[8];
                        Array.Copy(this.buff, 3, timeBytes, 0, 8);
                        result.Time = Util.GetUTC(timeBytes);
                    }
                    return result;
                }
            }
        }
    }
}
