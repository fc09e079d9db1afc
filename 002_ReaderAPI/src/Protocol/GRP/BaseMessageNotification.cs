/*
 * Base for notification messages, which carry only received data. The constructor resolves msgType
 * from the short class name the same way BaseMessage does. StatusCode and ErrInfo interpret
 * ReceivedData with nearly the same byte rules. Unlike BaseMessage it has no outgoing frame,
 * timeout or return flag.
 */
using System;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    internal abstract class BaseMessageNotification : MessageFrame, IMessageNotification 
    {
        protected byte[] rxData;
        protected uint msgID;

        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;
        public BaseMessageNotification() { 
             string tName = GetMessageType();
            tName = tName.Substring(tName.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(tName))
            {
                msgType = MessageType.msgClass[tName];
            }
        }


        /// <summary>
        /// The data received
        /// </summary>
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

        /// <summary>
        /// The ID of message which is received
        /// </summary>
        public uint MessageID
        {
            // Returns the msgID field rather than msgType; nothing here assigns it, so it stays 0
            // unless a subclass sets it.
            get { return msgID; }
        }

        /// <summary>
        /// The status code returned
        /// If the message doesn't have any data to return
        /// it returns Successful, if it is not timeout
        /// </summary>
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
        protected String errInfo = "";
        /// <summary>
        /// Return the status code of RRPC report
        /// </summary>
        public virtual MsgStatusCode StatusCode
        {
            get
            {
                // Same rules as BaseMessage.StatusCode, with two differences: the long-reply case
                // tests type 0xA2 instead of 0xA1, and types 0x6A and 0xA3 also count as success
                // whenever the 7-byte minimum is met. Absent or short data leaves the cached
                // status as it is.
                if (rxData != null && rxData.Length >= 7)
                {
                    if (rxData[5] == 0x00)
                    {
                        statusCode = MsgStatusCode.Success;
                    }
                    if ((rxData[4] == 0xA2) && rxData.Length > 10)
                    {
                        statusCode = MsgStatusCode.Success;
                    }
                    if ((rxData[4] == 0x5A) 
                        || (rxData[4] == 0x5B) 
                        || (rxData[4] == 0x60) 
                        || (rxData[4] == 0x67)
                        || (rxData[4] == 0x6A)
                        || (rxData[4] == 0xA3))
                    {
                        if (rxData.Length > 6)
                        {
                            statusCode = MsgStatusCode.Success;
                        }
                    }
                    // A status still at Timeout after a full reply becomes Failed and takes the
                    // error text for byte 5, e.g. key "GRP1F" for 0x1F. A status already set stays
                    // until Clone or the setter changes it.
                    if (statusCode == MsgStatusCode.Timeout)
                    {
                        statusCode = MsgStatusCode.Failed;
                        if (ErrInfoList.ErrDictionary.ContainsKey("GRP" + rxData[5].ToString("X2")))
                        {
                            errInfo = ErrInfoList.ErrDictionary["GRP" + rxData[5].ToString("X2")];
                        }
                    }
                }
                return statusCode;
            }
            set
            {
                statusCode = value;
            }
        }
        /// <summary>
        /// Return the error Info of RRPC report
        /// If its status is failed, it will return reason in detail,
        /// otherwise it will report timeout.
        /// </summary>
        public virtual string ErrInfo
        {
            get
            {
                // Failed reports the dictionary text for byte 5, or the raw key itself. Timeout
                // reports the "GRP00" entry, or that key. Success returns the cached errInfo,
                // which starts as an empty string.
                if (StatusCode == MsgStatusCode.Failed)
                {
                    string ercode = "GRP" + rxData[5].ToString("X2");
                    if (ErrInfoList.ErrDictionary.ContainsKey(ercode))
                    {
                        errInfo = ErrInfoList.ErrDictionary[ercode];
                    }
                    else
                    {
                        errInfo = ercode;
                    }
                }
                else if (StatusCode == MsgStatusCode.Timeout)
                {
                    string ercode = "GRP00";
                    if (ErrInfoList.ErrDictionary.ContainsKey(ercode))
                    {
                        errInfo = ErrInfoList.ErrDictionary[ercode];
                    }
                    else
                    {
                        errInfo = ercode;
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
        /// Resets the status and drops the reply, then returns this instance rather than a copy.
        /// </summary>
        public IMessageNotification Clone()
        {
            statusCode = MsgStatusCode.Timeout;
            rxData = null;
            return this;
        }

        public ReceivedInfo ReceivedMessage { get { return null; } }
    }
}
