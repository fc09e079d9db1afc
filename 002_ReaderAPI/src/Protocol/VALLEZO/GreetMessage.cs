/*
 * Base for the handshake command, whose frame is shorter than BaseMessage's: it has no type and
 * version bytes, so the header is head, two length bytes and two message-type bytes. Otherwise the
 * flow matches BaseMessage: the class name picks msgType, TransmitterData builds the frame and its
 * CRC, the reply arrives through ReceivedData, and Clone resets the same instance. Unlike
 * BaseMessage, the interface trigger methods here raise the OnExecuting and OnExecuted events.
 */
using ReaderAPI.Core;
using System;

namespace ReaderAPI.Protocol.VALLEZO
{
    internal abstract class GreetMessage : MessageFrame, IMessage, IMessageNotification
    {
        #region protected fields

        protected byte[] rxData;
        protected byte[] txData;

        protected string errInfo;

        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;

        protected bool isReturn = true;

        /// <summary>
        /// 接收超时时间,单位：毫秒
        /// </summary>
        protected Int32 timeout = 1000;

        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;

        #endregion
        #region Constructor

        /// <summary>
        /// The same name-to-code lookup as BaseMessage; an unknown class name leaves msgType at 0.
        /// </summary>
        public GreetMessage()
        {
            string typeStr = GetMessageType();
            typeStr = typeStr.Substring(typeStr.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(typeStr))
                msgType = MessageType.msgClass[typeStr];
        }

        public bool IsReturn
        {
            get { return isReturn; }
            set { isReturn = value; }
        }
        public int Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }
        public Byte[] TransmitterData
        {
            get
            {
                // Seven bytes are five header bytes plus two CRC bytes.
                int msgLen = 7;
                if (this.msgBody != null)
                    msgLen += this.msgBody.Length;
                txData = new Byte[msgLen];

                // The length field counts the two message-type bytes plus the body, so an empty
                // body gives 2. That matches Decode.checkData, where 2 equals 7 - 5.
                int msgDataLen = msgLen - 5;
                int index = 0;
                txData[index++] = base.head;
                txData[index++] = (Byte)(msgDataLen >> 8);
                txData[index++] = (Byte)(msgDataLen);
                txData[index++] = (Byte)(msgType >> 8);
                txData[index++] = (Byte)(msgType);
                if (this.msgBody != null)
                {
                    Array.Copy(this.msgBody, 0, txData, index, msgBody.Length);
                    index += msgBody.Length;
                }

                // The CRC covers the length bytes, the message type and the body, which is 4 bytes
                // for an empty body, the same span ValidateCRC recomputes.
                byte[] crcData = new byte[msgLen - 3];
                Array.Copy(txData, 1, crcData, 0, crcData.Length);
                crc = CRCClass.GetCRC(crcData);
                txData[index++] = (Byte)(crc >> 8);
                txData[index++] = (Byte)crc;
                return txData;
            }
            set
            {
                txData = value;
            }
        }

        #region IMessage Members

        /// <summary>
        /// XML格式转为二进制格式
        /// </summary>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        public virtual byte[] FromXml(string xmlStr)
        {
            return null;
        }
        /// <summary>
        /// The event is raised only when a handler is attached, with the given object as sender and
        /// empty event arguments.
        /// </summary>
        void IMessage.TrigerOnExecuting(object obj)
        {
            if (this.OnExecuting != null)
                this.OnExecuting(obj, EventArgs.Empty);
        }
        void IMessage.TrigerOnExecuted(object obj)
        {
            if (this.OnExecuted != null)
                this.OnExecuted(obj, EventArgs.Empty);
        }

        #endregion

        #endregion
        #region IMessageNotification Members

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
            get { return this.msgType; }
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public virtual MsgStatusCode StatusCode
        {
            get {
                // Success requires a reply of exactly seven bytes with a non-zero byte at index 4.
                // Any other reply leaves the stored value, so this getter itself never yields
                // Failed.
                if (rxData != null && rxData.Length == 7 && rxData[4] != 0)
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
                // On Success neither branch runs and the last errInfo is returned, which is null
                // until something assigns it.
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

        /// <summary>
        /// 转为XML格式
        /// </summary>
        /// <returns></returns>
        public virtual string ToXml()
        {
            return "";
        }
        /// <summary>
        /// Resets and returns this same object, as in BaseMessage.
        /// </summary>
        public IMessageNotification Clone()
        {
            statusCode = MsgStatusCode.Timeout;
            this.rxData = null;
            return this;
        }
        /// <summary>
        /// SearchModule declares its own ReceivedMessage that hides this one; through a
        /// GreetMessage reference the result is null.
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get { return null; }
        }

        #endregion
    }
}
