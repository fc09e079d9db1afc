/*
 * Builds an LRP request frame from an inherited body and message type, and interprets the reader's
 * reply. The constructor resolves msgType by looking up the subclass's short name in
 * MessageType.msgClass. TransmitterData then assembles head, length, address, type, body and one
 * CRC byte. Once a caller stores the reply in ReceivedData, StatusCode and ErrInfo read it.
 * StatusCode can only move the status forward to Success, and Clone puts status and reply back to
 * their start values so the same instance can be sent again.
 */
using System;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.LRP
{
    internal abstract class BaseMessage : MessageFrame, IMessage
    {

        protected byte[] rxData;//接收到的数据

        protected byte[] txData;//发送的数据

        protected string errInfo;//错误信息

        protected event EventHandler OnExecuting; //消息执行时事件

        protected event EventHandler OnExecuted;  //消息执行后事件

        protected bool isReturn = true;   //是否一直等待

        protected int timeout = 1000;

        protected MsgStatusCode statusCode = MsgStatusCode.Timeout; //消息执行状态代码

        public BaseMessage()
        {
            // The full type name, such as ReaderAPI.Protocol.LRP.ReadTag, is cut after its last
            // dot to ReadTag, which maps to 0x81. A subclass whose name is not a key keeps
            // whatever msgType it already had, so renaming a subclass silently loses its ID.
            string className = GetMessageType();
            className = className.Substring(className.LastIndexOf('.') + 1);

            if (MessageType.msgClass.ContainsKey(className))
            {
                msgType = MessageType.msgClass[className];
            }

        }

        /// <summary>
        /// 是否一直等待
        /// </summary>
        public bool IsReturn
        {
            get { return isReturn; }
            set { isReturn = value; }
        }

        /// <summary>
        /// 消息的超时时间
        /// </summary>
        public int Timeout
        {

            get
            {

                return timeout;
            }
            set { timeout = value; }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        public byte[] TransmitterData
        {

            get
            {
                //数据缓冲区
                int length = 5;
                if (msgBody != null)
                {
                    length += msgBody.Length;
                }
                //设置Message长度
                msgLength = (byte)(length - 2);

                // The frame is rebuilt on every read, so a value assigned through the setter is
                // replaced the next time the getter runs.
                txData = new byte[length];
                int dataCount = 0;
                txData[dataCount] = head;
                dataCount += 1;
                txData[dataCount] = msgLength;
                dataCount += 1;
                txData[dataCount] = address;
                dataCount += 1;
                // Only the low byte of msgType goes into the frame, so an ID such as 0x8900
                // contributes just its lower 8 bits here.
                txData[dataCount] = (byte)msgType;
                dataCount += 1;
                if (msgBody != null)
                {
                    System.Array.Copy(msgBody, 0, txData, dataCount, msgBody.Length);
                    dataCount += msgBody.Length;
                }


                // The CRC covers every byte before the checksum slot, head included; with the
                // 3-byte body above it covers indices 0 to 6 and is written at index 7.
                byte[] crcBuffer = new byte[length - 1];
                System.Array.Copy(txData, 0, crcBuffer, 0, crcBuffer.Length);
                //计算CRC
                crc = CRCClass.GetCRC(crcBuffer);
                txData[dataCount] = crc;
                dataCount += 1;
                return txData;
            }

            set { txData = value; }
        }

        public virtual byte[] FromXml(string xmlStr)
        {

            return null;
        }

        void IMessage.TrigerOnExecuting(object obj)
        {
            // Raises OnExecuting with obj as the sender; nothing happens when no handler is
            // attached.
            if (OnExecuting != null)
                OnExecuting(obj, EventArgs.Empty);
        }

        void IMessage.TrigerOnExecuted(object obj)
        {
            if (OnExecuted != null)
                OnExecuted(obj, EventArgs.Empty);
        }

        /// <summary>
        /// 消息接受到的数据
        /// </summary>
        public byte[] ReceivedData
        {

            get { return rxData; }
            set { rxData = value; }
        }

        /// <summary>
        /// 消息的类型码
        /// </summary>
        public uint MessageID
        {
            get { return msgType; }
        }

        /// <summary>
        /// 消息执行时返回状态码
        /// </summary>
        public virtual MsgStatusCode StatusCode
        {
            get
            {
                // A 6-byte reply is an acknowledgement whose byte 4 is the result: 0x10 gives
                // Success, and any other value leaves the status unchanged. Any longer reply
                // counts as Success, while a null or shorter reply keeps the Timeout default or an
                // earlier result. This getter never produces Failed; only the setter can.
                if (rxData != null && rxData.Length == 0x06)
                {
                    if (rxData[4] == 0x10) { statusCode = MsgStatusCode.Success; }
                }
                else if (rxData != null && rxData.Length > 0x06)
                {
                    statusCode = MsgStatusCode.Success;
                }
                return statusCode;
            }

            set { statusCode = value; }
        }

        /// <summary>
        /// 消息执行时返回的错误信息
        /// </summary>
        public virtual String ErrInfo
        {
            get
            {
                // For Failed, byte 4 is formatted as two hex digits, so 0x12 gives the key LRP12,
                // and the key itself is returned when the table lacks it. Statuses other than
                // Failed and Timeout return the last stored errInfo.
                if (StatusCode == MsgStatusCode.Failed)
                {
                    string key = "LRP" + rxData[4].ToString("X2");
                    if (ErrInfoList.ErrDictionary.ContainsKey(key))
                    {
                        errInfo = ErrInfoList.ErrDictionary[key];
                    }
                    else { errInfo = key; }
                }
                else if (StatusCode == MsgStatusCode.Timeout)
                {
                    string key = "FFF00";
                    if (ErrInfoList.ErrDictionary.ContainsKey(key))
                    {
                        errInfo = ErrInfoList.ErrDictionary[key];
                    }
                    else { errInfo = key; }

                }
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
            // Returns this same instance, not a copy. The reset keeps a stale reply from marking
            // the next send as Success.
            statusCode = MsgStatusCode.Timeout;
            rxData = null;
            return this;
        }

        public ReceivedInfo ReceivedMessage
        {
            get { return null; }
        }
    }
}
