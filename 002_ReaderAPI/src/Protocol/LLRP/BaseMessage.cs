/*
 * Builds LLRP command frames and reads their replies. A derived command passes its type and body
 * to the constructor, which also draws a process-wide message ID. TransmitterData assembles the
 * header and body through GetMsgBuff each time it is read. The reply frame is stored in
 * ReceivedData, and StatusCode scans it for the LLRPStatus parameter and fills errInfo, which
 * ErrInfo returns; with no stored reply, ErrInfo gives the ErrInfoList text for Timeout instead.
 * Clone clears the reply and status on the same object.
 */
using System;
using System.Text;
using System.Threading;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// Base for LLRP commands. The frame is the LLRP 1.0.1 header (3 reserved bits, version 1,
    /// 10-bit type, 32-bit length including the 10-byte header, 32-bit message ID; big-endian)
    /// followed by the body. Each instance takes a new message ID, which the reader echoes in its
    /// response; the ID is what Decode.GetMessageID returns, so replies match their request.
    /// </summary>
    internal abstract class BaseMessage : IMessage, IMessageNotification
    {
        #region 变量声明
        public const int HeaderLen = 10;
        /// <summary>
        /// Shared by all instances and advanced with Interlocked, so concurrent constructors get
        /// distinct IDs; the first ID handed out is 1, never 0.
        /// </summary>
        static int msgIDCounter = 0;

        protected byte[] rxData;
        protected byte[] txData;
        protected string errInfo;
        protected event EventHandler OnExecuting;
        protected event EventHandler OnExecuted;
        protected bool isReturn = true;
        protected int timeout = 1000;
        /// <summary>
        /// Starts as Timeout so a message with no stored reply reports Timeout.
        /// </summary>
        protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
        protected ushort msgType;
        protected uint msgID;
        protected byte[] msgBody;
        #endregion

        #region 构造函数
        public BaseMessage(ushort msgType, byte[] msgBody)
        {
            this.msgType = msgType;
            // A null body becomes empty, so GetMsgBuff's length and Array.Copy still work and the
            // frame is header only.
            this.msgBody = msgBody ?? new byte[0];
            this.msgID = (uint)Interlocked.Increment(ref msgIDCounter);
        }
        #endregion

        /// <summary>
        /// Header plus body, e.g. DELETE_ROSPEC with ID 1: 04 15 00 00 00 0E 00 00 00 01 00 00 00 00.
        /// </summary>
        protected byte[] GetMsgBuff()
        {
            int len = HeaderLen + msgBody.Length;
            byte[] buff = new byte[len];
            // Version 1 in bits 2–4 gives 0x04, and the top 2 bits of the 10-bit type fill bits
            // 0–1; e.g. type 1023 (0x3FF) gives 0x07, then byte 1 is 0xFF.
            buff[0] = (byte)(0x04 | ((msgType >> 8) & 0x03));//版本1
            buff[1] = (byte)msgType;
            // The length counts the header too, e.g. a 4-byte body gives 14 (00 00 00 0E).
            buff[2] = (byte)(len >> 24);
            buff[3] = (byte)(len >> 16);
            buff[4] = (byte)(len >> 8);
            buff[5] = (byte)len;
            buff[6] = (byte)(msgID >> 24);
            buff[7] = (byte)(msgID >> 16);
            buff[8] = (byte)(msgID >> 8);
            buff[9] = (byte)msgID;
            Array.Copy(msgBody, 0, buff, HeaderLen, msgBody.Length);
            return buff;
        }

        #region IMessage 属性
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
                // The frame is rebuilt on every read, so a value given to the setter is replaced
                // by the next get.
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
        #endregion

        #region IMessage 成员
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
        #endregion

        #region IMessageNotification 属性
        /// <summary>
        /// 收到的原始数据(应答帧)
        /// </summary>
        public byte[] ReceivedData
        {
            get { return rxData; }
            set { rxData = value; }
        }

        /// <summary>
        /// LLRP消息ID
        /// </summary>
        public UInt32 MessageID
        {
            get { return msgID; }
        }

        /// <summary>
        /// Read from the LLRPStatus parameter (type 287) of the reply: StatusCode 0 is Success,
        /// anything else Failed with the reader's ErrorDescription as errInfo. Custom replies
        /// (type 1023) carry vendor(4) + subtype(1) before their parameters. No reply keeps Timeout.
        /// </summary>
        public virtual MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return statusCode;
                }
                // Once a reply exists it counts as Failed unless an LLRPStatus with code 0 is
                // found; a reply without one stays Failed with empty errInfo.
                statusCode = MsgStatusCode.Failed;
                errInfo = "";
                // A CUSTOM_MESSAGE reply has vendor ID and subtype before its parameters, so the
                // scan starts 5 bytes later.
                int ptr = HeaderLen + (Decode.GetMessageType(rxData) == 1023 ? 5 : 0);
                while (ptr + 4 <= rxData.Length)
                {
                    int type = ((rxData[ptr] & 0x03) << 8) + rxData[ptr + 1];
                    int len = (rxData[ptr + 2] << 8) + rxData[ptr + 3];
                    // A TV parameter (bit 7 set) has no length field, and a length under 4 would
                    // stop ptr from advancing, so either ends the scan.
                    if (len < 4 || (rxData[ptr] & 0x80) != 0) break;
                    if (type == 287 && ptr + 8 <= rxData.Length)
                    {
                        int code = (rxData[ptr + 4] << 8) + rxData[ptr + 5];
                        // The description length is capped at the bytes left, so a truncated reply
                        // cannot read past the buffer.
                        int strLen = Math.Min((rxData[ptr + 6] << 8) + rxData[ptr + 7], rxData.Length - ptr - 8);
                        errInfo = Encoding.UTF8.GetString(rxData, ptr + 8, strLen);
                        if (code == 0)
                        {
                            statusCode = MsgStatusCode.Success;
                        }
                        else if (errInfo == "")
                        {
                            // With no description from the reader the code itself is used, e.g.
                            // 101 gives "LLRP101".
                            errInfo = "LLRP" + code;
                        }
                        break;
                    }
                    ptr += len;
                }
                return statusCode;
            }
            set
            {
                statusCode = value;
            }
        }

        public virtual string ErrInfo
        {
            get
            {
                // Reading StatusCode here re-parses the reply, so errInfo matches that parse.
                if (this.StatusCode == MsgStatusCode.Timeout)
                {
                    string errStr = "FFF00";
                    if (ErrInfoList.ErrDictionary.ContainsKey(errStr))
                    {
                        errInfo = ErrInfoList.ErrDictionary[errStr];
                    }
                    else
                    {
                        errInfo = errStr;
                    }
                }
                return errInfo;
            }
        }
        #endregion

        #region IMessage 成员
        public string GetMessageType()
        {
            // The full runtime type name of the derived command.
            return this.GetType().ToString();
        }

        public virtual string ToXml()
        {
            return "";
        }
        #endregion

        #region IMessageNotification 成员
        /// <summary>
        /// Resets status and received data and returns this same instance.
        /// </summary>
        public IMessageNotification Clone()
        {
            // The same object is returned, so anyone else holding it also sees the cleared reply.
            this.statusCode = MsgStatusCode.Timeout;
            this.rxData = null;
            return this;
        }
        #endregion
    }
}
