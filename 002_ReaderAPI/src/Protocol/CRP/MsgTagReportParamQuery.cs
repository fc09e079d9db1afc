/*
 * Queries the report interval and RSSI threshold and reads them from fixed positions in msgBody
 * with no type bytes, unlike the tagged layout MsgTagReportParamConfig sends.
 */
using System;

namespace ReaderAPI.Protocol.CRP
{
    class MsgTagReportParamQuery : BaseMessage
    {
        /// <summary>
        /// 读写器上传参数查询
        /// </summary>
        public MsgTagReportParamQuery()
        {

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
            /// 获取上传时间
            /// </summary>
            public UInt16 repeatTime
            {
                get
                {
                    UInt16 repeat = 0;
                    // Both getters need at least three bytes and return 0 otherwise, even though
                    // the interval itself uses only bytes 0 and 1.
                    if (buff.Length >= 3)
                    {
                        // Bytes 0x03 0xE8 give an interval of 1000.
                        repeat = (UInt16)((buff[0] << 8) | buff[1]);
                    }
                    return repeat;
                }
            }

            /// <summary>
            /// 获取上传RSSI
            /// </summary>
            public byte rssi
            {
                get
                {
                    byte r = 0;
                    if (buff.Length >= 3)
                    {
                        // Byte 2 holds the threshold.
                        r = buff[2];
                    }
                    return r;
                }
            }

        }

        #endregion
    }
}
