/*
 * Queries the RSSI correction value and decodes the 16-bit reply. The constructor assigns no body,
 * since the command carries no data. ReceivedMessage wraps the payload from
 * Decode.getRxMessageData, or returns null when none is available, and RSSI reads the payload's
 * first two bytes as a big-endian value.
 */
using System;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 查询RSSI修正配置
    /// </summary>
    class MsgRSSIAjustParamQuery : BaseMessage
    {
        #region 成员变量定义

        #region 查询RSSI修正参数配置相关成员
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
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            /// <summary>
            /// RSSI修正值
            /// </summary>
            public UInt16 RSSI
            {
                get
                {
                    UInt16 rssi = 0;
                    if (buff.Length >= 2)
                    {
                        // Unlike the configuration reply, index 0 here is the high byte, not a
                        // result code. The payload {0x01, 0x2C} gives 300, and a payload under 2
                        // bytes gives 0.
                        rssi = (UInt16)((buff[0] << 8) | buff[1]);
                    }

                    return rssi;

                }
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// 查询RSSI修正参数
        /// </summary>
        public MsgRSSIAjustParamQuery()
        {
            #region 查询RSSI射频参数数据表
            //26	
            //11.35	查询RSSI射频参数
            //本命令用户向阅读器模块查询射频模块的RSSI修正值配置参数。
            //报文域	字节数	值/示例	说  明
            //（通用报文头）	9	
            //通讯校验和	1	
            #endregion

            //初始化命令内容结构
            //命令无母线地址和数据，所以不需要对msgBody进行初始化


        }
    }
}
