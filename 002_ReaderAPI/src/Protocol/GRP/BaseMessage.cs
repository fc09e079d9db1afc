/*
 * Base for outgoing commands that also hold the reply to each one. The constructor finds the
 * numeric message type in MessageType.msgClass by the class's short name. TransmitterData wraps
 * msgBody in a checksummed frame. StatusCode and ErrInfo read a reply placed in ReceivedData and
 * cache their result in statusCode and errInfo. Clone clears those fields so the same instance can
 * be sent again.
 */
using System;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    internal abstract class BaseMessage : MessageFrame, IMessage, IMessageNotification
    {
        protected byte[] rxData;
        protected byte[] txData;
        protected String errInfo;
        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;

        public BaseMessage() 
        { 
            // GetType().ToString() gives the namespace-qualified name, so everything up to the
            // last dot is cut off; a class with no msgClass entry keeps msgType at 0.
            string tName = GetMessageType();
            tName = tName.Substring(tName.LastIndexOf('.') + 1);
            if (MessageType.msgClass.ContainsKey(tName))
            {
                msgType = MessageType.msgClass[tName];
            }
        }

        /// <summary>
        /// Determines if it is necessary to return the results of message execution
        /// </summary>
        protected bool isReturn = true;
        public bool IsReturn
        {
            get { return isReturn; }
            set { isReturn = value; }
        }

        /// <summary>
        /// Timeout for executing a command
        /// </summary>
        protected int timeout = 1000;
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        /// <summary>
        /// The data to be sent
        /// </summary>
        public byte[] TransmitterData
        {
            get
            {
                // The frame is head, two length bytes, address, type byte, body and checksum, so
                // it is six bytes plus the body, and the length field counts everything after the
                // first three bytes. Example: a 2-byte body gives totalLen 8, msgLength 5 and the
                // bytes EA 00 05 FF type b0 b1 crc.
                int totalLen = 6;
                if (msgBody != null)
                {
                    totalLen += msgBody.Length;
                }
                msgLength = (ushort)(totalLen - 3);
                txData = new byte[totalLen];
                int len = 0;
                txData[len] = head; len++;
                txData[len] = (byte)(msgLength >> 8); len++;
                txData[len] = (byte)(msgLength & 0xFF); len++;
                txData[len] = address; len++;
                // Only the low 8 bits of msgType are sent.
                txData[len] = (byte)(msgType); len++;
                if (msgBody != null)
                {
                    Array.Copy(msgBody, 0, txData, len, msgBody.Length);
                    len += msgBody.Length;
                }
                // The checksum covers every byte but itself; CRCClass.GetCRC returns the negated
                // low byte of their sum, so the whole frame sums to zero modulo 256.
                byte[] crcData = new byte[totalLen - 1];
                Array.Copy(txData, 0, crcData, 0, crcData.Length);
                crc = CRCClass.GetCRC(crcData);
                txData[len] = crc; len++;
                return txData;
            }
            set
            {
                txData = value;
            }
        }

        public virtual byte[] FromXml(String xmlStr)
        {
            return null;
        }

        /// <summary>
        /// Reachable only through IMessage; raises OnExecuting with obj as sender, and does nothing
        /// if no subclass has subscribed.
        /// </summary>
        void IMessage.TrigerOnExecuting(object obj)
        {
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
            get 
            {
                uint type = msgType;
                // Type byte 0xA2, which has no MessageType entry, is reported as 0xA1
                // (Gate_PassingMessages), the same mapping Decode.getRxMessageID applies.
                if (msgType == 0xA2)
                {
                    type = 0xA1;
                }
                return type;
            }
        }

        /// <summary>
        /// The status code returned
        /// If the message doesn't have any data to return
        /// it returns Successful, if it is not timeout
        /// </summary>
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
        public virtual MsgStatusCode StatusCode
        {
            get
            {
                // A reply shorter than 7 bytes leaves the cached status untouched, so it stays
                // Timeout until a full reply is stored. Byte 5 equal to 0 means success. A 0xA1
                // reply longer than 10 bytes also counts as success, as does any reply of type
                // 0x5A, 0x5B, 0x60 or 0x67 (the Gate_Rxd report codes in MessageType).
                if (rxData != null && rxData.Length >= 7)
                {
                    if (rxData[5] == 0x00)
                    {
                        statusCode = MsgStatusCode.Success;
                    }
                    if ((rxData[4] == 0xA1) && rxData.Length > 10)
                    {
                        statusCode = MsgStatusCode.Success;
                    }
                    if ((rxData[4] == 0x5A) || (rxData[4] == 0x5B)|| (rxData[4] == 0x60) || (rxData[4] == 0x67))
                    {
                        if (rxData.Length > 6)
                        {
                            statusCode = MsgStatusCode.Success;
                        }
                    }
                    // Only a status still at Timeout becomes Failed, so a Success or Failed result
                    // sticks until Clone or the setter resets it. Example: byte 5 of 0x1F looks up
                    // key "GRP1F".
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
                Log.Debug(StatusCode.ToString());
                // On Failed the text is the dictionary entry for byte 5, or the raw key such as
                // "GRP1F" when there is none. On Timeout it is the "GRP00" entry or that key. On
                // Success the last errInfo is returned unchanged, which is null if it was never
                // set.
                if (StatusCode == MsgStatusCode.Failed && rxData != null)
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
                Log.Debug("errInfo:" + errInfo);
                return errInfo;
            }
        }

        public string GetMessageType()
        {
            return this.GetType().ToString();
        }

        public virtual string ToXml() { return ""; }

        /// <summary>
        /// Returns this same instance, not a copy, after resetting the status to Timeout and
        /// dropping the reply; errInfo and the frame fields are kept.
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
