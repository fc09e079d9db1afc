using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
namespace ReaderAPI.Protocol.DRP
{
	internal class Reader : BaseReader, IReader
	{
		private InventoryParam inventoryparam = new InventoryParam();
		public InventoryParam inventoryParam
		{
			get
			{
				return this.inventoryparam;
			}
			set
			{
				this.inventoryparam = value;
			}
		}
		public byte Group
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}
		public event TagDataReceivedHandle OnTagDataReceived;
		public event RxdIrTriggerStateHandle OnRxdIrTriggerState;
		public event TriggerRxdDataStateHandle OnTriggerRxdDataState;
		public event RxdRFSignalTestHandle OnRFSignalAdjust;

        public Reader()
		{
		}
		public Reader(string readerName, IPort commPort) : base(readerName, commPort)
		{
			base.OnMessageNotificationReceived += new MessageNotificationReceivedHandle(this.Reader_OnMessageNotificationReceived);
		}
		public Reader(string readerName) : base(readerName)
		{
			base.OnMessageNotificationReceived += new MessageNotificationReceivedHandle(this.Reader_OnMessageNotificationReceived);
		}
		private void Reader_OnMessageNotificationReceived(BaseReader reader, IMessageNotification msg)
		{
			if (msg is TagMsg && this.OnTagDataReceived != null)
			{
				RxdTagData rxdTagData = new RxdTagData();
				rxdTagData.TID = ((TagMsg)msg).Tid;
				if (this.OnTagDataReceived != null)
				{
					this.OnTagDataReceived(reader.ReaderName, rxdTagData);
				}
			}
		}
		public bool Connect(out string errStr)
		{
			errStr = "";
			try
			{
				base.Connect();
			}
			catch (Exception ex)
			{
				errStr = ex.Message;
			}
			return base.IsConnected;
		}
		public void Disconnect(out string errStr)
		{
			errStr = "";
			try
			{
				base.Disconnect();
			}
			catch (Exception ex)
			{
				errStr = ex.Message;
			}
		}
		~Reader()
		{
			base.OnMessageNotificationReceived -= new MessageNotificationReceivedHandle(this.Reader_OnMessageNotificationReceived);
		}
        IPort IReader.CommPort
        {
            get
            {
                return base.CommPort;
            }
            set
            {
                base.CommPort = value;
            }
        }

        bool IReader.IsConnected
        {
            get { return base.IsConnected; }
        }

        ProtocolVersion IReader.ProtocolVer
        {
            get
            {
                return base.ProtocolVer;
            }
            set
            {
                base.ProtocolVer = value;
            }
        }

        string IReader.ReaderName
        {
            get
            {
                return base.ReaderName;
            }
            set
            {
                base.ReaderName = value;
            }
        }
        public RxdTagData ReadTag(ReadTagParameter param, out string errStr)
		{
			errStr = "";
			ReadTag readTag = new ReadTag(0, 4);
			readTag.IsReturn = true;
			if (this.Send(readTag))
			{
				return new RxdTagData
				{
					UserData = readTag.UserData
				};
			}
			return null;
		}
        public bool Stop(out string errStr)
		{
			errStr = "";
			try
			{
				base.Disconnect();
			}
			catch (Exception ex)
			{
				errStr = ex.Message;
			}
			return base.IsConnected;
		}
	}
}
