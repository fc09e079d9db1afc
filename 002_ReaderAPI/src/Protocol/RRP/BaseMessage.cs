/*
 * Base for request messages. The constructor stamps the request ID listed for the runtime class
 * name, and PutSelect writes a select block into msgBody for subclasses. TransmitterData rebuilds
 * the outgoing frame each time it is read. A reply assigned to ReceivedData is split into length,
 * type, body and checksum, after which StatusCode reports Success and ErrInfo resolves error text
 * through ErrInfoList. Clone resets and returns the same instance.
 */
using System;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.RRP
{
    /// <summary>
    /// 请求数据帧抽象类
    /// </summary>
    abstract class BaseMessage : MessageFrame, IMessage, IMessageNotification
    {
        protected byte[] rxData;
        protected byte[] txData;
        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;
        protected string errInfo;

        protected bool isReturn = true;
        protected int timeout = 100;
        /// <summary>
        /// A message that never gets a reply keeps this starting value, so it reports Timeout.
        /// </summary>
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
        /// <summary>
        ///构造方法,设置消息类型特征字段
        /// </summary>
        public BaseMessage()
        {
            //取类型名后缀字段
            string msgClass = this.GetMessageType();
            // GetType() returns the runtime subclass even inside this base constructor, so
            // "ReaderAPI.Protocol.RRP.MsgReadTag" is cut to "MsgReadTag". A name missing from
            // MessageType.msgClass leaves msgType unchanged.
            msgClass = msgClass.Substring(msgClass.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(msgClass))
                this.msgType = MessageType.msgClass[msgClass].RequestID;
        }

        /// <summary>
        /// Writes the select at k as MsgReadTag does: bank, 2-byte pointer, a zero byte, bit
        /// length, then the mask. Without one, the 5 bytes stay zero. Returns the index after it.
        /// </summary>
        protected int PutSelect(byte[] select, int k)
        {
            // Precondition: select holds at least 4 bytes, and msgBody has select.Length + 1 free
            // bytes from k. Example: an 8-byte select at k = 10 fills msgBody[10..14], copies the
            // 4 mask bytes to 15..18 and returns 19.
            if (select == null)
                return k + 5;
            msgBody[k++] = select[0];
            msgBody[k++] = select[1];
            msgBody[k++] = select[2];
            msgBody[k++] = 0x00;
            msgBody[k++] = select[3];
            System.Array.Copy(select, 4, msgBody, k, select.Length - 4);
            return k + select.Length - 4;
        }
        /// <summary>
        /// 是否接收返回帧
        /// </summary>                                
        public bool IsReturn
        {
            get { return isReturn; }
            set { isReturn = value; }
        }
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        public byte[] TransmitterData
        {
            get
            {
                // Every read rebuilds the frame from the current fields through GetMsgBuff, which
                // replaces anything stored through the setter.
                txData = this.GetMsgBuff();
                return txData;
            }
            set
            {
                txData = value;
            }
        }

        public virtual byte[] FromXml(string xmlStr)
        {
            return null;
        }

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

        public byte[] ReceivedData
        {
            get
            {
                return rxData;
            }
            set
            {
                // The raw frame is stored before parsing, so it stays set even if a short frame
                // throws below. Layout: 2 header bytes, a 2-byte big-endian length, a type byte,
                // the body, the checksum and 2 trailing bytes. A 12-byte frame with length 0x000C
                // gives a 4-byte body from rxData[5..8] and the crc from rxData[9].
                rxData = value;
                msgLength = (ushort)((rxData[2] << 8) + rxData[3]);
                // This overwrites the request ID set by the constructor, so MessageID reports the
                // reply's type once a reply is assigned.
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
                return msgType;


            }
        }

        public virtual MsgStatusCode StatusCode
        {
            get
            {
                // Any received frame counts as Success here and overrides a value stored through
                // the setter. Subclasses can override this to inspect the reply.
                if (rxData != null)
                {
                    statusCode = MsgStatusCode.Success;
                }
                return statusCode;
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
                // With the base StatusCode, Failed is only seen while rxData is null, so this
                // branch needs an overriding StatusCode. The key is "RRP" plus byte 5 in two hex
                // digits, so 0x1F gives "RRP1F". An unknown key is returned as the text itself.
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

                // On Success neither branch runs, so the method returns the previous text, or null
                // if no text was ever set.
                Log.Debug("errInfo:" + this.errInfo);
                return errInfo;
            }
        }

        public string GetMessageType()
        {
            return this.GetType().ToString();
        }

        public virtual string ToXml()
        {

            return "";
        }

        public IMessageNotification Clone()
        {
            // No copy is made: the same instance comes back with its reply cleared and its status
            // set to Timeout.
            this.statusCode = MsgStatusCode.Timeout;
            rxData = null;
            return this;
        }

        public ReceivedInfo ReceivedMessage
        {
            // The base class exposes no parsed reply.
            get { return null; }
        }
    }

}
