/*
 * Holds two commands for the reader's power list: Gate_PowerListConfig writes a list and
 * Gate_PowerListQuery reads it back. Both override StatusCode so that any stored reply counts as
 * Success, and only a missing reply gives Timeout. The reply contents are never checked for
 * status. Each ReceivedMessage access decodes rxData again into a new ReceivedInfo.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using System;
namespace ReaderAPI.Protocol.GRP
{
    /// <summary> 
    /// 设置功率列表
    /// </summary>
    class Gate_PowerListConfig : BaseMessage
    {
        public Gate_PowerListConfig(byte[] powerlist)
            : base()
        {
            // The body is 0x01, the list length, then the powers. powerlist must not be null. Its
            // length byte keeps only the low 8 bits, so 300 entries are announced as 44 while all
            // 300 are still copied.
            msgBody = new byte[powerlist.Length + 2];
            msgBody[0] = 0x01;
            msgBody[1] = (byte)powerlist.Length;
            Array.Copy(powerlist, 0, msgBody, 2, powerlist.Length);
        }
        /// <summary>
        /// 状态
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (this.rxData == null)
                    return MsgStatusCode.Timeout;
                statusCode = MsgStatusCode.Success;
                return statusCode;
            }
            set { statusCode = value; }
        }
        /// <summary>
        /// 封装后的返回类
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(this.rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        /// <summary>
        /// 封装后的返回类
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }

            /// <summary>
            /// 配置状态
            /// </summary>
            public byte[] Power
            {
                get
                {
                    // The whole decoded body is returned with no leading byte skipped, unlike
                    // PowerList in the query reply.
                    return this.buff;
                }
            }
        }
    }

    /// <summary>
    /// 查询功率功率
    /// </summary>
    internal class Gate_PowerListQuery : BaseMessage
    {
        public Gate_PowerListQuery()
            : base()
        {
            // The single body byte 0x01 matches the first byte of the config body.
            msgBody = new byte[1] { 0x01 };
        }
        /// <summary>
        /// 状态
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (this.rxData == null)
                    return MsgStatusCode.Timeout;
                statusCode = MsgStatusCode.Success;
                return statusCode;
            }
            set { statusCode = value; }
        }
        /// <summary>
        /// 封装后的返回类
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(this.rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        /// <summary>
        /// 封装后的返回类
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }

            /// <summary>
            /// 功率列表
            /// </summary>
            public byte[] PowerList
            {
                get
                {
                    // The first reply byte is dropped and the rest is returned, so a body of 01 1E
                    // 1E 19 gives 1E 1E 19. A body of one byte or none gives an empty array, not
                    // null.
                    if (this.buff.Length > 1)
                    {
                        byte[] power = new byte[this.buff.Length - 1];
                        Array.Copy(this.buff, 1, power, 0, power.Length);
                        return power;
                    }
                    return new byte[] { };
                }
            }
        }
    }
}
