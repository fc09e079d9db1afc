/*
 * Builds a clear-tags command with an empty body and reads the one-byte result of the reply.
 * ReceivedMessage pulls the payload from rxData through Decode.getRxMessageData, returns null when
 * none comes back, and otherwise wraps it so that ConfigResult can read its first byte.
 */
using System;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 清空标签
    /// </summary>
    class Gate_TagClean : BaseMessage
    {
        #region 清空标签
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
        /// 清空标签
        /// </summary>
        public Gate_TagClean()
        {
            //初始化命令内容结构
            msgBody = new Byte[0];
        }
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {

            public byte ConfigResult
            {
                get
                {
                    byte Rslt = 0;
                    // A zero-length payload reports 0, which cannot be told apart from a first
                    // byte of 0.
                    if (buff.Length >= 1)
                    {
                        Rslt = buff[0];
                    }
                    return Rslt;
                }
            }
            public ReceivedInfo(byte[] buff) : base(buff)
            { }

        }
        #endregion
    }
}
