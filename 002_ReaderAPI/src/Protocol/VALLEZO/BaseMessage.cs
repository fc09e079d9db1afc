/*
 * Base for the request/reply commands that use the long frame header. A derived command may put
 * parameters in msgBody, and reading TransmitterData then yields a complete frame with its length
 * field and CRC. The reply bytes are stored through ReceivedData, and StatusCode and ErrInfo
 * interpret them. The message type code is chosen from the runtime class name when the object is
 * constructed. Clone clears the reply state on the same instance so it can be sent again.
 */
using ReaderAPI.Core;
using System;

namespace ReaderAPI.Protocol.VALLEZO
{
    internal abstract class BaseMessage : MessageFrame, IMessage, IMessageNotification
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
        /// GetType returns the runtime derived type, so a name such as
        /// "ReaderAPI.Protocol.VALLEZO.GetProductModel" is cut to "GetProductModel" and then looked
        /// up. A class whose name is missing from MessageType.msgClass keeps msgType at its default
        /// of 0.
        /// </summary>
        public BaseMessage()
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
                // Nine bytes is an empty-body frame: head, two length bytes, type, version and two
                // message-type bytes (seven header bytes), plus two CRC bytes.
                int msgLen = 9;
                if (this.msgBody != null)
                    msgLen += this.msgBody.Length;
                txData = new Byte[msgLen];

                // The length field leaves out the head, the two length bytes and the two CRC
                // bytes, so an empty body gives 4 and a one-byte body gives 5.
                int msgDataLen = msgLen - 5;
                int index = 0;
                txData[index++] = base.head;
                txData[index++] = (Byte)(msgDataLen >> 8);
                txData[index++] = (Byte)(msgDataLen);
                txData[index++] = base.type;
                txData[index++] = base.version;
                // Only the low 16 bits of the UInt32 msgType go on the wire, high byte first, at
                // indexes 5 and 6, where Decode.getRxMessageID reads them back.
                txData[index++] = (Byte)(msgType >> 8);
                txData[index++] = (Byte)(msgType);
                if (this.msgBody != null)
                {
                    Array.Copy(this.msgBody, 0, txData, index, msgBody.Length);
                    index += msgBody.Length;
                }

                // The CRC covers everything from the first length byte to the end of the body,
                // skipping the head and the CRC itself. This is the same span CRCClass.ValidateCRC
                // checks, so the two must change together. With an empty body the span is 6 bytes.
                byte[] crcData = new byte[msgLen - 3];
                Array.Copy(txData, 1, crcData, 0, crcData.Length);
                // The result is also left in the inherited crc field as a side effect of each
                // read.
                crc = CRCClass.GetCRC(crcData);
                txData[index++] = (Byte)(crc >> 8);
                txData[index++] = (Byte)crc;
                return txData;
            }
            // The getter rebuilds txData on every read, so a value assigned here is replaced the
            // next time the frame is read.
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
        void IMessage.TrigerOnExecuting(object obj)
        {

        }
        void IMessage.TrigerOnExecuted(object obj)
        {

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
            // When rxData is null or eight bytes or shorter, the stored value is returned
            // unchanged: Timeout from the initializer or Clone, or whatever the setter or an
            // earlier read left there.
            get
            {
                // A reply counts as success only when it is longer than eight bytes and the byte
                // after the message type is zero; a non-zero byte there marks the reply Failed.
                if (rxData != null && rxData.Length > 8 && rxData[7] == 0)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else if (rxData != null && rxData.Length > 8)
                {
                    statusCode = MsgStatusCode.Failed;
                }

                return statusCode;
            }
            set { statusCode = value; }
        }


        public virtual string ErrInfo
        {
            // On Success neither branch runs, so the last errInfo is returned, which is null if
            // none was ever assigned. Timeout maps to the fixed "FFF00" key, and the raw key is
            // returned when it has no dictionary entry.
            get
            {
                if (this.StatusCode == MsgStatusCode.Failed)
                {
                    // The failure code is the prefix plus the status byte in two hex digits, for
                    // example 0x01 gives VALLEZO01; if the dictionary has no entry the raw code is
                    // returned.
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
        /// This returns the same instance, not a copy, after resetting its status to Timeout and
        /// dropping the reply, so every holder of the reference sees the reset.
        /// </summary>
        public IMessageNotification Clone()
        {
            statusCode = MsgStatusCode.Timeout;
            this.rxData = null;
            return this;
        }
        /// <summary>
        /// The command classes declare their own ReceivedMessage, which hides this one. Through a
        /// reference typed as BaseMessage, the result is still null.
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get { return null; }
        }

        #endregion
    }
}
