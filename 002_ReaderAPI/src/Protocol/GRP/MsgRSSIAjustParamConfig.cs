/*
 * Builds a two-byte command that sets an RSSI correction value and reads back a one-byte result.
 * The constructor writes the 16-bit value high byte first. ReceivedMessage turns the reply in
 * rxData into a ReceivedInfo through Decode.getRxMessageData, or returns null when none is
 * available, and ConfigResult gives the payload's first byte.
 */
using System;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// RSSI修正配置
    /// </summary>
    class MsgRSSIAjustParamConfig : BaseMessage
    {
        #region 成员变量定义

        #region 设置RSSI修正参数相关成员

        #endregion

        #region RSSI修正配置相关成员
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
            /// 配置结果
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0;

                    // An empty payload reads as 0, the same as a first byte of 0.
                    if (buff.Length >= 1)
                    {
                        result = buff[0];

                    }

                    return result;
                }
            }

        }

        #endregion

        #endregion


        /// <summary>
        /// 设置RSSI修正参数
        /// </summary>
        /// <param name="rssi">修正值</param>
        public MsgRSSIAjustParamConfig(ushort rssi)
        {
            #region 配置RSSI射频参数数据表
            //26	
            //11.34	配置RSSI射频参数

            //表146	RF射频RSSI配置参数定义表
            //序号	报文域	字节数	值/示例	说    明
            //1	RSSI修正值	2	 	
            #endregion


            //初始化命令内容结构
            //第0、1个字节是命令中的RSSI修正值
            msgBody = new Byte[2];


            //初始化各个字节
            msgBody[0] = (byte)(rssi >> 8);
            // The high byte goes first, so rssi 300 (0x012C) becomes {0x01, 0x2C}.
            // MsgRSSIAjustParamQuery decodes its reply's RSSI in the same byte order.
            msgBody[1] = (byte)(rssi);
        }

    }
}
