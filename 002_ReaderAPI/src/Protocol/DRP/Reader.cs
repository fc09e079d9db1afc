/*
 * Adapts the DRP protocol to the shared IReader interface. It reuses BaseReader for the port,
 * connection state and message dispatch, and adds tag-data events and the command methods. Only
 * Connect, Disconnect, Stop and ReadTag talk to the device. ReadTag sends a ReadTag request and
 * returns the user data from its reply. Incoming TagMsg notifications are passed on through
 * OnTagDataReceived. Every other IReader command is answered locally with the same
 * unsupported-command text in errStr and a false, null, zero or fixed default result, without
 * sending anything.
 */
using System;
using System.Collections.Generic;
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
		/// <summary>
		/// A group is not modelled: reads give 0 and writes are ignored.
		/// </summary>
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
		/// <summary>
		/// Subscriptions made through the IReader interface are stored on OnBrokenConnectReceived,
		/// so both names reach the same handlers.
		/// </summary>
		event BrokenConnetHandle IReader.OnBrokenConnect
		{
			add
			{
				OnBrokenConnectReceived += value;
			}
			remove
			{
				OnBrokenConnectReceived -= value;
			}
		}

        public Reader()
		{
		}
		public Reader(string readerName, IPort commPort) : base(readerName, commPort)
		{
			// Only the constructors that take a name subscribe to notifications; a Reader made
			// with the parameterless constructor never raises OnTagDataReceived.
			base.OnMessageNotificationReceived += new MessageNotificationReceivedHandle(this.Reader_OnMessageNotificationReceived);
		}
		public Reader(string readerName) : base(readerName)
		{
			base.OnMessageNotificationReceived += new MessageNotificationReceivedHandle(this.Reader_OnMessageNotificationReceived);
		}
		private void Reader_OnMessageNotificationReceived(BaseReader reader, IMessageNotification msg)
		{
			// Only TagMsg notifications are forwarded, and only when a handler is attached; other
			// message types are dropped here.
			if (msg is TagMsg && this.OnTagDataReceived != null)
			{
				RxdTagData rxdTagData = new RxdTagData();
				// Only the TID is filled; the other RxdTagData fields keep their defaults.
				rxdTagData.TID = ((TagMsg)msg).Tid;
				if (this.OnTagDataReceived != null)
				{
					this.OnTagDataReceived(reader.ReaderName, rxdTagData);
				}
			}
		}
		/// <summary>
		/// Failures surface in two ways: an exception message goes into errStr, and the return
		/// value is the connection state read after the attempt.
		/// </summary>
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
		/// <summary>
		/// Removing a newly created delegate works because delegates compare equal by target and
		/// method.
		/// </summary>
		~Reader()
		{
			base.OnMessageNotificationReceived -= new MessageNotificationReceivedHandle(this.Reader_OnMessageNotificationReceived);
		}
        /// <summary>
        /// These explicit IReader members forward straight to BaseReader.
        /// </summary>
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
        /// <summary>
        /// The request always uses address 0 and count 4, and param is not read. Success depends
        /// only on Send; UserData then copies 16 bytes from the reply stored in readTag.
        /// </summary>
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
        /// <summary>
        /// Stop disconnects the reader, so a true result means the connection is still open after
        /// the attempt.
        /// </summary>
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
		/// <summary>
		/// From here to the end of the class, each command sets errStr to the unsupported-command
		/// text and returns its type's empty value.
		/// </summary>
		public bool ResetReader(out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public ReaderInfo ReaderInfoQuery(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public ReaderInfo FirmwareVersionQuery(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public IpParameter GetIpParameter(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool SetIpParameter(IpParameter ipParam, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		/// <summary>
		/// The baud rate returned here is a fixed value, not one read from the device, so callers
		/// must check errStr before using it.
		/// </summary>
		public BaudRate GetComParameter(out string errStr)
		{
			errStr = "不支持的指令";
			return BaudRate.R115200;
		}
		public bool SetComParameter(BaudRate baudRate, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public RS485Parameter GetRS485Parameter(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool SetRS485Parameter(RS485Parameter param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool SetReaderAddress(byte address, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		/// <summary>
		/// Callers cannot tell these null results from a device that returned nothing except by
		/// errStr.
		/// </summary>
		public Dictionary<byte, byte> GetPowerList(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool SetPowerList(Dictionary<byte, byte> powerList, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public FrequencyParameter GetFrequency(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool SetFrequencyBand(FrequencyParameter freqParam, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool SetFrequency(FrequencyParameter freqParam, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool SetInventoryMode(GateInventoryModeParameter param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public GateInventoryModeParameter GetInventoryMode(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool KeepAlive(int msgSerialNumber, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public RfidCapabilityQueryResponse GetRfidCapability(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool ScanEPC(uint antenna, bool isLoop, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool ScanTID(uint antenna, bool isLoop, byte maxLenght, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool ScanUserData(uint antenna, bool isLoop, byte maxLenght, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool TagInventory(ScanTagParameter param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool Inventory6BTag(ScanTagParameter param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool WriteTag(WriteTagParameter param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool LockTag(LockTagParameter param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool KillTag(KillTagParameter param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool SetEpcBasebandParameter(Dictionary<EpcBasebandParam, byte> paramList, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public Dictionary<EpcBasebandParam, byte> GetEpcBasebandParameter(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public Dictionary<byte, byte> GetGpiLevel(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool SetGpoLevel(Dictionary<byte, byte> gpoLevel, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool GpiTriggerConfig(Gate_GpiTriggerParameter param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public Gate_GpiTriggerParameter GpiTriggerQuery(byte port, out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool Gate_SetTriggerFrame(Gate_TriggerFrameParameter param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public Gate_TriggerFrameParameter Gate_GetTriggerFrame(byte protocol, out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool EpcMatch(byte[] epc, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool SetWGParameter(Gate_WGParameter param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public Gate_WGParameter GetWGParameter(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool SetTagReportParamter(ushort repeatTime, byte rssi, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public TagReportParameter GetTagReportParamter(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool SwitchModuleGroup(byte group, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		/// <summary>
		/// A returned 0 here is indistinguishable from group 0; errStr tells them apart.
		/// </summary>
		public int GetModuleGroup(out string errStr)
		{
			errStr = "不支持的指令";
			return 0;
		}
		public bool SetRFCarrier(uint ant, byte freq, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool SetReaderPortNum(byte portnum, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool SetRotateParam(byte speed, int angle, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool SetPowerAjustParam(byte subfreq, byte power, byte offset, byte state, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		/// <summary>
		/// As with the other numeric queries, 0 is returned together with the unsupported-command
		/// text.
		/// </summary>
		public byte GetPowerAjustParam(byte subfreq, byte power, out string errStr)
		{
			errStr = "不支持的指令";
			return 0;
		}
		public RFSignalTest RFSignalTest(uint ant, byte freq, out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool RFSignalAutoTest(uint ant, ushort startfreq, ushort endfreq, bool loop, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool SetRSSIAjustParam(ushort rssi, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public ushort GetRSSIAjustParam(out string errStr)
		{
			errStr = "不支持的指令";
			return 0;
		}
		public bool SetIdelModeParam(IdelModeParam param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public IdelModeParam GetIdelModeParam(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool SetKeepTimeParam(KeepTimeParam param, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public KeepTimeParam GetKeepTimeParam(out string errStr)
		{
			errStr = "不支持的指令";
			return null;
		}
		public bool SetDeviceCode(string devicecode, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		/// <summary>
		/// An empty device code is returned rather than null.
		/// </summary>
		public string GetDeviceCode(out string errStr)
		{
			errStr = "不支持的指令";
			return "";
		}
		public bool SetBuzzerMode(byte mode, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool SetBuzzer(byte state, byte mode, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		public bool SetProtocolType(ProtocolVersion protocol, out string errStr)
		{
			errStr = "不支持的指令";
			return false;
		}
		/// <summary>
		/// The protocol is reported as Unknown rather than DRP.
		/// </summary>
		public ProtocolVersion GetProtocolType(out string errStr)
		{
			errStr = "不支持的指令";
			return ProtocolVersion.Unknown;
		}
	}
}
