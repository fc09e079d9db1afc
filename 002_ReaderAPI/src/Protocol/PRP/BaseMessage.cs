/*
 * Base class for every PRP command and reply. The constructor looks up its own class name in
 * MessageType.msgClass to get the frame type. TransmitterData builds the outgoing frame through
 * MessageFrame.getMsgBuff, and whether reply bytes have been stored in ReceivedData decides
 * StatusCode. A message starts as Timeout and becomes Success as soon as any reply data is
 * present, while Clone resets that state so the object can wait for a new answer. MessageID folds
 * the RS485 address into the type, and the two Triger methods raise the protected execution
 * events.
 */
using System;
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.PRP
{
    abstract class BaseMessage : MessageFrame, IMessage, IMessageNotification
    {
        /// <summary>
        /// Whether a reply is expected. It defaults to true, and the inventory timer in Reader sets
        /// it to false.
        /// </summary>
        protected bool isReturn = true;
        protected int timeout = 1000;
        protected byte[] rxData = null;
        protected byte[] txData = null;
        /// <summary>
        /// Starts as Timeout, so a message that never receives data reports a timeout.
        /// </summary>
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
        protected string errInfo = null;
        public bool IsReturn
        {
            get { return isReturn; }
            set { isReturn = value; }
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
        public BaseMessage()
        {
            // The namespace is cut off at the last dot. For example,
            // ReaderAPI.Protocol.PRP.ReadUID becomes ReadUID and gives type 0x11, while a class
            // missing from the table keeps msgType at 0.
            string msgTypeName = GetMessageType();
            msgTypeName = msgTypeName.Substring(msgTypeName.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(msgTypeName))
            {
                msgType = (int)MessageType.msgClass[msgTypeName];
            }
        }
        public virtual byte[] TransmitterData
        {
            get
            {
                // Rebuilt from the current body on every read, so a value assigned through the
                // setter is replaced the next time the frame is read.
                txData = this.getMsgBuff();
                return txData;
            }
            set
            {
                txData = value;
            }
        }

        public IMessageNotification Clone()
        {
            // Returns this same instance, not a copy, after clearing the reply and resetting the
            // status to Timeout so it can wait for a new answer.
            statusCode = MsgStatusCode.Timeout;
            rxData = null;
            return this;
        }

        public byte[] FromXml(string xmlStr)
        {
            return null;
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
            }
        }

        public uint MessageID
        {
            get {
                int _msgType = msgType;
                // Over RS485 the type moves up one byte and the address fills the low byte. For
                // example, type 0x11 at address 0x03 gives 0x1103.
                if (isRS485)
                {
                    _msgType = (msgType << 8) + (int)address;
                }
                return Convert.ToUInt32(_msgType);
            }
        }

        public MsgStatusCode StatusCode
        {
            get
            {
                // Any stored reply, whatever its content, turns the status into Success. It stays
                // Success even if rxData is later set back to null through the setter without
                // calling Clone.
                if (rxData != null) statusCode = MsgStatusCode.Success;
                return statusCode;
            }
            set
            {
                statusCode = value;
            }
        }

        public string ErrInfo
        {
            get
            {
                // Only the Timeout state fills errInfo, using the dictionary entry for code FFF00
                // or the code itself when that entry is missing. Other states return whatever
                // errInfo already holds, which is initially null.
                if (statusCode == MsgStatusCode.Timeout)
                {
                    string errMsgCode = "FFF00";
                    if (ErrInfoList.ErrDictionary.ContainsKey(errMsgCode))
                    {
                        errInfo = ErrInfoList.ErrDictionary[errMsgCode];
                    }
                    else
                    {
                        errInfo = errMsgCode;
                    }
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
            return "";
        }

        /// <summary>
        /// Both raisers pass obj as the sender and do nothing when no handler is attached. The
        /// events are protected, so only subclasses can subscribe.
        /// </summary>
        public void TrigerOnExecuted(object obj)
        {
            if (this.OnExecuted != null)
            {
                this.OnExecuted(obj, EventArgs.Empty);
            }
        }

        public void TrigerOnExecuting(object obj)
        {
            if (this.OnExecuting != null)
            {
                this.OnExecuting(obj, EventArgs.Empty);
            }
        }
        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;
    }
}
