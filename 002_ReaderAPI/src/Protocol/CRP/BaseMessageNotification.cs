/*
 * Base for CRP notifications. Like BaseMessage, it maps its runtime class name to a type code
 * through MessageType.msgClass and parses frames stored in ReceivedData, but it has no transmit
 * data or timeout.
 */
using System;

using ReaderAPI;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.CRP
{
    internal abstract class BaseMessageNotification : MessageFrame, IMessageNotification
    {
        protected byte[] rxData;
        protected UInt32 msgID;
        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
        protected string errInfo = "";
        public BaseMessageNotification()
        {
            // A class name missing from msgClass leaves msgType unchanged, and every received
            // frame's type check compares against it.
            string clazz = GetMessageType();
            clazz = clazz.Substring(clazz.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(clazz))
                msgType = MessageType.msgClass[clazz];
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
                // Same parse as BaseMessage: the raw array is always stored, and body and CRC are
                // filled only for a valid frame of this type that holds the declared length plus
                // two CRC bytes.
                if (Common.Validate(value))
                {
                    IsRS485= Common.IsRS485(value);
                    if (Common.GetMessageID(value) >> (IsRS485 ? 8 : 0) == this.msgType)
                    {
                        int index = 5 + (IsRS485 ? 1 : 0);
                        if (value.Length < index + 2) return;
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
        /// <summary>
        /// Returns the msgID field as it stands, rather than combining msgType and address as
        /// BaseMessage does.
        /// </summary>
        public uint MessageID { get => msgID; }
        public virtual MsgStatusCode StatusCode
        {
            get
            {
                if (rxData != null) statusCode = MsgStatusCode.Success;
                return statusCode;
            }
            set => statusCode = value;
        }
        /// <summary>
        /// Empty text unless a subclass overrides it.
        /// </summary>
        public virtual string ErrInfo { get => errInfo; }
        public string GetMessageType()
        {
            return this.GetType().ToString();
        }

        public string ToXml()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns></returns>
        public IMessageNotification Clone()
        {
            // Resets and returns this same instance, not a copy.
            statusCode = MsgStatusCode.Timeout;
            rxData = null;
            return this;
        }

        public ReceivedInfo ReceivedMessage => null;
    }
}
