/*
 * Base for frames that the module sends on its own, created by Decode.ParseMessageNotification
 * from the reply's type code and then given the raw bytes through ReceivedData. It reads replies
 * the same way as BaseMessage, but it has no transmit side. The constructor fills msgType from the
 * class name, while MessageID reports the separate msgID field.
 */
using ReaderAPI.Core;
using System;

namespace ReaderAPI.Protocol.VALLEZO
{
    /// <summary>
    /// 协议规定没有发送命令,模块自动上传的数据
    /// </summary>
    internal abstract class BaseMessageNotification : MessageFrame, IMessageNotification
    {
        #region protected fields

        protected byte[] rxData;
        /// <summary>
        /// MessageID returns this field, not the msgType that the constructor looks up.
        /// </summary>
        protected UInt32 msgID;

        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;

        #endregion
        #region Constructor

        public BaseMessageNotification()
        {
            string typeStr = GetMessageType();
            typeStr = typeStr.Substring(typeStr.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(typeStr))
                msgType = MessageType.msgClass[typeStr];
        }

        #endregion
        #region IMessageNotification Members

        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
        protected string errInfo = "";
        public byte[] ReceivedData
        {
            get
            {
                return this.rxData;
            }
            set
            {
                rxData = value;
            }
        }
        public UInt32 MessageID
        {
            get { return this.msgID; }
        }

        public virtual MsgStatusCode StatusCode
        {
            get
            {
                // Unlike BaseMessage, a non-zero result byte does not produce Failed here. Such a
                // reply keeps the stored value, which is Timeout unless the setter changed it.
                if (rxData != null && rxData.Length > 8 && rxData[7] == 0)
                {
                    statusCode = MsgStatusCode.Success;
                }

                return statusCode;
            }
            set { statusCode = value; }
        }
        public virtual string ErrInfo
        {
            get
            {
                // Within this class, Failed can only arrive through the StatusCode setter, because
                // the getter above sets only Success.
                if (this.StatusCode == MsgStatusCode.Failed)
                {
                    string errCode = "VALLEZO" + rxData[7].ToString("X2");
                    if (ErrInfoList.ErrDictionary.ContainsKey(errCode))
                        errInfo = ErrInfoList.ErrDictionary[errCode];
                    else
                        errInfo = errCode;

                }
                else if (this.StatusCode == MsgStatusCode.Timeout)
                {
                    string errCode = "FFF00";
                    if (ErrInfoList.ErrDictionary.ContainsKey(errCode))
                        errInfo = ErrInfoList.ErrDictionary[errCode];
                    else
                        errInfo = errCode;
                }

                return errInfo;
            }
        }
        public string GetMessageType()
        {
            return this.GetType().ToString();
        }

        public string ToXml()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Like BaseMessage.Clone, this resets the status and reply on this same object and returns
        /// it, rather than making a new one.
        /// </summary>
        public IMessageNotification Clone()
        {
            statusCode = MsgStatusCode.Timeout;
            this.rxData = null;
            return this;
        }
        public ReceivedInfo ReceivedMessage
        {
            get { return null; }
        }
        #endregion
    }
}
