/*
 * Builds a device-code query with an empty body and decodes the reply into a string.
 * ReceivedMessage extracts the payload from rxData through Decode.getRxMessageData, returns null
 * when none is available, and wraps it in ReceivedInfo, whose DeviceCode reads the code out of the
 * payload.
 */
using System;
using System.Text;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 查询设备编码
    /// </summary>
    class CMD_DeviceCodeQuery : BaseMessage
    {
        /// <summary>
        /// 功能：查询设备编码
        /// </summary>
        public CMD_DeviceCodeQuery()
        {
            //初始化命令内容结构
            msgBody = new Byte[0];
        }
        #region 查询设备编码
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
            public String DeviceCode
            { 
                get {
                    string DCode = "";
                    // The payload is read as a result byte, then a length byte, then that many
                    // ASCII bytes. A payload under 5 bytes yields an empty string. For example,
                    // {0, 3, 'X', 'Y', 'Z'} gives "XYZ".
                    if (buff != null && buff.Length >= 5)
                    {
                        //buff[0]:配置结果
                        //buff[1]:编码长度
                        DCode = Encoding.ASCII.GetString(buff, 2, buff[1]);
                    }
                    return DCode;
                }
            }
        }

        #endregion
    }
}
