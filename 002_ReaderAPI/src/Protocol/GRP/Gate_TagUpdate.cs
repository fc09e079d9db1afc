/*
 * Builds a command that changes one tag's status and reads back a one-byte result. The body is a
 * flag byte, the tag's length byte, the tag bytes and a trailing status byte. ReceivedMessage
 * turns the reply in rxData into a ReceivedInfo through Decode.getRxMessageData, or returns null
 * when none is available. ConfigResult gives the payload's first byte, or 0 when the payload is
 * empty.
 */
using System;

namespace ReaderAPI.Protocol.GRP
{   /// <summary>
    /// 修改标签
    /// </summary>
    class Gate_TagUpdate : BaseMessage
    {
        #region 修改标签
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
        /// 修改标签
        /// </summary>
        /// <param name="tag">标签数据</param>
        /// <param name="flag">标识</param>
        /// <param name="status">标签状态</param>
        public Gate_TagUpdate(byte[] tag, byte flag, byte status)
        {
            //初始化命令内容结构
            msgBody = new Byte[tag.Length + 3];

            msgBody[0] = flag;
            msgBody[1] = (byte)(tag.Length);//EPC长度
            Array.Copy(tag, 0, msgBody, 2, tag.Length);
            // The status always sits right after the tag: for a 12-byte tag the body is 15 bytes
            // and the status is at index 14.
            msgBody[tag.Length + 2] = status;
        }
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public byte ConfigResult
            {
                get
                {
                    byte Rslt = 0;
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
