using System.Collections.Generic;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 读写器IR触发状态上传 
    /// </summary>
    class Gate_RxdIrTriggerState : BaseMessageNotification
    {
        public Gate_RxdIrTriggerState()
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
            public Dictionary<byte, bool> IrState
            {
                get
                {
                    Dictionary<byte, bool> retdic = null;
                    // An empty body returns null rather than an empty dictionary. Once inside this
                    // branch, the first per-line check is always true.
                    if (this.buff.Length >= 1)
                    {
                        retdic = new Dictionary<byte, bool>();
                        if (this.buff.Length >= 1)
                            retdic.Add(1, this.buff[0] == 1);//0 表示 inputline1未触发遮挡;1 表示被遮挡；
                        if (this.buff.Length >= 2)
                            retdic.Add(2, this.buff[1] == 1);//0 表示 inputline2未触发遮挡;1 表示被遮挡；
                        if (this.buff.Length >= 3)
                            retdic.Add(3, this.buff[2] == 1);//0 表示 inputline3未触发遮挡;1 表示被遮挡；
                        if (this.buff.Length >= 4)
                            retdic.Add(4, this.buff[3] == 1);//0 表示 inputline4未触发遮挡;1 表示被遮挡；
                        if (this.buff.Length >= 5)
                            retdic.Add(5, this.buff[4] == 1);//0 表示 inputline5未触发遮挡;1 表示被遮挡；
                        if (this.buff.Length >= 6)
                            retdic.Add(6, this.buff[5] == 1);//0 表示 inputline6未触发遮挡;1 表示被遮挡；
                        if (this.buff.Length >= 7)
                            retdic.Add(7, this.buff[6] == 1);//0 表示 inputline7未触发遮挡;1 表示被遮挡；
                        // Bytes beyond the eighth are ignored, so at most 8 entries are added and
                        // the keys never repeat.
                        if (this.buff.Length >= 8)
                            retdic.Add(8, this.buff[7] == 1);//0 表示 inputline8未触发遮挡;1 表示被遮挡；
                    }
                    return retdic;
                }
            }
        }
    }
}
