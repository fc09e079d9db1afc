/*
 * Base for CRP command messages. Each instance gets its numeric type by looking up its runtime
 * class name in MessageType.msgClass, builds outgoing bytes through GetMsgBuff, and splits a reply
 * stored in ReceivedData into address, body and CRC. Status and error text depend on whether a
 * reply is stored. BaseReader.Send runs the executing and executed hooks around the transmit, and
 * Clone resets the same instance for reuse.
 */
using System;
using ReaderAPI;
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.CRP
{
    internal abstract class BaseMessage : MessageFrame, IMessage,IMessageNotification
    {
        protected byte[] rxData;
        protected byte[] txData = null;
        protected string errInfo;

        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;
        protected bool isReturn = true;
        protected int timeout = 2000;//ms
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;

        public BaseMessage()
        {
            // Example: a class named ReaderAPI.Protocol.CRP.MsgPowerConfig is cut to
            // MsgPowerConfig and gets 0x201. A name missing from the table leaves msgType
            // untouched.
            string clazz = GetMessageType();
            clazz = clazz.Substring(clazz.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(clazz))
                msgType = MessageType.msgClass[clazz];
        }
        public bool IsReturn { get => isReturn; set => isReturn = value; }
        public int Timeout { get => timeout; set => timeout = value; }
        public byte[] TransmitterData
        {
            get
            {
                // Rebuilt on every read, so a value assigned through the setter is replaced at the
                // next get.
                txData = GetMsgBuff();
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
            if (OnExecuting != null) OnExecuting(obj, EventArgs.Empty);
        }

        void IMessage.TrigerOnExecuted(object obj)
        {
            if (OnExecuted != null) OnExecuted(obj, EventArgs.Empty);
        }

        public byte[] ReceivedData
        {
            get
            {
                return rxData;
            }
            set
            {
                rxData = value;
                // The raw array is kept even when validation or the type check fails, so
                // StatusCode still reports Success. For RS485 frames, the ID is shifted right
                // eight bits to drop the address before the comparison.
                if (Common.Validate(value)) 
                {
                    IsRS485 = Common.IsRS485(value);
                    if (Common.GetMessageID(value) >> (IsRS485 ? 8 : 0) == this.msgType)
                    {
                        int index = 5 + (IsRS485 ? 1 : 0);
                        if (value.Length < index + 2) return;
                        // Length is big-endian in the two bytes before the body. Example without
                        // RS485: bytes 3 and 4 equal to 0x00 and 0x02 give a two-byte body at 5
                        // and 6, so at least nine bytes are needed counting the two CRC bytes. The
                        // CRC is read from the array's last two bytes.
                        UInt16 length = (UInt16)((value[index - 2] << 8) + value[index - 1]);
                        if (value.Length < index + length + 2) return;
                        if (IsRS485)
                        {
                            address = value[3];
                        }
                        bodyLength = length;
                        msgBody = new byte[bodyLength];
                        System.Array.Copy(value, index, msgBody, 0, bodyLength);
                        crc = (UInt16)((value[value.Length - 2] << 8) + value[value.Length - 1]);
                    }
                }
            }
        }
        public uint MessageID 
        { 
            get {
                uint msg = this.msgType;
                // Example: msgType 0x201 from address 5 gives 0x20105.
                if (IsRS485) msg = ((uint)(this.msgType) << 8) + this.address;
                return msg;
            }
        }

        public virtual MsgStatusCode StatusCode { get 
            {
                if (rxData != null) statusCode = MsgStatusCode.Success;
                return statusCode;
            } set => statusCode = value; }
        public virtual string ErrInfo 
        { get { 
                if(this.StatusCode== MsgStatusCode.Timeout)
                {
                    string key = "FFF00";
                    if (ErrInfoList.ErrDictionary.ContainsKey(key))
                        errInfo = ErrInfoList.ErrDictionary[key];
                    else errInfo= key;
                }
                Log.Debug("errInfo:"+errInfo);
                return errInfo; 
            } }
        internal protected void getErrInfo(string errCode)
        {
            // Example: msgType 0x201 with errCode 01 looks up CRP020101; an unknown key becomes
            // the error text itself.
            string key = "CRP" + this.msgType.ToString("X4") + errCode;
            if (ErrInfoList.ErrDictionary.ContainsKey(key))
                errInfo = ErrInfoList.ErrDictionary[key];
            else errInfo = key;
        }
        public string GetMessageType()
        {
            return this.GetType().ToString();
        }
        public virtual string ToXml()
        {
            return "";
        }
        /// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns></returns>
        public IMessageNotification Clone()
        {
            // Returns this same object, not a copy, after resetting it to Timeout with no reply.
            statusCode = MsgStatusCode.Timeout;
            rxData = null;
            return this;
        }

        public ReceivedInfo ReceivedMessage => null;
    }
}
