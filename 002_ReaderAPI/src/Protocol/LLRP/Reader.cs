/*
 * Reader driver for the LLRP protocol behind the IReader interface. ReaderInit sends a fixed
 * series of messages: delete ROSpec, delete access spec, a custom message, an add-ROSpec built
 * from the antenna mask, per-antenna power, session and target, then a reader config. TagInventory
 * starts reading by sending MsgEnableROSpec and Stop ends it with MsgDisableROSpec. Tag reports
 * that come back are turned into RxdTagData and raised through OnTagDataReceived. SetPowerList and
 * SetInventoryMode change local state and then run ReaderInit again. Many other IReader members
 * only return fixed values.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.LLRP
{
    internal class Reader : BaseReader, IReader
    {
        SingleTagInventoryInfo stInventory;
        object lockStInventory = new object();

        public event TagDataReceivedHandle OnTagDataReceived;
        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;
        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;
        public event RxdRFSignalTestHandle OnRFSignalAdjust;

        #region IReader 成员

        IPort IReader.CommPort
        {
            get
            {
                return this.CommPort;
            }
            set
            {
                this.CommPort = value;
            }
        }

        bool IReader.IsConnected
        {
            get { return this.IsConnected; }
        }

        ProtocolVersion IReader.ProtocolVer
        {
            get
            {
                return this.ProtocolVer;
            }
            set
            {
                this.ProtocolVer = value;
            }
        }

        string IReader.ReaderName
        {
            get
            {
                return this.ReaderName;
            }
            set
            {
               this.ReaderName = value;
            }
        }

        /// <summary>
        /// Session and target used by ReaderInit; SetInventoryMode writes them and GetInventoryMode
        /// reads them back.
        /// </summary>
        InventoryParam inventoryparam = new InventoryParam();
        public InventoryParam inventoryParam
        {
            get
            {
                return inventoryparam;
            }
            set
            {
                inventoryparam = value;
            }
        }

        /// <summary>
        /// Antenna bit mask read by ReaderInit: bit 0 is antenna 1 up to bit 3 for antenna 4; the
        /// default 1 enables only antenna 1.
        /// </summary>
        public uint antenna = 1;
        /// <summary>
        /// Power for antennas 1 to 4, indexed by antenna number minus one; ReaderInit turns each
        /// into a byte of the per-antenna block.
        /// </summary>
        byte[] powerList = new byte[] { 30,30,30,30 };
        public void ReaderInit()
        {
            // Existing specs are deleted before the new ROSpec is added, so re-running this after
            // a settings change replaces the old setup.
            MsgDeleteROSpec msg1 = new MsgDeleteROSpec();
            this.Send(msg1);

            MsgDeleteAccessSpec msg2 = new MsgDeleteAccessSpec();
            this.Send(msg2);

            byte[] body = { 0X00, 0X00, 0X65, 0X1A, 0X15, 0X00, 0X00, 0X00, 0X00 };
            MsgCustomMessage msg3 = new MsgCustomMessage( body );
            this.Send(msg3);

            // number counts the enabled antennas and AntennaArray keeps their numbers packed from
            // index 0, e.g. mask 0b0101 gives number 2 and {1, 3}.
            byte number = 0;//天线数
            byte[] AntennaArray = new byte[4];//天线数组
            byte sessionMode = 0x40;//session
            byte SName = 0x01;//target
            byte M = 0X1A;
            byte DIV = 0x01;
            // Only the low four bits of the mask are read; higher bits are ignored.
            for (int i = 0; i < 4; i++)
            {
                if(( antenna & (0x01 << i) ) > 0)
                {
                    AntennaArray[number++] = (byte)(i + 1);
                }
            }
            // Values that match no case keep the defaults set above: 0x40 for session and 0x01 for
            // target.
            switch (inventoryparam.sessionMode)
            {
                case SessionMode.S0:sessionMode = 0x00;break;
                case SessionMode.S1:sessionMode = 0x40;break;
                case SessionMode.S2:sessionMode = 0x80;break;
                default:break;
            }
            switch (inventoryparam.targetSide)
            {
                case TargetSide.A:SName = 0x01;break;
                case TargetSide.B:SName = 0x02;break;
                case TargetSide.AB: SName = 0x00; break;
                default:break;
            }

            int ptr = 0;
            // Size of the whole body: 30 header bytes, 4 bytes set just after, 2 per antenna in
            // the antenna list, 11 bytes of AISpec, 5 more, 96 per antenna block and 13 report
            // bytes, which adds up to 63 + 98 per antenna; with 2 antennas that is 259.
            int length = 63 + 98 * number;
            body = new byte[length];
            //ROSpec
            byte[] cRoSpec = new byte[] {(byte)0X00, (byte)0XB1, (byte)(length>>8), (byte)(length), 
                (byte)0X00, (byte)0X00, (byte)0X04, (byte)0XD2, (byte)0X00, (byte)0X00, (byte)0X00, 
            (byte)0XB2, (byte)0X00, (byte)0X12, (byte)0X00, (byte)0XB3, (byte)0X00, (byte)0X05, (byte)0X01, (byte)0X00, 
            (byte)0XB6, (byte)0X00, (byte)0X09, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X00,  (byte)0XB7 };
            // The length bytes are written again here, repeating the values used in the array
            // literal.
            cRoSpec[2] = (byte)(length >> 8);
            cRoSpec[3] = (byte)(length);
            Array.Copy(cRoSpec, 0, body, ptr, cRoSpec.Length);
            
            
            // Bytes 30 to 33 follow the 30-byte header: a big-endian value of length minus 41 (218
            // for 259), then the antenna count.
            body[30] =(byte)((length-41)>> 8);
            body[31] = (byte)((length - 41) );
            body[32] = (byte)0X00;
            body[33] = (byte)number;
            ptr = 34;
            // Each enabled antenna takes two bytes, a zero then its number, so the AISpec bytes
            // start at 34 plus twice the count.
            for (int i = 0; i < number; i++)
            {
                body[ptr++] = (byte)0X00;
                body[ptr++] = (byte)AntennaArray[i];
            }
            //AISpec
            byte[] CAISpec = new byte[] { (byte)0X00, (byte)0XB8, (byte)0X00, (byte)0X09, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0XBA };
            Array.Copy(CAISpec, 0, body, ptr, CAISpec.Length);
            ptr += 11;
            // Big-endian value of length minus 41, minus 15, minus twice the antenna count; with 2
            // antennas and length 259 this gives 199.
            body[ptr++] = (byte)((length - 41 - 15 - 2 * number) >> 8);
            body[ptr++] = (byte)(length - 41 - 15 - 2 * number);
            body[ptr++] = (byte)(0X04);
            body[ptr++] = (byte)(0XD2);
            body[ptr++] = (byte)(0X01);
            for (int i = 0; i < number; i++)
            {
                // A 96-byte block for each antenna, holding the antenna number, power, session and
                // target bytes.
                byte[] C = new byte[] { (byte)0X00, (byte)0XDE, (byte)0X00, (byte)0X60, (byte)0X00, (byte)AntennaArray[i],
                (byte)0X00, (byte)0XDF, (byte)0X00, (byte)0X06,(byte)0X00, (byte)0X01, 
                (byte)0X00, (byte)0XE0, (byte)0X00, (byte)0X0A, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X01,  (byte)0X00,
                (byte)(0X01+4*(this.powerList[AntennaArray[i]-1]-10)),
                (byte)0X01, (byte)0X4A, (byte)0X00, (byte)0X4A, (byte)0X00, (byte)0X01, (byte)0X4F, (byte)0X00, (byte)0X08, (byte)0X03,
                (byte)0XE8, (byte)0x00, (byte)0x00, (byte)0X01, (byte)0X50, (byte)0X00, (byte)0X0B, sessionMode, (byte)0X00, (byte)0X20, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X00,
            (byte)0X03, (byte)0XFF, (byte)0X00, (byte)0X0E, (byte)0X00, (byte)0X00, (byte)0X65, (byte)0X1A, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X17,  (byte)0X00, SName,
                (byte)0X03, (byte)0XFF, (byte)0X00, (byte)0X12, (byte)0X00, (byte)0X00, (byte)0X65, (byte)0X1A, (byte)0X00, (byte)0X00, (byte)0X00, (byte)M, (byte)0X00, (byte)DIV, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X00, 
                (byte)0X03, (byte)0XFF, (byte)0X00, (byte)0X12, (byte)0X00, (byte)0X00, (byte)0X65, (byte)0X1A, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X1C, (byte)0X00, 
                (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X00, (byte)0X00
            };
                Array.Copy(C, 0, body, ptr, C.Length);
                // The fixed advance equals the 96 bytes of the block copied just above.
                ptr += 96;
            }
            byte[] CROReport = new byte[] { (byte)0X00, (byte)0XED, (byte)0X00, (byte)0X0D, (byte)0X02, (byte)0X00, (byte)0X01, (byte)0X00, (byte)0XEE, (byte)0X00, (byte)0X06, (byte)0X16, (byte)0X40 };
            // The 13 closing bytes fill the body to its last byte, so ptr ends equal to length.
            Array.Copy(CROReport, 0, body, ptr, CROReport.Length);
            ptr += 13;

            MsgAddROSpec msg4 = new MsgAddROSpec(body);
            this.Send(msg4);

            // Sent after the ROSpec is added, as the last step of the setup.
            body = new byte[] { 0X00, 0X00, 0XDB, 0X00, 0X07, 0X00, 0X01, 0X80, 0X00, 0XDB, 0X00, 0X07, 0X00, 0X02,
            0X00, 0X00, 0XDB, 0X00, 0X07, 0X00, 0X03, 0X80, 0X00, 0XDB, 0X00, 0X07, 0X00, 0X04, 0X00 };
            MsgSetReaderConfig msg5 = new MsgSetReaderConfig(body);
            this.Send(msg5);
        }

        public bool Connect(out string errStr)
        {
            errStr = "";
            try
            {
                // Errors from the base connect are caught and returned as errStr; the result is
                // whatever IsConnected reads afterwards, not whether an exception happened.
                Connect();
            }
            catch (Exception ex)
            {
                errStr = ex.Message;
            }
            return ((IReader)this).IsConnected;
        }

        public void Disconnect(out string errStr)
        {
            errStr = "";
            try
            {
                Disconnect();
            }
            catch (Exception ex)
            {
                // A failed disconnect is only reported through errStr; nothing is thrown to the
                // caller.
                errStr = ex.Message;
            }
        }

        #endregion

        public override bool Send(IMessage msg)
        {
            // A null message is rejected here before reaching the base send.
            if (msg == null) return false;
            return base.Send(msg);
        }

        public byte Group
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }      

        public Reader()
        {
        }

        public Reader(string readerName, IPort commPort)
            : base(readerName, commPort)
        {
            // Both named constructors attach the notification handler; the parameterless one does
            // not, so that instance never handles tag reports.
            this.OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        public Reader(string readerName) : base(readerName) {
            this.OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived); 
        }

        void Reader_OnMessageNotificationReceived(BaseReader reader, IMessageNotification msg)
        {
            

            // An access report becomes an RxdTagData with antenna, EPC and RSSI taken from the
            // parsed message.
            if (msg is MsgROAccessReport)
            {
                RxdTagData rxdTagdata = new RxdTagData();
                
                MsgROAccessReport tempMsg = (MsgROAccessReport)msg;
                rxdTagdata.Antenna = tempMsg.ReceivedMessage.Antenna;
                rxdTagdata.EPC = tempMsg.ReceivedMessage.EPC;
                rxdTagdata.RSSI = tempMsg.ReceivedMessage.RSSI;
                // When a single-tag wait is registered, the tag is handed to it through its event
                // and OnTagDataReceived is not raised; if that wait has no event, the tag is
                // dropped.
                if( stInventory != null)
                {
                    if (stInventory.ev != null)
                    {
                        stInventory.TagData = rxdTagdata;
                        stInventory.ev.Set();
                    }
                }
                else
                {
                    if (this.OnTagDataReceived != null)
                    {
                        this.OnTagDataReceived(reader.ReaderName, rxdTagdata);
                    }
                }
            }
             else if (msg is MsgReaderEventNotification)
            {
                    // Every reader event notification is answered with a config message holding
                    // the single byte 0x80.
                    byte[] recv = { 0X80 };
                    MsgSetReaderConfig msg1 = new MsgSetReaderConfig(recv);
                    this.Send(msg1);
            }
        }

        /// <summary>
        /// Holds a tag result for a caller waiting on the event, which is set once the tag has been
        /// stored.
        /// </summary>
        public class SingleTagInventoryInfo
        {
            public AutoResetEvent ev;
            public RxdTagData TagData;
        }
        public ReaderInfo ReaderInfoQuery(out string errStr)
        {
            ReaderInfo ret = new ReaderInfo();
            MsgGetReaderCapability msg = new MsgGetReaderCapability();
            errStr = "";
            // errStr is filled from the message only when the send fails; the ReaderInfo returned
            // stays empty either way.
            if (!Send(msg))
            {
                errStr = msg.ErrInfo;
            }
            return ret;
        }

        public BaudRate GetComParameter(out string errStr)
        {
            errStr = "";
            // Always reports 115200 and queries nothing from the reader.
            return BaudRate.R115200;
        }

        public Dictionary<byte, byte> GetPowerList(out string errStr)
        {
            errStr = "";
            Dictionary<byte, byte> RetValue = new Dictionary<byte, byte>();

            // Builds the result from the local table with keys 1 to 4; nothing is read from the
            // reader.
            for (int i = 0; i < this.powerList.Length; i++)
            {
                RetValue.Add((byte)( i+1), this.powerList[i]);
            }
            return RetValue;
        }

        public bool SetPowerList(Dictionary<byte, byte> powerList, out string errStr)
        {
            bool ret = true;
            errStr = "";
            foreach (var value in powerList.Keys)
	        {
                // Keys above 4 are skipped, and antennas not in the dictionary keep their old
                // power.
                if (value <= 4)
		        {
                    this.powerList[value - 1] = powerList[value];
		        }
	        }

            // Runs the whole setup again so the reader gets the new power values inside a rebuilt
            // ROSpec.
            this.ReaderInit();
            return ret;
        }

        public bool KillTag(KillTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";

            KillTagParameter tempPara = new KillTagParameter();
            tempPara.Antenna = (byte)param.Antenna;
            tempPara.KillPassword = param.KillPassword;
            tempPara.SelectTagParameter =  param.SelectTagParameter;
            return ret;
        }

        public bool LockTag(LockTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";

            LockTagParameter tempPara = new LockTagParameter();
            tempPara.Antenna = (byte)param.Antenna;
            tempPara.LockMemory = param.LockMemory;
            tempPara.LockType = param.LockType;
            tempPara.SelectTagParameter = param.SelectTagParameter;
            tempPara.AccessPassword = param.AccessPassword;
            return ret;
        }

        public bool ScanEPC(uint antenna, bool isLoop, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }
        public bool ScanTID(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public bool ScanUserData(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetComParameter(BaudRate baudRate, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public bool SetEpcBasebandParameter(Dictionary<EpcBasebandParam, byte> paramList, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public bool SetIpParameter(IpParameter ipParam, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public bool Stop(out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgDisableROSpec msg = new MsgDisableROSpec();
            // The result is always true, whatever the send returns.
            this.Send(msg);
            return ret;
        }

        public bool TagInventory(ScanTagParameter param, out string errStr)
        {
            int ret = 1;
            errStr = "";
            if (ret != 0)
            {
                ScanTagParameter tempPara = new ScanTagParameter();
                tempPara.Antenna = param.Antenna;
                tempPara.IsLoop = param.IsLoop;
                tempPara.TidParameter = param.TidParameter;
                tempPara.UserDataParameter = param.UserDataParameter;
                tempPara.SelectTagParameter = param.SelectTagParameter;

                // Sends only the enable message; the ROSpec it starts is the one built by the last
                // ReaderInit.
                MsgEnableROSpec msg = new MsgEnableROSpec();
                this.Send(msg);
            }
            return ret != 0;
        }

        public bool Inventory6BTag(ScanTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public bool EpcMatch(byte[] epc, out string errStr)
        {
            errStr = "";
            return true;
        }

        public bool WriteTag(WriteTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public Dictionary<EpcBasebandParam, byte> GetEpcBasebandParameter(out string errStr)
        {
            errStr = "";
            Dictionary<EpcBasebandParam, byte> ret = new Dictionary<EpcBasebandParam, byte>();
            return ret;
        }

        public IpParameter GetIpParameter(out string errStr)
        {
            errStr = "";
            IpParameter ret = new IpParameter();
            return ret;
        }

        public RfidCapabilityQueryResponse GetRfidCapability(out string errStr)
        {
            errStr = "";
            RfidCapabilityQueryResponse ret = new RfidCapabilityQueryResponse();
            // The capability is a fixed count of 4, matching the four slots of the antenna mask
            // and power table.
            ret.AntennaCount = 4;
            return ret;
        }

        public bool KeepAlive(int msgSerialNumber, out string errStr)
        {
            errStr = "";
            int status = 0;
            // No message is sent; the call succeeds only when the serial number is 0.
            return msgSerialNumber == status;
        }

        public bool ResetReader(out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public bool SetReaderAddress(byte address, out string errStr)
        {
            // Always fails with a fixed message that the command is not supported.
            errStr = "不支持的指令";
            return false;
        }

        public Dictionary<byte, byte> GetGpiLevel(out string errStr)
        {
            errStr = "";
            return new Dictionary<byte, byte>();
        }

        public bool SetGpoLevel(Dictionary<byte, byte> gpoLevel, out string errStr)
        {
            bool ret = false;
            errStr = "";
            return ret;
        }

        public RxdTagData ReadTag(ReadTagParameter param, out string errStr)
        {
            errStr = "";
            return null;
        }

        public FrequencyParameter GetFrequency(out string errStr)
        {
            errStr = "";
            return null;
        }

        public bool SetFrequencyBand(FrequencyParameter freqParam, out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetFrequency(FrequencyParameter freqParam, out string errStr)
        {
            bool ret = false;
            errStr = "";
            return ret;
        }

        public bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public bool BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public RS485Parameter GetRS485Parameter(out string errStr)
        {
            errStr = "";
            return null;
        }

        public bool SetRS485Parameter(RS485Parameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public bool SetWGParameter(Gate_WGParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public Gate_WGParameter GetWGParameter(out string errStr)
        {
            errStr = "";
            return new Gate_WGParameter();
        }

        public bool SetTagReportParamter(ushort repeatTime, byte rssi, out string errStr)
        {
            bool ret = true;
            errStr = "";
            return ret;
        }

        public TagReportParameter GetTagReportParamter(out string errStr)
        {
            TagReportParameter ret = new TagReportParameter();
            errStr = "";
            return ret;
        }

        public bool SwitchModuleGroup(byte group, out string errStr)
        {
            throw new NotImplementedException();
        }

        public int GetModuleGroup(out string errStr)
        {
            throw new NotImplementedException();
        }

        public ReaderInfo FirmwareVersionQuery(out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetInventoryMode(GateInventoryModeParameter param, out string errStr)
        {
            errStr = "";
            // The byte values are cast straight to the enums, so they must match the SessionMode
            // and TargetSide numbering that ReaderInit switches on.
            this.inventoryparam.sessionMode = (SessionMode)param.Session;
            this.inventoryparam.targetSide = (TargetSide)param.Target;
            // The new session and target reach the reader only through the rebuilt ROSpec.
            this.ReaderInit();
             return true;
        }

        public GateInventoryModeParameter GetInventoryMode(out string errStr)
        {
            errStr = "";
            return new GateInventoryModeParameter()
            {
                Session = (byte)((int)this.inventoryParam.sessionMode),
                Target = (byte)(int)(this.inventoryParam.targetSide)
            };
        }

        public bool SetRFCarrier(uint ant, byte freq, out string errStr)
        {
            errStr = "";
            return false;
        }

        public SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr)
        {
            SWRParameter ret = new SWRParameter();
            errStr = "";
            return ret;
        }

        public bool GpiTriggerConfig(Gate_GpiTriggerParameter param, out string errStr)
        {
            errStr = "";
            return false;
        }

        public Gate_GpiTriggerParameter GpiTriggerQuery(byte port, out string errStr)
        {
            errStr = "";
            return null;
        }

        public bool SetReaderPortNum(byte portnum, out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool Gate_SetTriggerFrame(Gate_TriggerFrameParameter param, out string errStr)
        {
            errStr = "";
            return true;
        }

        public Gate_TriggerFrameParameter Gate_GetTriggerFrame(byte protocol, out string errStr)
        {
            throw new NotImplementedException();
        }


        public bool SetRotateParam(byte speed, int angle, out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetPowerAjustParam(byte subfreq, byte power, byte offset, byte state, out string errStr)
        {
            throw new NotImplementedException();
        }

        public byte GetPowerAjustParam(byte subfreq, byte power, out string errStr)
        {
            throw new NotImplementedException();
        }

        public RFSignalTest RFSignalTest(uint ant, byte freq, out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetRSSIAjustParam(ushort rssi, out string errStr)
        {
            throw new NotImplementedException();
        }

        public ushort GetRSSIAjustParam(out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool RFSignalAutoTest(uint ant, ushort startfreq, ushort endfreq, bool loop, out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetIdelModeParam(IdelModeParam param, out string errStr)
        {
            bool ret = false;
            errStr = "";
            return ret;
        }

        public IdelModeParam GetIdelModeParam(out string errStr)
        {
            errStr = "";
            return null;
        }

        public bool SetKeepTimeParam(KeepTimeParam param, out string errStr)
        {
            throw new NotImplementedException();
        }

        public KeepTimeParam GetKeepTimeParam(out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetDeviceCode(string devicecode, out string errStr)
        {
            throw new NotImplementedException();
        }

        public string GetDeviceCode(out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetBuzzerMode(byte mode, out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetProtocolType(ProtocolVersion protocol, out string errStr)
        {
            throw new NotImplementedException();
        }

        public ProtocolVersion GetProtocolType(out string errStr)
        {
            throw new NotImplementedException();
        }


        public bool SetBuzzer(byte state, byte mode, out string errStr)
        {
            throw new NotImplementedException();
        }

        #region IReader 成员


        event Core.BrokenConnetHandle IReader.OnBrokenConnect
        {
            // The interface event is forwarded to the base class's OnBrokenConnectReceived, so
            // handlers are kept in one list.
            add { OnBrokenConnectReceived += value; }
            remove { OnBrokenConnectReceived -= value; }
        }
        #endregion

        ~Reader()
        {
            // Detaches the notification handler added by the named constructors.
            this.OnMessageNotificationReceived -= new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }
    }
}
