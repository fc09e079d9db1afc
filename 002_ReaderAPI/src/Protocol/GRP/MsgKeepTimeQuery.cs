/*
 * Builds a one-byte query whose reply carries two 16-bit times, and decodes that reply. The query
 * byte is 0x01, or the address the caller gives. ReceivedMessage wraps the payload from
 * Decode.getRxMessageData, or returns null when none is available. KeepTime and FreqTime read
 * big-endian values at indexes 2–3 and 5–6, each falling back to 0 when the payload is too short.
 */
using System;

namespace ReaderAPI.Protocol.GRP
{
    class MsgKeepTimeQuery : BaseMessage
    {
        #region 保存时间
        #region 成员变量定义

        public MsgKeepTimeQuery()
        {
            msgBody = new Byte[1];

            msgBody[0] = 0x01; //查询读写器
        }
        public MsgKeepTimeQuery(byte address)
        {
            msgBody = new Byte[1];

            msgBody[0] = address;
        }
        #region 查询工作时间和延时时间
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
            public UInt16 KeepTime
            {
                get
                {
                    UInt16 t = 0;
                    if (buff.Length > 3)
                        t = (UInt16)((buff[2] << 8) + buff[3]);
                    return t;
                }
            }
            public UInt16 FreqTime
            {
                get
                {
                    UInt16 t = 0;
                    // The offsets fit three-byte blocks after a leading byte; indexes 1 and 4 are
                    // not read. The payload {1, 1, 0x01, 0x2C, 2, 0x00, 0x0A} gives KeepTime 300
                    // and FreqTime 10, while a 4-byte payload gives FreqTime 0.
                    if (buff.Length > 6)
                        t = (UInt16)((buff[5] << 8) + buff[6]);
                    return t;
                }
            }
        }

        #endregion
        #endregion
        #endregion
    }
}
