/*
 * Serves as the base for LRP messages the reader reports on its own. It resolves msgType from the
 * subclass name the same way the request base does, holds the received bytes set through
 * ReceivedData, and derives StatusCode and ErrInfo from them. Unlike the request base it builds no
 * outgoing frame, and ToXml throws NotSupportedException. Clone clears status and data on this
 * same instance so it can take the next notification.
 */
using System;
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.LRP
{
    internal abstract class BaseMessageNotification : MessageFrame, IMessageNotification
    {
        protected byte[] rxData;//接收到的数据

        /// <summary>
        /// MessageID returns this field, which this class never assigns, rather than the msgType
        /// resolved in the constructor.
        /// </summary>
        protected uint msgID;

        protected event EventHandler OnExecuting;//消息执行时事件

        protected event EventHandler OnExecuted; //消息执行后事件
       
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;//消息执行状态代码

        protected string errInfo = "";//消息执行错误信息


        public BaseMessageNotification() 
        {
            string className = GetMessageType();
            className = className.Substring(className.LastIndexOf('.') + 1);

            if (MessageType.msgClass.ContainsKey(className))
            {
                msgType = MessageType.msgClass[className];
            }
        }

        /// <summary>
        /// 消息接受到的数据
        /// </summary>

        public byte[] ReceivedData
        {

            get { return rxData; }
            set { rxData = value; }

        }

        /// <summary>
        /// 消息的类型码
        /// </summary>
        public uint MessageID
        {
            get { return msgID; }
        }

        /// <summary>
        /// 消息执行时返回状态码
        /// </summary>
        public virtual MsgStatusCode StatusCode
        {
            get
            {
                // A 6-byte frame succeeds only when byte 4 is 0x10, and any longer frame always
                // succeeds. Anything else leaves the previous status, so Success sticks until
                // Clone resets it.
                if (rxData != null && rxData.Length == 0x06)
                {
                    if (rxData[4] == 0x10) { statusCode = MsgStatusCode.Success; }
                }
                else if (rxData != null && rxData.Length > 0x06)
                {
                    statusCode = MsgStatusCode.Success;
                }
                return statusCode;
            }

            set { statusCode = value; }
        }

        /// <summary>
        /// 消息执行时返回的错误信息
        /// </summary>
        public virtual String ErrInfo
        {
            get
            {
                // Byte 4 becomes the lookup key, e.g. 0x12 gives LRP12, while Timeout uses the
                // fixed key FFF00. An unknown key is returned as the message itself.
                if (StatusCode == MsgStatusCode.Failed)
                {
                    string key = "LRP" + rxData[4].ToString("X2");
                    if (ErrInfoList.ErrDictionary.ContainsKey(key))
                    {
                        errInfo = ErrInfoList.ErrDictionary[key];
                    }
                    else { errInfo = key; }
                }
                else if (StatusCode == MsgStatusCode.Timeout)
                {
                    string key = "FFF00";
                    if (ErrInfoList.ErrDictionary.ContainsKey(key))
                    {
                        errInfo = ErrInfoList.ErrDictionary[key];
                    }
                    else { errInfo = key; }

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
            throw new NotSupportedException();
        }


        public IMessageNotification Clone()
        {
            // Callers still holding this reference see the reset too, because the method returns
            // the same object.
            statusCode = MsgStatusCode.Timeout;
            rxData = null;
            return this;
        }

        public ReceivedInfo ReceivedMessage
        {
            get {
                return null;
            }
        }
    }
}
