/*
 * Base class for request messages: it builds outgoing frames, parses an incoming reply frame into
 * the shared frame fields, and reports status and error text. The constructor takes the class's
 * short type name and looks it up in MessageType.msgClass to set msgType. Setting ReceivedData
 * fills address, bodyLength, msgBody and crc only when the frame validates and its message type
 * equals msgType. StatusCode and ErrInfo are worked out from whether a reply has been stored.
 * Clone resets the same object so it can wait for another reply.
 */
using System;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GXP
{
    internal abstract class BaseMessage : MessageFrame, IMessage, IMessageNotification
    {
        #region 变量声明
        /// <summary>
        /// Raw reply bytes; null means no reply has been stored, which StatusCode treats as a
        /// timeout.
        /// </summary>
        protected byte[] rxData;
        /// <summary>
        /// Last outgoing frame; every read of TransmitterData rebuilds it.
        /// </summary>
        protected byte[] txData;
        /// <summary>
        /// Error text filled by getErrInfo or by the ErrInfo getter when the message timed out.
        /// </summary>
        protected string errInfo;
        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;
        /// <summary>
        /// Whether a reply is expected for this message; defaults to true.
        /// </summary>
        protected bool isReturn = true;
        /// <summary>
        /// Reply wait time, which defaults to 2000.
        /// </summary>
        protected int timeout = 2000;
        /// <summary>
        /// Starts as Timeout and stays so until a reply is stored or the value is set directly.
        /// </summary>
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;

        #endregion

        #region 构造函数
        public BaseMessage()
        {
            // The full name includes the namespace, so only the part after the last dot is used as
            // the key, e.g. "ReaderAPI.Protocol.GXP.MsgX" becomes "MsgX"; if the key is not in the
            // map, msgType is left as it was.
            string str = GetMessageType();
            str = str.Substring(str.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(str))
            {
                msgType = MessageType.msgClass[str];
            }
        }
        #endregion

        #region IMessage 属性
        /// <summary>
        /// 表示消息是否需要返回
        /// </summary>
        public bool IsReturn
        {
            get
            {
                return isReturn;
            }
            set
            {
                isReturn = value;
            }
        }

        public int Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }

        /// <summary>
        /// 获得消息的字节数组
        /// </summary>
        public byte[] TransmitterData
        {
            get
            {
                // The frame is rebuilt from the current fields on each read, so a value given to
                // the setter is replaced by the next read.
                txData = GetMsgBuff();
                return txData;
            }
            set
            {
                txData = value;
            }
        }

        /// <summary>
        /// 从XML数据转换为字节数组的方法(XML => Binary)
        /// </summary>
        /// <param name="xmlStr">XML数据</param>
        /// <returns>转换后的字节数</returns>
        public virtual byte[] FromXml(string xmlStr)
        {
            return null;
        }
        #endregion

        #region IMessage 成员
        void IMessage.TrigerOnExecuting(object obj)
        {
            // Raised only when a handler is attached; the sender is the object passed in, not this
            // message.
            if (OnExecuting != null)
            {
                OnExecuting(obj, EventArgs.Empty);
            }
        }
        void IMessage.TrigerOnExecuted(object obj)
        {
            if (OnExecuted != null)
            {
                OnExecuted(obj, EventArgs.Empty);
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
                // The raw bytes are stored even when they fail validation, so StatusCode still
                // reports Success for a bad frame.
                rxData = value;
                if (Common.Validate(value))
                {
                    IsRS485 = Common.IsRS485(value);
                    // For RS485 frames GetMessageID puts the address in the low 8 bits, so it is
                    // shifted out before comparing with msgType.
                    if (Common.GetMessageID(value) >> (IsRS485 ? 8 : 0) == msgType)
                    {
                        if (IsRS485)
                        {
                            address = value[5];
                        }
                        // Body offset: header, two bytes, type bytes at 3 and 4, then the two
                        // length bytes at 5 and 6, so the body starts at 7; an RS485 frame has its
                        // address at 5, which moves the length to 6 and 7 and the body to 8.
                        int ptr = IsRS485 ? 7 + 1 : 7;//数据体起始地址
                        // Big-endian body length read from the two bytes just before the body,
                        // e.g. 0x00 and 0x03 give 3.
                        bodyLength = (UInt16)((value[ptr - 2] << 8) + value[ptr - 1]);
                        msgBody = new byte[bodyLength];
                        Array.Copy(value, ptr, msgBody, 0, bodyLength);
                        // The CRC is the last two bytes of the frame, high byte first.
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
                UInt32 id = msgType;
                if (IsRS485)
                {
                    // On RS485 the address becomes the low byte, e.g. msgType 0x0010 and address 3
                    // give 0x1003.
                    id = (msgType << 8) + address;
                }
                return id;
            }
        }

        public virtual MsgStatusCode StatusCode
        {
            get
            {
                // Any stored reply turns the status into Success and keeps it there, overriding a
                // value given to the setter earlier.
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
                // Only a timeout is turned into text here; other codes return whatever getErrInfo
                // last stored, which is null if it was never called.
                if (this.StatusCode == MsgStatusCode.Timeout)
                {
                    string errStr = "FFF00";
                    if (ErrInfoList.ErrDictionary.ContainsKey(errStr))
                    {
                        errInfo = ErrInfoList.ErrDictionary[errStr];
                    }
                    else
                    {
                        errInfo = errStr;
                    }
                }
                Log.Debug("errInfo:" + errInfo);
                return errInfo;
            }
        }
        #endregion

        protected internal void getErrInfo(string errCode)
        {
            // 获取错误码对应的错误信息。
            string key = "CRP" + msgType.ToString("X4") + errCode;
            if (ErrInfoList.ErrDictionary.ContainsKey(key))
            {
                errInfo = ErrInfoList.ErrDictionary[key];
            }
            else
            {
                errInfo = key;
            }
        }

        #region IMessage 成员
        public string GetMessageType()
        {
            return this.GetType().ToString();
        }
        /// <summary>
        /// 从Binary转化为XML数据
        /// </summary>
        /// <returns>XML数据</returns>
        public virtual string ToXml()
        {
            return "";
        }
        #endregion

        #region IMessageNotification 成员

        public IMessageNotification Clone()
        {
            // Returns this same instance after clearing the reply and status, so the status reads
            // Timeout again until the next reply arrives.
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
