/*
 * Adapts a reader to IReader on top of BaseReader. Each command is a message object passed through
 * Send, and the caller then reads StatusCode, ErrInfo or the parsed reply. Scan and inventory
 * commands are sent with IsReturn false and return once sent. Frames the reader pushes arrive
 * through OnMessageNotificationReceived, where GeneralRead frames become OnTagDataReceived events
 * after an RS-485 address check. RSSIDictionary is a static byte-to-int table filled once.
 */
using System.Runtime.CompilerServices;
using ReaderAPI;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using System;
using System.Collections.Generic;
using System.Threading;

namespace ReaderAPI.Protocol.VALLEZO
{
    class Reader : BaseReader, IReader
    {
        public event TagDataReceivedHandle OnTagDataReceived;
        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;
        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;
        public event RxdRFSignalTestHandle OnRFSignalAdjust;

        #region contructor

        /// <summary>
        /// This constructor does not attach the notification handler, so readers built with it
        /// never reach Reader_OnMessageNotificationReceived and raise no tag events from it.
        /// </summary>
        public Reader()
            : base()
        {

        }

        public Reader(string readerName)
            : base(readerName)
        {
            // Routes pushed frames to the tag handler. The finalizer removes this same
            // subscription.
            this.OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        public Reader(string connStr, IPort commPort)
            : base(connStr, commPort)
        {
            this.OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        #endregion contructor

        #region Base Function

        /// <summary>
        /// 连接设备
        /// </summary>
        public bool Connect(out string errStr)
        {
            // The result comes from IsConnected, not from whether Connect threw. A thrown
            // exception only has its message copied to errStr.
            errStr = "";
            try
            {
                Connect();
            }
            catch (Exception ex)
            {
                errStr = ex.Message;
            }

            return IsConnected;
        }

        void Reader_OnApiException(string senderName, ErrInfo e)
        {
            if (e.ErrCode == "FFF22")
            {

            }
        }


        /// <summary>
        /// 释放连接
        /// </summary>
        public void Disconnect(out string errStr)
        {
            // Exceptions from the base disconnect are caught and returned as text instead of
            // propagating.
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

        #endregion Base Function

        #region Message Handle
        private void Reader_OnMessageNotificationReceived(BaseReader reader, IMessageNotification msg)
        {
            // On an RS-485 bus frames carrying another reader's address (frame byte 3, the
            // address field) are dropped here before any tag is raised.
            if (reader.CommPort is Rs485Port && msg is MessageFrame)
            {
                // The type test above guarantees this cast. Notifications that are not a
                // MessageFrame skip the address check entirely.
                byte address = ((Rs485Port)reader.CommPort).Address;
                if (msg.ReceivedData[3] != address)
                    return;
            }
            // Only GeneralRead notifications produce tag events; every other type is ignored here.
            if (msg is GeneralRead)
            {
                RxdTagData tag = new RxdTagData();
                GeneralRead res = msg as GeneralRead;
                // The event's antenna number is one above the value in the reply, so 0 in the
                // reply is reported as 1.
                tag.Antenna = (byte)(res.ReceivedMessage.Antenna + 1);
                tag.EPC = res.ReceivedMessage.EPC;
                tag.TID = res.ReceivedMessage.TID;
                tag.UserData = res.ReceivedMessage.USER;
                // Checking for subscribers first avoids invoking a null delegate. The sender name
                // passed on is the reader's name, not the message.
                if (this.OnTagDataReceived != null)
                    this.OnTagDataReceived(reader.ReaderName, tag);
            }
        }
        #endregion
        #region Message sender
        public override bool Send(IMessage msg)
        {
            // A null message is refused without reaching the base sender.
            if (msg == null)
                return false;

            return base.Send(msg);
        }
        #endregion


        public class messageInfo
        {
            public AutoResetEvent ev;
            public int tagCount;
            public volatile int readCount;
        }

        ~Reader()
        {
            // A new delegate over the same target and method compares equal, so this removes the
            // subscription added in the constructor.
            this.OnMessageNotificationReceived -= new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);

        }


        /// <summary>
        /// These explicit IReader members forward to the BaseReader members of the same name.
        /// </summary>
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
            get
            {
                return this.IsConnected;
            }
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

        private InventoryParam inventoryparam = new InventoryParam();
        /// <summary>
        /// This starts as a fresh InventoryParam. The setter stores whatever it is given, null
        /// included.
        /// </summary>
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
        /// Handlers added through IReader go straight onto OnBrokenConnectReceived.
        /// </summary>
        event BrokenConnetHandle IReader.OnBrokenConnect
        {
            add { OnBrokenConnectReceived += value; }
            remove { OnBrokenConnectReceived -= value; }
        }

        #region IReader 成员




        public ReaderInfo ReaderInfoQuery(out string errStr)
        {
            // Reports the query as unsupported and returns null without sending anything.
            errStr = "不支持！";
            return null;
        }

        public BaudRate GetComParameter(out string errStr)
        {
            errStr = "";
            // R115200 is returned for every port type other than RS232, without asking the device.
            BaudRate baudRate = BaudRate.R115200;
            if (CommPort.Port == PortType.RS232)
            {
                // The field after the first comma of the connection string names the rate, so
                // "COM3,9600" becomes "R9600" and parses to BaudRate.R9600. A string with no comma
                // throws IndexOutOfRangeException, and an unknown rate throws from Enum.Parse.
                string[] strs = (CommPort.ConnStr.Split(','));
                baudRate = (BaudRate)Enum.Parse(typeof(BaudRate), "R" + strs[1]);
            }

            return baudRate;

        }

        public Dictionary<byte, byte> GetPowerList(out string errStr)
        {
            errStr = "";
            Dictionary<byte, byte> powerList = new Dictionary<byte, byte>();
            // The reply's Powers array is keyed from 1, so Powers {20, 25} becomes {1: 20, 2: 25}.
            // A failed send or a non-success status leaves the dictionary empty and errStr blank.
            GetPowerInfo getPower = new GetPowerInfo(0xFF);
            if (this.Send(getPower))
            {
                if (getPower.StatusCode == MsgStatusCode.Success)
                {
                    for (int i = 0; i < getPower.ReceivedMessage.Powers.Length; i++)
                        powerList.Add((byte)(i + 1), getPower.ReceivedMessage.Powers[i]);
                }
            }
            return powerList;
        }

        public bool KillTag(KillTagParameter param, out string errStr)
        {
            bool bRet = true;
            errStr = "";

            KillTag killtag = new KillTag(param);
            // Success depends only on what Send returns; the reply status is not checked. On
            // failure, ErrInfo supplies the text.
            if (!Send(killtag))
            {
                errStr = killtag.ErrInfo;
                bRet = false;
            }

            return bRet;
        }

        public bool LockTag(LockTagParameter param, out string errStr)
        {
            bool bRet = true;
            errStr = "";

            LockTag locktag = new LockTag(param);
            // Same pattern as KillTag: Send's result decides, and ErrInfo explains a failure.
            if (!Send(locktag))
            {
                errStr = locktag.ErrInfo;
                bRet = false;
            }

            return bRet;
        }


        private messageInfo info;
        private bool isLrp8;
        private volatile bool isStop = false;
        private object lockEvent = new object();
        private object lockinfo = new object();

        /// <summary>
        /// 扫描天线端口上识别出的EPC 号。调用此方法前, 应先设定要扫描的天线口上的EPC 基带速率。
        /// </summary>
        /// <param name="antenna">要扫描的目标天线, 高 16 位为 0x0000 表示设置选定的一根天线; 高 16 为 0xFFFF 表示设置要扫描所有天线。</param>
        /// <param name="isLoop">是否循环</param>
        /// <returns>成功返回true,失败返回false。</returns>
        public bool ScanEPC(uint antenna, bool isLoop,out string errStr)
        {
            bool bRet = false;
            errStr = "";
            // A non-looping scan sets isStop. ScanEPC returns true once the request goes out
            // without an exception, whether or not Send reported success.
            this.isStop = !isLoop;
            try
            {
                scanEpc(antenna);
                bRet = true;
            }
            catch (Exception ex)
            {
                Log.Error("ScanEPC" + ex.Message);
                errStr = ex.Message;
                bRet = false;
            }

            return bRet;
        }

        private void scanEpc(object obj)
        {
            ReadEPC readEpc = new ReadEPC();
            // With IsReturn false, no reply frame is expected for this request, and Send's result
            // is discarded.
            readEpc.IsReturn = false;
            Send(readEpc);
        }

        /// <summary>
        /// 扫描天线端口上识别出的TID 编号。调用此方法前, 应先设定要扫描的天线口上的EPC 基带速率和 TID 读取类型(TID 的真实地址)。
        /// </summary>
        /// <param name="antenna">要扫描的目标天线, 高 16 位为 0x0000 表示设置选定的一根天线; 高 16 为 0xFFFF 表示设置要扫描所有天线。</param>
        /// <param name="isLoop">是否循环</param>
        /// <param name="maxLenght"> 每个天线口上可识别出的最大 TID 数量, 取值范围为 0x00~0xFF。</param>
        /// <returns>成功返回true,失败返回false。</returns>
        public bool ScanTID(uint antenna, bool isLoop, byte maxLenght,out string errStr)
        {
            bool bRet = false;

            errStr = "";
            // Same flow as ScanEPC but with a ReadTID request; true only means that sending did
            // not throw.
            this.isStop = !isLoop;
            try
            {
                scanTid(antenna);
                bRet = true;
            }
            catch (Exception ex)
            {
                Log.Error("ScanTID" + ex.Message);
                errStr = ex.Message;
                bRet = false;
            }
            return bRet;
        }

        private void scanTid(object obj)
        {
            ReadTID readTid = new ReadTID();
            readTid.IsReturn = false;
            Send(readTid);
        }

        /// <summary>
        /// 扫描天线端口上识别出的UserData 编号。调用此方法前, 应先设定要扫描的天线口上的EPC 基带速率和 UserData的地址。
        /// </summary>
        /// <param name="antenna">要扫描的目标天线, 高 16 位为 0x0000 表示设置选定的一根天线; 高 16 为 0xFFFF 表示设置要扫描所有天线。</param>
        public bool ScanUserData(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 设置读写器的串口通讯波特率
        /// </summary>
        /// <param name="baudRate">串口波特率</param>
        /// <returns>成功返回true,失败返回false。</returns>
        public bool SetComParameter(BaudRate baudRate, out string errStr)
        {
            bool bRet = false;
            errStr = "";

            return bRet;
        }

        /// <summary>
        /// 设置E P C 的基带参数
        /// </summary>
        /// <param name="paramList">参数的键值对</param>
        public bool SetEpcBasebandParameter(Dictionary<EpcBasebandParam, byte> paramList,out string errStr)
        {
            // Reports baseband settings as unsupported and returns false without sending anything.
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// 设置读写器的IP地址，端口，网关，掩码等参数
        /// </summary>
        /// <param name="ipParam">IP参数对象</param>
        public bool SetIpParameter(IpParameter ipParam, out string errStr)
        {
            bool bRet = false;
            errStr = "";

            return bRet;
        }

        /// <summary>
        /// 设置读写器的天线功率
        /// </summary>
        /// <param name="powerList">天线号与射频输出功率的键值对</param>
        /// <returns>成功返回true,失败返回false。</returns>
        public bool SetPowerList(Dictionary<byte, byte> powerList, out string errStr)
        {
            bool bRet = false;
            errStr = "";
            // Sends one SetPowerInfo per entry and returns true if any entry succeeded. A reply
            // with a non-success status stops the loop with its ConfigResult in hex. A failed send
            // records ErrInfo and moves on, so {1: 20, 2: 30} with a failed first send and a
            // successful second returns true with the first error still in errStr. An empty
            // dictionary returns false with errStr blank.
            foreach (byte key in powerList.Keys)
            {
                SetPowerInfo setPower = new SetPowerInfo(key, powerList[key]);
                if (Send(setPower))
                {
                    if (setPower.StatusCode == MsgStatusCode.Success)
                        bRet = true;
                    else
                    {
                        errStr = setPower.ReceivedMessage.ConfigResult.ToString("X2");
                        break;
                    }
                }
                else
                    errStr = setPower.ErrInfo;
            }

            return bRet;
        }

        /// <summary>
        /// 停止扫描
        /// </summary>
        public bool Stop(out string errStr)
        {
            // isStop is set before StopRead is sent, and the method reports true whatever Send
            // returns.
            this.isStop = true;
            StopRead stopRead = new StopRead();
            Send(stopRead);

            errStr = "";

            return true;

        }

        /// <summary>
        /// 通用型标签识别，高级接口
        /// </summary>
        /// <param name="param">识别参数</param>
        /// <param name="errStr">错误信息</param>
        public bool TagInventory(ScanTagParameter param, out string errStr)
        {
            bool bRet = false;
            errStr = "";

            // param is read outside the try, so a null param throws to the caller instead of being
            // returned in errStr.
            this.isStop = !param.IsLoop;

            try
            {
                tagInventory(param);
                bRet = true;
            }
            catch (Exception ex)
            {
                Log.Error("TagInventory" + ex.Message);
                errStr = ex.Message;
                bRet = false;
            }

            return bRet;
        }

        private void tagInventory(object obj)
        {
            byte tidAddress = 0;
            byte[] userdataAdd = new byte[2];
            byte userdataLength = 0;
            ScanTagParameter para = (ScanTagParameter)obj;
            if (para.TidParameter != null)
                tidAddress = para.TidParameter[1];

            if (para.UserDataParameter != null)
            {
                // UserDataParameter holds two address bytes and then a length, so {0x00, 0x04,
                // 0x08} gives address {0x00, 0x04} and length 8. When either parameter is absent,
                // its values stay zero.
                userdataAdd[0] = para.UserDataParameter[0];
                userdataAdd[1] = para.UserDataParameter[1];
                userdataLength = para.UserDataParameter[2];
            }


            GeneralRead readUii = new GeneralRead(tidAddress,
                                                  userdataAdd,
                                                  userdataLength);
            // Sent with no reply expected. GeneralRead frames the reader pushes afterwards become
            // tag events in Reader_OnMessageNotificationReceived.
            readUii.IsReturn = false;
            Send(readUii);
        }
        /// <summary>
        /// 6B tag扫描接口
        /// </summary>
        public bool Inventory6BTag(ScanTagParameter param, out string errStr)
        {
            errStr = "";
            return true;
        }



        /// <summary>
        /// 设定EPC过滤
        /// </summary>
        public bool EpcMatch(byte[] epc, out string errStr)
        {
            errStr = "";
            return false;
        }

        /// <summary>
        /// 通用型标签写入，高级接口
        /// </summary>
        /// <param name="param">写入参数</param>
        /// <param name="errStr">错误信息</param>
        public bool WriteTag(WriteTagParameter param, out string errStr)
        {
            bool bRet = true;
            errStr = "";

            return bRet;
        }

        #endregion
        #region IReader 成员

        Dictionary<EpcBasebandParam, byte> IReader.GetEpcBasebandParameter(out string errStr)
        {
            // Reports baseband settings as unsupported and returns null in place of a parameter
            // set.
            errStr = "不支持的指令";
            return null;
        }

        IpParameter IReader.GetIpParameter(out string errStr)
        {
            errStr = "";
            return null;
        }

        RfidCapabilityQueryResponse IReader.GetRfidCapability(out string errStr)
        {
            errStr = "";
            return null;
        }


        bool IReader.KeepAlive(int msgSerialNumber, out string errStr)
        {
            errStr = "不支持的指令";
            return true;
        }

        #endregion







        #region IReader 成员
        /// <summary>
        /// 复位读写器
        /// </summary>
        /// <returns>成功返回true,失败返回false。</returns>
        public bool ResetReader(out string errStr)
        {
            bool bRet = false;
            ReStart restart = new ReStart();
            errStr = "";

            // Success needs both a completed send and a Success status. A reply with any other
            // status gives its ConfigResult in hex, and a failed send gives ErrInfo.
            if (this.Send(restart))
            {
                if (restart.StatusCode == MsgStatusCode.Success)
                {
                    bRet = true;
                }
                else
                {
                    errStr = restart.ReceivedMessage.ConfigResult.ToString("X2");
                }
            }
            else
            {
                errStr = restart.ErrInfo;
            }
            return bRet;
        }
        /// <summary>
        /// 设置读写器的地址
        /// </summary>
        /// <param name="address">读写器的地址</param>
        public bool SetReaderAddress(byte address, out string errStr)
        {
            bool bRet = false;
            errStr = "";
            return bRet;
        }

        public Dictionary<byte, byte> GetGpiLevel(out string errStr)
        {
            errStr = "";
            return null;
        }

        public bool SetGpoLevel(Dictionary<byte, byte> gpoLevel, out string errStr)
        {
            bool bRet = true;
            errStr = "";

            foreach (byte port in gpoLevel.Keys)
            {

            }

            return bRet;
        }

        public RxdTagData ReadTag(ReadTagParameter param, out string errStr)
        {
            errStr = "";

            return null;
        }

        public FrequencyParameter GetFrequency(out string errStr)
        {
            errStr = "";
            FrequencyParameter freqParam = new FrequencyParameter();

            return freqParam;
        }


        public bool SetFrequencyBand(FrequencyParameter freqParam, out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetFrequency(FrequencyParameter freqParam, out string errStr)
        {
            bool bRet = true;
            errStr = "";

            // The seeds mean any list value replaces them: start begins at the highest byte and
            // end at the lowest. An empty list leaves start at 0xFF and end at 0.
            byte startFrequency = 0xFF, endFrequency = 0;
            for (int i = 0; i < freqParam.FrequencyList.Length; i++)
            {
                if (freqParam.FrequencyList[i] < startFrequency)
                    startFrequency = freqParam.FrequencyList[i];
                if (freqParam.FrequencyList[i] > endFrequency)
                    endFrequency = freqParam.FrequencyList[i];
            }



            // FCC adds 7 and CN1 adds 43 to both bounds, while ETSI and other bands keep them, so
            // {3, 10} under FCC gives 10 and 17. The byte addition wraps silently past 255.
            switch (freqParam.FrequencyBand)
            {
                case FrequencyArea.FCC:
                    startFrequency += 7;
                    endFrequency += 7;
                    break;
                case FrequencyArea.ETSI:
                    break;
                case FrequencyArea.CN1:
                    startFrequency += 43;
                    endFrequency += 43;
                    break;
            }

            return bRet;
        }

        public bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            // Reports firmware upgrades as unsupported and returns false with no message sent.
            errStr = "不支持的指令";
            return false;
        }

        public bool BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }
        #endregion

        #region IReader 成员

        public RS485Parameter GetRS485Parameter(out string errStr)
        {
            // Reports RS-485 settings as unsupported and returns null.
            errStr = "不支持的指令";
            return null;
        }

        public bool SetRS485Parameter(RS485Parameter param, out string errStr)
        {
            bool bRet = true;
            errStr = "";
            return bRet;
        }

        #endregion

        #region IReader 成员


        public bool SetWGParameter(Gate_WGParameter param, out string errStr)
        {
            throw new NotImplementedException();
        }

        public Gate_WGParameter GetWGParameter(out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetTagReportParamter(ushort repeatTime, byte rssi, out string errStr)
        {
            throw new NotImplementedException();
        }

        public TagReportParameter GetTagReportParamter(out string errStr)
        {
            throw new NotImplementedException();
        }

        #endregion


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

        private byte group = 0;
        /// <summary>
        /// Group always reads 0: the setter discards its value and nothing in this class assigns
        /// group.
        /// </summary>
        public byte Group { get => group; set { } }

        public bool SetInventoryMode(GateInventoryModeParameter param, out string errStr)
        {
            errStr = "";

            return false;
        }

        public GateInventoryModeParameter GetInventoryMode(out string errStr)
        {
            errStr = "";

            return null;
        }

        public bool SetRFCarrier(uint ant, byte freq, out string errStr)
        {
            throw new NotImplementedException();
        }

        public SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr)
        {
            throw new NotImplementedException();
        }

        #region Gpi触发接口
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
        #endregion

        public bool SetReaderPortNum(byte portnum, out string errStr)
        {
            throw new NotImplementedException();
        }

        #region IReader 成员


        public bool Gate_SetTriggerFrame(Gate_TriggerFrameParameter param, out string errStr)
        {
            throw new NotImplementedException();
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

        #endregion

        #region IReader 成员


        public bool SetRSSIAjustParam(ushort rssi, out string errStr)
        {
            throw new NotImplementedException();
        }

        public ushort GetRSSIAjustParam(out string errStr)
        {
            throw new NotImplementedException();
        }



        #endregion

        #region IReader 成员

        public bool RFSignalAutoTest(uint ant, ushort startfreq, ushort endfreq, bool loop, out string errStr)
        {
            throw new NotImplementedException();
        }

        public bool SetIdelModeParam(IdelModeParam param, out string errStr)
        {
            throw new NotImplementedException();
        }

        public IdelModeParam GetIdelModeParam(out string errStr)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IReader 成员


        public bool SetKeepTimeParam(KeepTimeParam param, out string errStr)
        {
            throw new NotImplementedException();
        }

        public KeepTimeParam GetKeepTimeParam(out string errStr)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IReader 成员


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

        #endregion
    }


    class RSSIDictionary
    {
        /// <summary>
        /// This public, mutable table is filled once by the static constructor before first use.
        /// Reading a missing key through the indexer throws KeyNotFoundException; TryGetValue
        /// avoids that for bytes outside the table.
        /// </summary>
        public static Dictionary<byte, int> List = new Dictionary<byte, int>();
        static RSSIDictionary()
        {
            // Dictionary.Add throws on a repeated key, which would fail type initialisation, so
            // each byte key may appear only once.
            List.Add(0x62, -31);
            List.Add(0x40, -66);

            List.Add(0x61, -32);
            List.Add(0x3F, -67);
            List.Add(0x60, -33);
            List.Add(0x3E, -68);
            List.Add(0x5F, -34);
            List.Add(0x3D, -69);
            List.Add(0x5E, -35);
            List.Add(0x3C, -70);
            List.Add(0x5D, -36);
            List.Add(0x3B, -71);
            List.Add(0x5C, -37);
            List.Add(0x3A, -72);
            List.Add(0x5B, -38);
            List.Add(0x39, -73);
            List.Add(0x5A, -39);
            List.Add(0x38, -74);
            List.Add(0x59, -41);
            List.Add(0x37, -75);
            List.Add(0x58, -42);
            List.Add(0x36, -76);
            List.Add(0x57, -43);
            List.Add(0x35, -77);
            List.Add(0x56, -44);
            List.Add(0x34, -78);
            List.Add(0x55, -45);
            List.Add(0x33, -79);
            List.Add(0x54, -46);
            List.Add(0x32, -80);
            List.Add(0x53, -47);
            List.Add(0x31, -81);
            List.Add(0x52, -48);
            List.Add(0x30, -82);
            List.Add(0x51, -49);
            List.Add(0x2F, -83);
            List.Add(0x50, -50);
            List.Add(0x2E, -84);
            List.Add(0x4F, -51);
            List.Add(0x2D, -85);
            List.Add(0x4E, -52);
            List.Add(0x2C, -86);
            List.Add(0x4D, -53);
            List.Add(0x2B, -87);
            List.Add(0x4C, -54);
            List.Add(0x2A, -88);
            List.Add(0x4B, -55);
            List.Add(0x29, -89);
            List.Add(0x4A, -56);
            List.Add(0x28, -90);
            List.Add(0x49, -57);
            List.Add(0x27, -91);
            List.Add(0x48, -58);
            List.Add(0x26, -92);
            List.Add(0x47, -59);
            List.Add(0x25, -93);
            List.Add(0x46, -60);
            List.Add(0x24, -94);
            List.Add(0x45, -61);
            List.Add(0x23, -95);
            List.Add(0x44, -62);
            List.Add(0x22, -96);
            List.Add(0x43, -63);
            List.Add(0x21, -97);
            List.Add(0x42, -64);
            List.Add(0x20, -98);
            List.Add(0x41, -65);
            List.Add(0x1F, -99);
        }
    }
}
