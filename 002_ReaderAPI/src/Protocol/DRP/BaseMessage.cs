/*
 * Base for every DRP message, used both for requests sent to the reader and for notifications
 * decoded from it. The constructor finds the protocol type code from the class's own short name in
 * MessageType.msgClass. TransmitterData builds the outgoing frame on demand through getMsgBuff.
 * ReceivedData holds the reply bytes, and their presence alone turns StatusCode into Success.
 * Clone resets that state so the same object can be sent again.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
namespace ReaderAPI.Protocol.DRP
{
	internal abstract class BaseMessage : MessageFrame, IMessage, IMessageNotification
	{
		protected byte[] rxData;
		protected byte[] txData;
		protected string errInfo;
		protected event EventHandler OnExecuting;
		protected event EventHandler OnExecuted;
		protected bool isReturn = true;
		protected int timeout = 1000;
		protected MsgStatusCode statusCode = MsgStatusCode.Timeout;
		public BaseMessage()
		{
			string text = this.GetMessageType();
			// Only the part after the last dot is kept, so a ReadTag instance looks up "ReadTag"
			// and gets type code 145.
			text = text.Substring(text.LastIndexOf('.') + 1);
			if (MessageType.msgClass.ContainsKey(text))
			{
				this.msgType = Convert.ToInt32(MessageType.msgClass[text]);
			}
		}
		public bool IsReturn
		{
			get
			{
				return this.isReturn;
			}
			set
			{
				this.isReturn = value;
			}
		}
		public int Timeout
		{
			get
			{
				return this.timeout;
			}
			set
			{
				this.timeout = value;
			}
		}
		public byte[] TransmitterData
		{
			get
			{
				// The frame is rebuilt on every read, so changes to the body or type made after
				// construction are reflected.
				this.txData = base.getMsgBuff();
				return this.txData;
			}
			set
			{
				this.txData = value;
			}
		}
		public byte[] ReceivedData
		{
			get
			{
				return this.rxData;
			}
			set
			{
				this.rxData = value;
			}
		}
		public uint MessageID
		{
			get
			{
				// An RS485 message ID appends the address as a low byte; type 145 with address 3
				// gives 145 * 256 + 3 = 37123.
				int id = this.msgType;
				if (base.isRS485)
				{
					id = (this.msgType << 8) + this.address;
				}
				return (uint)id;
			}
		}
		public MsgStatusCode StatusCode
		{
			get
			{
				// Any received data counts as success; the stored status is used only while no
				// reply is present.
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
		public string ErrInfo
		{
			get
			{
				// A timeout is reported through the text stored under key "FFF00", or the key
				// itself when ErrInfoList has no entry for it.
				if (this.StatusCode == MsgStatusCode.Timeout)
				{
					string text = "FFF00";
					if (ErrInfoList.ErrDictionary.ContainsKey(text))
					{
						this.errInfo = ErrInfoList.ErrDictionary[text];
					}
					else
					{
						this.errInfo = text;
					}
				}
				Console.WriteLine("errInfo:" + this.errInfo);
				return this.errInfo;
			}
		}
		/// <summary>
		/// Returns this same instance after clearing the reply and resetting the status to Timeout,
		/// so earlier response data does not carry over.
		/// </summary>
		public IMessageNotification Clone()
		{
			this.statusCode = MsgStatusCode.Timeout;
			this.rxData = null;
			return this;
		}
		public byte[] FromXml(string xmlStr)
		{
			return null;
		}
		public string GetMessageType()
		{
			return base.GetType().ToString();
		}
		public string ToXml()
		{
			return "";
		}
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
	}
}
