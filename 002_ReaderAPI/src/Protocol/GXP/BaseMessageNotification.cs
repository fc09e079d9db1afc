/*
 * Base class for messages the reader sends unprompted: it parses incoming frame bytes into the
 * shared frame fields the same way as BaseMessage. The constructor finds msgType from the short
 * class name in MessageType.msgClass. A frame is split into address, body and CRC only when it
 * validates and its type matches. StatusCode reads Success as soon as raw data is stored. Clone
 * resets the same instance for the next notification.
 */
using System;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GXP
{
    internal abstract class BaseMessageNotification : MessageFrame, IMessageNotification
    {
        #region 变量声明
        protected byte[] rxData;
        protected UInt32 msgID;
        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
        /// <summary>
        /// Starts empty and no shown code in this class changes it, so ErrInfo returns "" unless a
        /// subclass assigns it.
        /// </summary>
        protected string errInfo = "";
        #endregion

        #region 构造函数
        public BaseMessageNotification()
        {
            string str = GetMessageType();
            // Drops the namespace so the lookup key is just the class name; unknown names leave
            // msgType unchanged.
            str = str.Substring(str.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(str))
            {
                msgType = MessageType.msgClass[str];
            }
        }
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
                // Raw bytes are kept even for frames that fail validation or have a different
                // type; only the parsed fields depend on those checks.
                rxData = value;
                if (Common.Validate(value))
                {
                    IsRS485 = Common.IsRS485(value);
                    // The RS485 address byte sits in the low 8 bits of the ID, so it is shifted
                    // off before the type comparison.
                    if (Common.GetMessageID(value) >> (IsRS485 ? 8 : 0) == msgType)
                    {
                        if (IsRS485)
                        {
                            address = value[5];
                        }
                        // The body starts at 7, or at 8 when the RS485 address byte sits before
                        // the length field.
                        int ptr = IsRS485 ? 7 + 1 : 7;//数据体起始地址
                        bodyLength = (UInt16)((value[ptr - 2] << 8) + value[ptr - 1]);
                        msgBody = new byte[bodyLength];
                        Array.Copy(value, ptr, msgBody, 0, bodyLength);
                        crc = (UInt16)((value[value.Length - 2] << 8) + value[value.Length - 1]);
                    }
                }
            }
        }
        /// <summary>
        /// 消息ID
        /// </summary>
        public UInt32 MessageID
        {
            get
            {
                return msgID;
            }
        }

        public virtual MsgStatusCode StatusCode
        {
            get
            {
                // A stored frame, valid or not, marks the status Success.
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
            get
            {
                return errInfo;
            }
        }
        #endregion

        #region IMessage 成员
        public string GetMessageType()
        {
            return this.GetType().ToString();
        }
        public string ToXml()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IMessageNotification 成员

        public IMessageNotification Clone()
        {
            // Resets and returns this object itself so it can take the next notification.
            this.statusCode = MsgStatusCode.Timeout;
            this.rxData = null;
            return this;
        }

        #endregion

        #region IMessageNotification 成员


        public ReceivedInfo ReceivedMessage
        {
            get { return null; }
        }

        #endregion
    }
}
