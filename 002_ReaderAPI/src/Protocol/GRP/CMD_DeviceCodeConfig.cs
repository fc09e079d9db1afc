/*
 * Builds the body of a command that sends a device code and reads back a one-byte result. The
 * constructor writes a length byte followed by the code's ASCII bytes. ReceivedMessage extracts
 * the reply payload from rxData through Decode.getRxMessageData, returns null when that yields
 * nothing, and otherwise wraps it in ReceivedInfo, whose ConfigResult exposes the first byte.
 */
using System;
using System.Text;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 配置设备编码
    /// </summary>
    class CMD_DeviceCodeConfig : BaseMessage
    {
        #region 成员变量定义

        #region 配置设备编码相关成员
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
            /// 修改结果
            /// </summary>
            public Byte ConfigResult
            {
                get
                {
                    byte result = 0;

                    // An empty payload reads as 0, the same value as a payload whose first byte is
                    // 0.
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
        /// 功能：配置设备编码
        /// </summary>
        public CMD_DeviceCodeConfig(string devicecode)
        {
            if (devicecode == null)
                throw new ArgumentException("Invalid argument");
            //初始化命令内容结构
            msgBody = new Byte[1 + devicecode.Length];
            // For "AB12" the body is 5 bytes: 4 at index 0, then the four ASCII bytes copied from
            // index 1 on. An empty string gives the one-byte body {0}.
            msgBody[0] = (byte)devicecode.Length; //配置编码长度
            byte[] tmpArray = Encoding.ASCII.GetBytes(devicecode);
            Array.Copy(tmpArray, 0, msgBody, 1, msgBody[0]);
        }
    }
}
