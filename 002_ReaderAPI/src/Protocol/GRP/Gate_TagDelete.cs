/*
 * Builds a command that deletes one tag and reads back a one-byte result. The body is a flag byte,
 * a length byte and then the tag bytes. ReceivedMessage gets the reply payload from
 * Decode.getRxMessageData and is null when no payload is available; ConfigResult exposes the
 * payload's first byte, or 0 if the payload is empty.
 */
using System;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 删除标签
    /// </summary>
    class Gate_TagDelete : BaseMessage
    {
        #region 删除标签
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
        /// 删除标签
        /// </summary>
        /// <param name="tag">标签数据</param>
        /// <param name="flag">标识</param>
        public Gate_TagDelete(byte[] tag, byte flag)
        {
            //初始化命令内容结构
            msgBody = new Byte[tag.Length + 2];

            msgBody[0] = flag;
            msgBody[1] = (byte)(tag.Length);//EPC长度
            // A 12-byte tag gives a 14-byte body, with the flag at index 0, 12 at index 1 and the
            // tag at 2–13.
            Array.Copy(tag, 0, msgBody, 2, tag.Length);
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
