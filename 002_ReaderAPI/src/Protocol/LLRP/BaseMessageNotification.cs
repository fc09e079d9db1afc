using System;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// Base for LLRP messages the reader sends on its own. msgBody is the frame without its
    /// 10-byte header; MessageID is the frame's LLRP message ID.
    /// </summary>
    internal abstract class BaseMessageNotification : IMessageNotification
    {
        #region 变量声明
        protected byte[] rxData;
        protected byte[] msgBody;
        protected UInt32 msgID;
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
        protected string errInfo = "";
        #endregion

        #region IMessageNotification 属性
        /// <summary>
        /// 收到的原始数据
        /// </summary>
        public byte[] ReceivedData
        {
            get
            {
                return rxData;
            }
            set
            {
                rxData = value;
                if (value != null && value.Length >= BaseMessage.HeaderLen)
                {
                    msgID = (UInt32)((value[6] << 24) + (value[7] << 16) + (value[8] << 8) + value[9]);
                    msgBody = new byte[value.Length - BaseMessage.HeaderLen];
                    Array.Copy(value, BaseMessage.HeaderLen, msgBody, 0, msgBody.Length);
                }
            }
        }

        /// <summary>
        /// 消息ID
        /// </summary>
        public UInt32 MessageID
        {
            get { return msgID; }
        }

        public virtual MsgStatusCode StatusCode
        {
            get
            {
                if (rxData != null)
                {
                    statusCode = MsgStatusCode.Success;
                }
                return statusCode;
            }
            set
            {
                statusCode = value;
            }
        }

        public virtual string ErrInfo
        {
            get { return errInfo; }
        }
        #endregion

        #region IMessage 成员
        public string GetMessageType()
        {
            return this.GetType().ToString();
        }

        public string ToXml()
        {
            return "";
        }
        #endregion

        #region IMessageNotification 成员
        /// <summary>
        /// Returns this instance after clearing it; no new object is made.
        /// </summary>
        public IMessageNotification Clone()
        {
            this.statusCode = MsgStatusCode.Timeout;
            this.rxData = null;
            return this;
        }
        #endregion
    }
}
