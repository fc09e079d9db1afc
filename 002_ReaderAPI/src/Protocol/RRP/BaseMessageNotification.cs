/*
 * Base for frames the reader sends without a request. The constructor stamps the response ID
 * listed for the runtime class name. Assigning ReceivedData splits the frame into length, type,
 * body and checksum the same way BaseMessage does. StatusCode turns to Success once a frame is
 * present, ErrInfo resolves error text through ErrInfoList, and Clone clears the frame on the same
 * instance.
 */
using System;
using ReaderAPI.Core;
using System.Net.Sockets;

namespace ReaderAPI.Protocol.RRP
{
    abstract class BaseMessageNotification : MessageFrame, IMessageNotification
    {
        protected byte[] rxData;
        protected uint msgID;

        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
        /// <summary>
        /// This starts empty rather than null, so ErrInfo on a successful frame returns "" unless
        /// an earlier read set some text.
        /// </summary>
        protected string errInfo = "";

        /// <summary>
        ///构造方法时,设置消息类型特征字段
        /// </summary>
        public BaseMessageNotification()
        {
            //取类名后缀字段
            string msgClass = this.GetMessageType();
            // As in BaseMessage, the namespace is cut off the runtime type name, and an unlisted
            // name leaves msgType unchanged.
            msgClass = msgClass.Substring(msgClass.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(msgClass))
                this.msgType = MessageType.msgClass[msgClass].ResponeseID;
        }

        public byte[] ReceivedData
        {
            get
            {
                return rxData;
            }
            set
            {
                // The frame is stored first. A frame whose declared length is under 8 then throws
                // when the body array is sized, and rxData stays set. The body runs from offset 5
                // up to the three trailing bytes.
                rxData = value;
                msgLength = (ushort)((rxData[2] << 8) + rxData[3]);
                msgType = rxData[4];
                msgBody = new byte[msgLength - 8];
                Array.Copy(rxData, 5, msgBody, 0, msgBody.Length);
                crc = rxData[rxData.Length - 3];



            }
        }

        public uint MessageID
        {
            get
            {
                return this.msgID;


            }
        }

        public virtual MsgStatusCode StatusCode
        {
            get
            {
                if (this.rxData != null)
                {
                    this.statusCode = MsgStatusCode.Success;
                }

                return this.statusCode;
            }
            set
            {
                this.statusCode = value;
            }
        }

        public virtual string ErrInfo
        {
            get
            {
                // Failed is reached only through an overriding StatusCode, because the base getter
                // turns any received frame into Success.
                if (this.StatusCode == MsgStatusCode.Failed && rxData != null)
                {
                    string errKey = "RRP" + rxData[5].ToString("X2");
                    if (ErrInfoList.ErrDictionary.ContainsKey(errKey))
                        this.errInfo = ErrInfoList.ErrDictionary[errKey];
                    else
                        this.errInfo = errKey;
                }
                else if (this.StatusCode == MsgStatusCode.Timeout)
                {
                    string errKey = "FFF00";
                    if (ErrInfoList.ErrDictionary.ContainsKey(errKey))
                        this.errInfo = ErrInfoList.ErrDictionary[errKey];
                    else
                        this.errInfo = errKey;
                }

                Log.Debug("errInfo:" + this.errInfo);
                return errInfo;
            }
        }

        public string GetMessageType()
        {
            return this.GetType().ToString();
        }

        /// <summary>
        /// 通知类数据帧不需要实现此接口的方法
        /// </summary>

        public string ToXml()
        {
            throw new System.NotImplementedException();
        }

        public IMessageNotification Clone()
        {
            // Returns this same instance reset to Timeout with no frame, not a copy.
            this.statusCode = MsgStatusCode.Timeout;
            rxData = null;
            return this;
        }

        public ReceivedInfo ReceivedMessage
        {
            get { return null; }
        }
    }
}
