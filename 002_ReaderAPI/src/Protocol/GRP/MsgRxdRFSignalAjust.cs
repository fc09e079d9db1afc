/*
 * Decodes a notification message carrying RF monitoring results into a list of frequency and
 * signal entries. ReceivedMessage extracts the payload from rxData through
 * Decode.getRxMessageData, returns null when none is available, and otherwise wraps it in
 * ReceivedInfo. Each read of RFSignalAdjust builds a new RxdRFSignalTest from the payload.
 */
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 接收射频模块自动监测结果数据
    /// </summary>
    class MsgRxdRFSignalAjust : BaseMessageNotification
    {
        #region 成员变量定义

        #region 接收射频模块自动监测结果数据相关成员
        /// <summary>
        /// 接收的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgdata = Decode.getRxMessageData(this.rxData);
                if (msgdata == null)
                {
                    return null;
                }

                return new ReceivedInfo(msgdata);

            }
        }

        /// <summary>
        /// 接收信息
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="buff">接收信息BUFF数据</param>
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 射频模块测试数据
            /// </summary>
            public RxdRFSignalTest RFSignalAdjust
            {
                get
                {
                    RxdRFSignalTest rfAdjustRslt = new RxdRFSignalTest();

                    #region 射频模块自动监测结果数据表
                    /**********射频模块自动监测结果数据表***************/
                    //14.1	
                    //射频模块自动监测结果数据表

                    //序号	报文域	字节数	值/示例	说	明
                    //1	数据状态	1	0	0：射频监测数据
                    //1-2	频率1	2	902	
                    //3	功率1	1	26	同2.1.8.2.6.1
                    //……	……


                    //1	频率	2	{ n | n = 902 ~ 928 }	数据区有效时不能做为判断依据
                    //2	功率	1	{ n | n = 26 ~ 30 }	同2.1.8.2.6.1表2
                    #endregion

                    if ((buff != null) && (buff.Length >= 1)&&(buff[0]==0x00))
                    {
                        // Entries are parsed only when the first byte is 0; any other first byte,
                        // or an empty payload, returns the result with nothing added. Each entry
                        // spans 4 bytes starting at index 1, and a trailing remainder of under 4
                        // bytes is ignored.
                        for (int i = 1; buff.Length >= (i + 4); i += 4)
                        {
                            RFSignalTest rf = new RFSignalTest();
                            // Within an entry, the first byte is skipped, the next two form a
                            // big-endian frequency, and the fourth is stored as rssi. A 9-byte
                            // payload {0, x, 0x03, 0x86, 26, y, 0x03, 0x87, 28} yields frequencies
                            // 902 and 903 with rssi 26 and 28.
                            rf.freq = (uint)(buff[i + 1] << 8 | buff[i + 2]);
                            rf.rssi = buff[i + 3];
                            rfAdjustRslt.RFSignalTestList.Add( rf);
                        }

                    }

                    return rfAdjustRslt;

                }
            }
        }


        #endregion


        #endregion
    }
}
