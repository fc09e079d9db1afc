/*
 * Builds a one-byte idle-mode query and decodes the reply into a mode byte and a 16-bit time.
 * ReceivedMessage extracts the payload from rxData through Decode.getRxMessageData and returns
 * null when none is available. IdelMode reads index 1, and IdelTime reads indexes 2 and 3 as a
 * big-endian value; each falls back to 0 when the payload is too short.
 */
using System;

namespace ReaderAPI.Protocol.GRP
{
    class MsgIdelModeQuery : BaseMessage
    {
        #region 成员变量定义
        public MsgIdelModeQuery()
        {
            msgBody = new Byte[1];
            msgBody[0] = 0x01; //查询读写器
        }
        #region 查询空闲模式相关成员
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
            public Byte IdelMode
            { get {
                 if (buff.Length > 1)
                     return buff[1];
                else
                     return 0;
            }
            }
            public UInt16 IdelTime
            {
                get {
                    UInt16 t = 0;
                    // A payload {x, 2, 0x00, 0x3C} gives IdelMode 2 and IdelTime 60. A 3-byte
                    // payload still gives a mode but a time of 0.
                    if (buff.Length > 3)
                        t = (UInt16)((buff[2] << 8) + buff[3]);
                    return t;
                }
            }
        }
        
        #endregion
        #endregion
    }
}
