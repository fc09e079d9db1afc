/*
 * Wraps one protocol-specific IReader behind a single facade and picks the protocol at connect
 * time. Connection settings come either from the XML reader configuration, looked up by name, or
 * from an explicit connection string used by ConnectAsServer. Connect creates the inner reader
 * through ReaderFactory. It uses the configured protocol, or, when that protocol is NULL, tries
 * each protocol in turn until one answers, then subscribes to the inner reader's events and
 * re-raises them through its own. Nearly every other public method forwards straight to the inner
 * reader, so those calls need a successful Connect or ConnectAsServer first. Gate_SetTriggerFrame
 * and Gate_GetTriggerFrame convert between the public TriggerFrameParameter and the gate's raw
 * frame bytes.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI.Protocol.GRP;
using ReaderAPI.Protocol.LLRP;
using ReaderAPI.Core;
using ReaderAPI;
using ReaderAPI.Protocol.GXP;

namespace ReaderAPI
{
    /// <summary>
    /// 通用的读写器类（内部协议无法判断时）
    /// </summary>
    public class CommonReader
    {
        /// <summary>
        /// Tag data is re-raised with this wrapper's readerName, not the name the inner reader
        /// reports.
        /// </summary>
        public delegate void TagDataReceivedHandle(string readerName, RxdTagData tagData);
        /// <summary>
        /// Raised from Reader_OnMsgTagDataReceived while an inner reader created by Connect or
        /// ConnectAsServer is subscribed.
        /// </summary>
        public event TagDataReceivedHandle OnTagDataReceived;//收到标签数据
        /// <summary>
        /// Re-raised with the name the inner reader passes, unlike tag data.
        /// </summary>
        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;//收到红外状态
        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;//收到触发接收数据状态
        /// <summary>
        /// Raised after the inner reader reports a lost connection; errInfo is the fixed text
        /// supplied by Reader_OnBrokenConnect.
        /// </summary>
        public delegate void BrokenNetworkHandle(string readerName, string errInfo);
        public event BrokenNetworkHandle OnBrokenNetwork;//断网
        /// <summary>
        /// Forwards the inner reader's RF signal test results unchanged, including the gate name it
        /// reports.
        /// </summary>
        public event RxdRFSignalTestHandle OnRFSignalAdjust;

        /// <summary>
        /// Sub-protocol handed to a GRP reader on connect; for any other protocol the name-based
        /// constructor makes it equal to protocol.
        /// </summary>
        ProtocolVersion subprotocol = ProtocolVersion.LRP;
        /// <summary>
        /// Defaults to 4 and is replaced by the configured PortNum in the name-based constructor;
        /// in this class it is read and written only through PortNum.
        /// </summary>
        int portnum = 4;
        /// <summary>
        /// Inner protocol reader. It is null before a connect, after Disconnect and after every
        /// failed probe, so the forwarding methods throw NullReferenceException unless a connect
        /// has succeeded.
        /// </summary>
        private IReader reader;
        private string readerName;
        /// <summary>
        /// Set only by the explicit constructor and consumed only by ConnectAsServer.
        /// </summary>
        private string connStr;
        private string modelNumber;
        /// <summary>
        /// Set true by a successful connect and cleared by Disconnect.
        /// </summary>
        private bool isConnected;
        /// <summary>
        /// NULL makes Connect probe the protocols and then overwrite this field with the one that
        /// answered.
        /// </summary>
        private ProtocolVersion protocol;
        /// <summary>
        /// Antenna number handed to an LLRP reader before ReaderInit. It only takes effect there if
        /// it is set before Connect.
        /// </summary>
        public uint antenna = 1;
        private IPort commPort;
        /// <summary>
        /// Loaded from the configuration in the name-based constructor and forced to false by the
        /// explicit one.
        /// </summary>
        private bool isRs485;
        private byte rs485Address;

        #region 构造函数

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="readerName">读写器名称(从配置文件中查找连接参数)</param>
        public CommonReader(string readerName)
        {
            // Looks the name up in the XML configuration. An unknown name leaves item null, so the
            // next line throws. Enum.Parse throws on Protocol or SubProtocol text that is not a
            // ProtocolVersion name.
            this.readerName = readerName;
            ConfigFile at = new ConfigFile();
            ConfigFileItem item = at.FindReaderItem(readerName);
            protocol = (ProtocolVersion)Enum.Parse(typeof(ProtocolVersion), item.Protocol);
            subprotocol = (ProtocolVersion)Enum.Parse(typeof(ProtocolVersion), item.SubProtocol);
            // Only GRP keeps a separate sub-protocol. For example, a config of Protocol=LLRP and
            // SubProtocol=LRP leaves both fields LLRP.
            if (protocol != ProtocolVersion.GRP)
                subprotocol = protocol;
            portnum = item.PortNum;
            // The configured connection string is not read here; Connect passes only readerName to
            // the factory.
            isRs485 = item.IsRs485;
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Builds a wrapper for ConnectAsServer. connStr is kept for the factory overload that
        /// takes it, RS485 is turned off, and protocol keeps its field default, so it has to be
        /// assigned through Protocol first.
        /// </summary>
        public CommonReader(string readerName, string connectType, string conStr)
        {
            this.readerName = readerName;
            this.connStr = conStr;
            isRs485 = false;
        }
        #endregion

        #region 属性访问
        /// <summary>
        /// 获取读写器名称
        /// </summary>
        public string ReaderName
        {
            get { return readerName; }
            set { readerName = value; }
        }

        /// <summary>
        /// 获取读写器型号
        /// </summary>
        public string ModelNumber
        {
            get { return modelNumber; }
            set { modelNumber = value; }
        }

        /// <summary>
        /// 获取读写器连接状态
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set { isConnected = value; }
        }

        /// <summary>
        /// 创建读写器实例通过协议名称获得实例
        /// </summary>
        public ProtocolVersion Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        public ProtocolVersion SubProtocol
        {
            get { return subprotocol; }
            set { subprotocol = value; }
        }

        public int PortNum
        {
            get { return portnum; }
            set { portnum = value; }
        }

        /// <summary>
        /// Forwards to the inner reader, so both get and set throw before a connect.
        /// </summary>
        public ReaderAPI.EntityClass.InventoryParam inventoryParam
        {
            get { return reader.inventoryParam; }
            set { reader.inventoryParam = value; }
        }

        /// <summary>
        /// Read from the inner reader and only valid while connected.
        /// </summary>
        public byte Group
        {
            get { return reader.Group; }
        }

        public bool IsRs485
        {
            get { return isRs485; }
            set { isRs485 = value; }
        }

        public byte Rs485Address
        {
            get { return rs485Address; }
            set { rs485Address = value; }
        }
        #endregion

        #region 连接命令集
        /// <summary>
        /// 连接读写器
        /// </summary>
        /// <param name="errStr">连接失败后储存错误信息</param>
        /// <returns></returns>
        public bool Connect(out string errStr)
        {
            errStr = "";
            // An existing connection is closed first, which resets isConnected to false, so any
            // failed attempt below returns false.
            if (IsConnected) Disconnect(out errStr); //断开之前的连接

            if (protocol != ProtocolVersion.NULL)
            {
                // The reader class is chosen by protocol name through reflection. An unknown name
                // throws from the factory instead of returning false.
                reader = ReaderFactory.CreateReader(protocol.ToString(), readerName);
                reader.ProtocolVer = protocol;
                // Handlers are attached only after the inner connect succeeds, so a failed attempt
                // leaves no subscriptions behind.
                if (reader.Connect(out errStr))
                {
                    isConnected = true;
                    reader.OnTagDataReceived += new ReaderAPI.TagDataReceivedHandle(Reader_OnMsgTagDataReceived);
                    reader.OnRxdIrTriggerState += new RxdIrTriggerStateHandle(Reader_OnRxdIrTriggerState);
                    reader.OnTriggerRxdDataState += new TriggerRxdDataStateHandle(Reader_OnTriggerRxdDataState);
                    reader.OnRFSignalAdjust += new RxdRFSignalTestHandle(Reader_OnRFSignalAdjust);
                    reader.OnBrokenConnect += new ReaderAPI.Core.BrokenConnetHandle(Reader_OnBrokenConnect);

                    #region LLRP读写器配置加载
                    // LLRP needs the antenna value before ReaderInit runs, which fixes the order
                    // of these two calls.
                    if (this.Protocol == ProtocolVersion.LLRP)
                    {
                        (reader as ReaderAPI.Protocol.LLRP.Reader).antenna = antenna;
                        (reader as ReaderAPI.Protocol.LLRP.Reader).ReaderInit();
                    }
                    #endregion

                    #region GRP读写器配置加载
                    // The GRP reader receives the sub-protocol only after connecting.
                    if (this.Protocol == ProtocolVersion.GRP)
                    {
                        (reader as ReaderAPI.Protocol.GRP.Reader).SubProtocolVer = this.SubProtocol;
                    }
                    #endregion
                }
            }
            else
            {
                // Enum.GetValues returns values in ascending order of their underlying numbers, so
                // when two protocols could both answer, the lower-valued one wins and is stored in
                // protocol.
                foreach (ProtocolVersion pv in Enum.GetValues(typeof(ProtocolVersion)))
                {
                    // Names without a Reader class (Unknown, YRP, End, …) are skipped.
                    if (pv != ProtocolVersion.NULL && Type.GetType("ReaderAPI.Protocol." + pv + ".Reader") != null)
                    {
                        // Each candidate gets a fresh reader created by name, just as in the
                        // configured path.
                        reader = ReaderFactory.CreateReader(pv.ToString(), readerName);
                        reader.ProtocolVer = pv;
                        // Connecting only opens the port, so a protocol counts as found once the
                        // reader answers that protocol's connect message.
                        if (reader.Connect(out errStr) && ((BaseReader)reader).Send(((IProcess)Activator.CreateInstance(Type.GetType("ReaderAPI.Protocol." + pv + ".Decode"))).ConnectMessage))
                        {
                            isConnected = true;
                            // Stores the detected protocol so that Protocol and later connects use
                            // it without probing again.
                            protocol = pv;
                            reader.OnTagDataReceived += new ReaderAPI.TagDataReceivedHandle(Reader_OnMsgTagDataReceived);
                            reader.OnRxdIrTriggerState += new RxdIrTriggerStateHandle(Reader_OnRxdIrTriggerState);
                            reader.OnTriggerRxdDataState += new TriggerRxdDataStateHandle(Reader_OnTriggerRxdDataState);
                            reader.OnRFSignalAdjust += new RxdRFSignalTestHandle(Reader_OnRFSignalAdjust);
                            reader.OnBrokenConnect += new ReaderAPI.Core.BrokenConnetHandle(Reader_OnBrokenConnect);
                            // The same GRP and LLRP setup as the configured path, applied to the
                            // detected protocol.
                            if (protocol == ProtocolVersion.GRP)
                            {
                                (reader as ReaderAPI.Protocol.GRP.Reader).SubProtocolVer = this.subprotocol;
                            }
                            if (protocol == ProtocolVersion.LLRP)
                            {
                                (reader as ReaderAPI.Protocol.LLRP.Reader).antenna = antenna;
                                (reader as ReaderAPI.Protocol.LLRP.Reader).ReaderInit();
                            }
                            // Stops probing at the first protocol that answers.
                            break;
                        }
                        else
                        {
                            // A protocol that failed to answer is closed and dropped before the
                            // next candidate is tried. If none answers, reader stays null and the
                            // method returns false.
                            reader.Disconnect(out errStr);
                            reader = null;
                        }
                    }
                }
            }
            return isConnected;
        }

        /// <summary>
        /// Closes the inner reader and raises OnBrokenNetwork with a fixed message. The reader
        /// reference and isConnected are left as they are, so a later Connect first goes through
        /// Disconnect.
        /// </summary>
        void Reader_OnBrokenConnect(ReaderAPI.Core.IMessageNotification e)
        {
            string errInfo = "";
            // The null check covers an event arriving after Disconnect has already cleared reader.
            if (reader != null)
            {
                reader.Disconnect(out errInfo);
                Reader_OnBrokenNetwork(this.readerName, "Connection lost");
            }
        }

        /// <summary>
        /// Relays RF test data only when a client has subscribed.
        /// </summary>
        void Reader_OnRFSignalAdjust(string gateName, RxdRFSignalTest rfAjustData)
        {
            if (OnRFSignalAdjust != null)
            {
                OnRFSignalAdjust(gateName, rfAjustData);
            }
        }

        private void Reader_OnBrokenNetwork(string readerName, string errInfo)
        {
            if (OnBrokenNetwork != null)
                OnBrokenNetwork(readerName, errInfo);
        }

        /// <summary>
        /// Replaces the inner reader's name with this wrapper's readerName, which can differ once
        /// ReaderName has been reassigned.
        /// </summary>
        private void Reader_OnMsgTagDataReceived(string readerName, RxdTagData tagData)
        {
            if (OnTagDataReceived != null)
                OnTagDataReceived(this.readerName, tagData);
        }

        /// <summary>
        /// Unlike the tag-data handler, this passes the inner reader's own name through.
        /// </summary>
        private void Reader_OnRxdIrTriggerState(string readerName, Dictionary<byte, bool> irState)
        {
            if (OnRxdIrTriggerState != null)
                OnRxdIrTriggerState(readerName, irState);
        }

        /// <summary>
        /// Uses this wrapper's name, like the tag-data handler.
        /// </summary>
        private void Reader_OnTriggerRxdDataState(string readerName, Gate_TriggerRxdDataStateParameter state)
        {
            if (OnTriggerRxdDataState != null)
                OnTriggerRxdDataState(this.readerName, state);
        }

        /// <summary>
        /// 关闭读写器的连接
        /// </summary>
        /// <param name="errStr">关闭失败后储存错误信息</param>
        public void Disconnect(out string errStr)
        {
            // When not connected, or with no inner reader, nothing happens and errStr stays empty.
            errStr = "";
            if (reader != null && IsConnected)
            {
                // The flag is cleared before the inner disconnect, so IsConnected reads false even
                // if reader.Disconnect reports an error in errStr.
                IsConnected = false;
                // Removal works because delegates built from the same instance method and target
                // compare equal; the tag-data and broken-connection handlers are detached here.
                reader.OnTagDataReceived -= new ReaderAPI.TagDataReceivedHandle(Reader_OnMsgTagDataReceived);
                reader.OnBrokenConnect -= new ReaderAPI.Core.BrokenConnetHandle(Reader_OnBrokenConnect);
                reader.Disconnect(out errStr);
                // Dropping the reference makes Stop return false and the other forwarding calls
                // throw until the next connect.
                reader = null;
            }
        }
        #endregion

        #region 读写器基本信息设置
        /// <summary>
        /// 读取读写器信息
        /// </summary>
        /// <param name="errStr">执行失败后储存错误信息</param>
        /// <returns>读取失败时返回NULL</returns>
        public ReaderInfo ReaderInfoQuery(out string errStr)
        {
            // Like the pass-through methods that follow, this needs an inner reader from a
            // successful connect; the result and errStr come straight from it.
            return reader.ReaderInfoQuery(out errStr);
        }
        public ReaderInfo FirmwareVersionQuery(out string errStr)
        {
            return reader.FirmwareVersionQuery(out errStr);
        }
        /// <summary>
        /// 读取读写器的IP配置参数
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public IpParameter GetIpParameter(out string errStr)
        {
            return reader.GetIpParameter(out errStr);
        }

        /// <summary>
        /// 设置读写器IP参数
        /// </summary>
        /// <param name="ipParam"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetIpParameter(IpParameter ipParam, out string errStr)
        {
            return reader.SetIpParameter(ipParam, out errStr);
        }

        /// <summary>
        /// 读取读写器的串口波特率
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public BaudRate GetComParameter(out string errStr)
        {
            return reader.GetComParameter(out errStr);
        }

        /// <summary>
        /// 设置读写器串口通讯参数
        /// </summary>
        /// <param name="baudRate"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetComParameter(BaudRate baudRate, out string errStr)
        {
            return reader.SetComParameter(baudRate, out errStr);
        }

        /// <summary>
        /// 查询rs485参数
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public ReaderAPI.EntityClass.RS485Parameter GetRS485Parameter(out string errStr)
        {
            return reader.GetRS485Parameter(out errStr);
        }

        /// <summary>
        /// 设置rs485参数
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetRS485Parameter(ReaderAPI.EntityClass.RS485Parameter param, out string errStr)
        {
            return reader.SetRS485Parameter(param, out errStr);
        }

        /// <summary>
        /// Passes the address to the inner reader only; the Rs485Address property of this wrapper
        /// is not changed.
        /// </summary>
        public bool SetReaderAddress(byte address, out string errStr)
        {
            return reader.SetReaderAddress(address, out errStr);
        }
        /// <summary>
        /// 获取读写器天线射频功率
        /// </summary>
        /// <param name="errStr">获取失败后储存错误信息</param>
        /// <returns></returns>
        public Dictionary<byte, byte> GetPowerList(out string errStr)
        {
            return reader.GetPowerList(out errStr);
        }

        /// <summary>
        /// 设置读写器射频功率
        /// </summary>
        /// <param name="powerList"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetPowerList(Dictionary<byte, byte> powerList, out string errStr)
        {
            return reader.SetPowerList(powerList, out errStr);
        }
        #endregion

        #region 读写器心跳命令
        /// <summary>
        /// 发送心跳数据
        /// </summary>
        /// <param name="errStr">获取失败后储存错误信息</param>
        /// <returns></returns>
        public bool KeepAlive(int msgSerialNumber, out string errStr)
        {
            return reader.KeepAlive(msgSerialNumber, out errStr);
        }
        #endregion

        #region 标签操作
        /// <summary>
        /// 查询读写器标签操作能力
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns>读操作天线最大数量=SafeHigh  写操作天线最大数=SafeLow</returns>
        public RfidCapabilityQueryResponse GetRfidCapability(out string errStr)
        {
            return reader.GetRfidCapability(out errStr);
        }
        /// <summary>
        /// 扫描标签EPC
        /// </summary>
        /// <param name="antenna">天线号</param>
        /// <param name="errStr">获取失败后储存错误信息</param>
        /// <returns></returns>
        public bool ScanEPC(uint antenna, bool isLoop, out string errStr)
        {
            return reader.ScanEPC(antenna, isLoop, out errStr);
        }

        /// <summary>
        /// 扫描标签TID
        /// </summary>
        /// <param name="antenna">天线号</param>
        /// <param name="errStr">获取失败后储存错误信息</param>
        /// <returns></returns>
        public bool ScanTID(uint antenna, bool isLoop, byte maxLength, out string errStr)
        {
            return reader.ScanTID(antenna, isLoop, maxLength, out errStr);
        }

        /// <summary>
        /// 读取标签用户数据
        /// </summary>
        /// <param name="antenna">天线号</param>
        /// <param name="errStr">获取失败后储存错误信息</param>
        /// <returns></returns>
        public bool ScanUserData(uint antenna, bool isLoop, byte maxLength, out string errStr)
        {
            return reader.ScanUserData(antenna, isLoop, maxLength, out errStr);
        }

        /// <summary>
        /// Takes the full ScanTagParameter, whereas ScanEPC, ScanTID and ScanUserData pass
        /// individual arguments.
        /// </summary>
        public bool TagInventory(ScanTagParameter param, out string errStr)
        {
            return reader.TagInventory(param, out errStr);
        }
        /// <summary>
        /// 6B标签盘点
        /// </summary>
        /// <param name="param">盘点参数：天线 是否循环</param>
        /// <param name="errStr">错误</param>
        /// <returns>命令是否下发成功</returns>
        public bool Inventory6BTag(ScanTagParameter param, out string errStr)
        {
            return reader.Inventory6BTag(param, out errStr);
        }

        /// <summary>
        /// epc过滤匹配
        /// </summary>
        /// <param name="epc">匹配的epc号</param>
        /// <param name="errStr">失败时返回错误</param>
        /// <returns></returns>
        public bool EpcMatch(byte[] epc, out string errStr)
        {
            return reader.EpcMatch(epc, out errStr);
        }
        /// <summary>
        /// 读取标签
        /// </summary>
        /// <param name="param">读取标签参数</param>
        /// <param name="errStr">执行失败后储存错误信息</param>
        /// <returns></returns>
        public RxdTagData ReadTag(ReadTagParameter param, out string errStr)
        {
            return reader.ReadTag(param, out errStr);
        }

        /// <summary>
        /// 写标签
        /// </summary>
        /// <param name="param">标签写入参数</param>
        /// <param name="errStr">执行失败后储存错误信息</param>
        /// <returns></returns>
        public bool WriteTag(WriteTagParameter param, out string errStr)
        {
            return reader.WriteTag(param, out errStr);
        }

        /// <summary>
        /// 锁标签
        /// </summary>
        /// <param name="param">标签锁定参数</param>
        /// <param name="errStr">执行失败后储存错误信息</param>
        /// <returns></returns>
        public bool LockTag(LockTagParameter param, out string errStr)
        {
            return reader.LockTag(param, out errStr);
        }

        /// <summary>
        /// 杀死标签
        /// </summary>
        /// <param name="param">标签销毁参数</param>
        /// <param name="errStr">执行失败后储存错误信息</param>
        /// <returns></returns>
        public bool KillTag(KillTagParameter param, out string errStr)
        {
            return reader.KillTag(param, out errStr);
        }
        #endregion

        #region 读写器基带参数
        /// <summary>
        /// 设置射频基带参数
        /// </summary>
        /// <param name="paramList">参数列表</param>
        /// <param name="errStr">执行失败后储存错误信息</param>
        /// <returns></returns>
        public bool SetEpcBasebandParameter(Dictionary<EpcBasebandParam, byte> paramList, out string errStr)
        {
            return reader.SetEpcBasebandParameter(paramList, out errStr);
        }

        /// <summary>
        /// 读取射频基带参数
        /// </summary>
        /// <param name="errStr">执行失败后储存错误信息</param>
        /// <returns></returns>
        public Dictionary<EpcBasebandParam, byte> GetEpcBasebandParameter(out string errStr)
        {
            return reader.GetEpcBasebandParameter(out errStr);
        }

        #endregion

        #region 停止执行当前操作
        /// <summary>
        /// 停止当前操作
        /// </summary>
        /// <param name="errStr">获取失败后储存错误信息</param>
        /// <returns></returns>
        public bool Stop(out string errStr)
        {
            errStr = "";
            // The only forwarding method that tolerates a missing reader: it returns false with an
            // empty errStr instead of throwing.
            return (reader == null) ? false : reader.Stop(out errStr);
        }
        #endregion

        #region IO口读写
        /// <summary>
        /// 读取GPI状态
        /// </summary>
        /// <param name="errStr">获取失败后储存错误信息</param>
        /// <returns>返回各GPI口的电平</returns>
        public Dictionary<byte, byte> GetGpiLevel(out string errStr)
        {
            return reader.GetGpiLevel(out errStr);
        }

        /// <summary>
        /// 设置GPO状态
        /// </summary>
        /// <param name="gpoLevel">各GPO口的电平</param>
        /// <param name="errStr">设置失败后储存错误信息</param>
        /// <returns>是否成功</returns>
        public bool SetGpoLevel(Dictionary<byte, byte> gpoLevel, out string errStr)
        {
            return reader.SetGpoLevel(gpoLevel, out errStr);
        }

        /// <summary>
        /// 设置触发口信息
        /// </summary>
        /// <param name="param">触发口参数</param>
        /// <param name="errStr">失败错误信息</param>
        /// <returns>是否成功</returns>
        public bool GpiTriggerConfig(Gate_GpiTriggerParameter param, out string errStr)
        {
            return reader.GpiTriggerConfig(param, out errStr);
        }

        /// <summary>
        /// 获取指定端口触发器配置参数
        /// </summary>
        /// <param name="port">触发口端口号</param>
        /// <returns>返回触发器状态参数</returns>
        public Gate_GpiTriggerParameter GpiTriggerQuery(byte port, out string errStr)
        {
            return reader.GpiTriggerQuery(port, out errStr);
        }

        /// <summary>
        /// 设置触发帧参数
        /// </summary>
        /// <param name="param">需要设置的触发帧的参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>是否设置成功</returns>
        public bool Gate_SetTriggerFrame(TriggerFrameParameter param, out string errStr)
        {
            errStr = "";
            // Starts as false, so an LRP request returns false without contacting the reader.
            bool rt = false;

            // Left empty, with no protocol number and no config bytes, for every case except GRP.
            // It is still sent for LLRP and for any other non-LRP protocol.
            Gate_TriggerFrameParameter gateParam = new Gate_TriggerFrameParameter();

            switch (param.Protocol)
            {
                case ProtocolVersion.GRP:
                    // Address 2 selects frame protocol number 12, any other address 11.
                    byte grpNum = (byte)11;
                    if (param.Address == 2)
                    {
                        grpNum = (byte)12;
                    }
                    // Builds a GRP manual-inventory command from a copy of the scan parameters and
                    // keeps its encoded bytes as the frame configuration; Gate_GetTriggerFrame
                    // parses these bytes back.
                    ReaderAPI.Protocol.GRP.Gate_ManualInventory man = new ReaderAPI.Protocol.GRP.Gate_ManualInventory(true, new ScanTagParameter
                    {
                        Antenna = param.ScanParam.Antenna,
                        IsLoop = param.ScanParam.IsLoop,
                        TidParameter = param.ScanParam.TidParameter,
                        UserDataParameter = param.ScanParam.UserDataParameter,
                        SelectTagParameter = param.ScanParam.SelectTagParameter,
                        ReserveParameter = param.ScanParam.ReserveParameter
                    });

                    gateParam.Protocol = grpNum;
                    gateParam.ConfigData = man.TransmitterData;
                    break;
                // For LLRP only the antenna is stored on the LLRP reader, and Gate_GetTriggerFrame
                // later reads it back from there.
                case ProtocolVersion.LLRP:
                    (reader as ReaderAPI.Protocol.LLRP.Reader).antenna = param.ScanParam.Antenna;
                    break;
                default:
                    break;
            }

            // For example, a GRP request with Address 2 sends protocol 12 together with the
            // command bytes and returns the reader's result.
            if (param.Protocol != ProtocolVersion.LRP)
            {
                rt = reader.Gate_SetTriggerFrame(gateParam, out errStr);
            }

            return rt;
        }
       
        /// <summary>
        /// 获取指定协议号的触发参数
        /// </summary>
        /// <param name="protocolNum">协议号</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>返回触发帧参数</returns>
        public TriggerFrameParameter Gate_GetTriggerFrame(byte protocolNum, out string errStr)
        {
            // Returned as-is whenever the reply cannot be decoded.
            TriggerFrameParameter triggerParam = new TriggerFrameParameter();

            // LLRP answers from local state: protocolNum is ignored, and the antenna last stored
            // by Connect or Gate_SetTriggerFrame is returned.
            if (reader.ProtocolVer == ProtocolVersion.LLRP)
            {
                errStr = "";
                triggerParam.ScanParam = new ReaderAPI.EntityClass.ScanTagParameter();
                triggerParam.ScanParam.Antenna = (reader as ReaderAPI.Protocol.LLRP.Reader).antenna;
                return triggerParam;
            }

            // Throws if no reader is connected, since there is no null check on this path.
            Gate_TriggerFrameParameter gateParam = reader.Gate_GetTriggerFrame(protocolNum, out errStr);

            // Only frame protocols 11 and 12 (address 2) are decoded; any other result, or null,
            // returns a default TriggerFrameParameter.
            if (gateParam != null && (gateParam.Protocol == 11 || gateParam.Protocol == 12))
            {

                triggerParam.Protocol = ProtocolVersion.GRP;
                // Reverses the mapping in Gate_SetTriggerFrame: protocol 12 means address 2 and 11
                // means address 1.
                triggerParam.Address = (byte)(gateParam.Protocol == 12 ? 2 : 1);
                triggerParam.ScanParam = new ReaderAPI.EntityClass.ScanTagParameter();

                if (gateParam.ConfigData == null)
                {
                    // Logs the raw ConfigData size before parsing.
                    Log.Info("p.ConfigData=null");
                }
                else
                {
                    Log.Info("p.ConfigData.Length=" + gateParam.ConfigData.Length);
                }

                byte[] data = new byte[0];
                // Drops the first five bytes and the last byte of ConfigData. For a 20-byte
                // ConfigData, bytes 5 through 18 become data (14 bytes). With exactly 6 bytes,
                // data is empty and only Protocol and Address are filled.
                if (gateParam.ConfigData != null && gateParam.ConfigData.Length >= 6)
                {
                    data = new byte[gateParam.ConfigData.Length - 6];
                    Array.Copy(gateParam.ConfigData, 5, data, 0, data.Length);
                }

                // data[0] is not read. Bytes 1 to 4 hold the antenna big-endian and byte 5 the
                // loop flag, so at least six bytes are required.
                if (data.Length >= 6)
                {
                    // For example, data[1..4] = 00 00 01 02 gives 0x0102 = 258.
                    triggerParam.ScanParam.Antenna = (uint)(data[1] << 24) + (uint)(data[2] << 16) + (uint)(data[3] << 8) + data[4];
                    // Only the value 1 means looping; any other byte reads as false.
                    triggerParam.ScanParam.IsLoop = data[5] == 1 ? true : false;
                    // Bytes after index 5 form a sequence of typed fields, each starting with a
                    // type byte at pos.
                    if (data.Length != 6)
                    {
                        int pos = 6;
                        do
                        {
                            switch (data[pos])
                            {
                                // Type 1 carries a two-byte big-endian length and then that many
                                // bytes. For example, 01 00 04 followed by four bytes yields a
                                // 4-byte SelectTagParameter and advances pos by 7.
                                case 0x01: //标签过滤参数
                                    // A truncated header, or a declared length that runs past the
                                    // end, stops parsing by moving pos to the end; fields decoded
                                    // earlier are kept.
                                    if (pos + 3 > data.Length)
                                    {
                                        pos = data.Length;
                                        break;
                                    }
                                    int selectLength = (data[pos + 1] << 8) + data[pos + 2];
                                    if (pos + 3 + selectLength > data.Length)
                                    {
                                        pos = data.Length;
                                        break;
                                    }
                                    triggerParam.ScanParam.SelectTagParameter = new byte[selectLength];
                                    pos += 3;
                                    Array.Copy(data, pos, triggerParam.ScanParam.SelectTagParameter, 0, triggerParam.ScanParam.SelectTagParameter.Length);
                                    pos += triggerParam.ScanParam.SelectTagParameter.Length;
                                    break;
                                // Type 2 carries exactly two TID bytes after the type byte.
                                case 0x02:
                                    if (pos + 3 > data.Length)
                                    {
                                        pos = data.Length;
                                        break;
                                    }
                                    triggerParam.ScanParam.TidParameter = new byte[] { data[pos + 1], data[pos + 2] };        //TID
                                    pos += 3;
                                    break;
                                // Types 3 and 4 each carry three fixed bytes, for user data and
                                // for the reserved bank.
                                case 0x03:
                                    if (pos + 4 > data.Length)
                                    {
                                        pos = data.Length;
                                        break;
                                    }
                                    triggerParam.ScanParam.UserDataParameter = new byte[] { data[pos + 1], data[pos + 2], data[pos + 3] };   //UserData
                                    pos += 4;
                                    break;
                                case 0x04:
                                    if (pos + 4 > data.Length)
                                    {
                                        pos = data.Length;
                                        break;
                                    }
                                    triggerParam.ScanParam.ReserveParameter = new byte[] { data[pos + 1], data[pos + 2], data[pos + 3] };  //保留区
                                    pos += 4;
                                    break;
                                // An unknown type ends parsing, because adding data.Length always
                                // moves pos past the end.
                                default:
                                    pos += data.Length;//不识别的类型，直接退出
                                    break;
                            }
                        } while (pos < data.Length);
                    }
                }
            }

            // Fields missing from the frame keep the defaults of TriggerFrameParameter and
            // ScanTagParameter.
            return triggerParam;
        }
        #endregion

        #region 频率设置
        /// <summary>
        /// 获取读写器跳频表
        /// </summary>
        /// <param name="errStr">执行失败后储存错误信息</param>
        /// <returns>读取失败时返回NULL</returns>
        public FrequencyParameter GetFrequency(out string errStr)
        {
            return reader.GetFrequency(out errStr);
        }

        /// <summary>
        /// 设置读写器工作频段
        /// </summary>
        /// <param name="freqParam">频率参数</param>
        /// <param name="errStr">执行失败后储存错误信息</param>
        /// <returns></returns>
        public bool SetFrequencyBand(FrequencyParameter freqParam, out string errStr)
        {
            return reader.SetFrequencyBand(freqParam, out errStr);
        }

        /// <summary>
        /// 设置读写器跳频表
        /// </summary>
        /// <param name="freqParam">频率参数</param>
        /// <param name="errStr">执行失败后储存错误信息</param>
        /// <returns></returns>
        public bool SetFrequency(FrequencyParameter freqParam, out string errStr)
        {
            return reader.SetFrequency(freqParam, out errStr);
        }
        #endregion

        #region 盘存模式
        /// <summary>
        /// 设置盘存模式及阈值
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetInventoryMode(GateInventoryModeParameter param, out string errStr)
        {
            return reader.SetInventoryMode(param, out errStr);
        }

        /// <summary>
        /// 获取盘存模式及阈值
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public GateInventoryModeParameter GetInventoryMode(out string errStr)
        {
            return reader.GetInventoryMode(out errStr);
        }
        #endregion

        #region 软件升级命令
        /// <summary>
        /// 固件升级
        /// </summary>
        /// <param name="package">升级数据包</param>
        /// <param name="errStr">错误消息</param>
        /// <returns>升级是否成功</returns>
        public bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            return reader.FirmwareUpgrade(package, out errStr);
        }

        /// <summary>
        /// 基带升级
        /// </summary>
        /// <param name="package"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            return reader.BasebandUpgrade(package, out errStr);
        }
        #endregion

        #region 启动模式
        /// <summary>
        /// 复位读写器
        /// </summary>
        /// <param name="errStr">获取失败后储存错误信息</param>
        /// <returns></returns>
        public bool ReaderReset(out string errStr)
        {
            return reader.ResetReader(out errStr);
        }
        #endregion

        #region 读写器伪Wiegand配置
        /// <summary>
        /// 设置WG参数
        /// </summary>
        /// <param name="param">WG参数</param>
        /// <param name="errStr">错误消息</param>
        /// <returns>成功返回true</returns>
        public bool SetWGParameter(Gate_WGParameter param, out string errStr)
        {
            return reader.SetWGParameter(param, out errStr);
        }

        /// <summary>
        /// 获取WG参数
        /// </summary>
        /// <param name="errStr">错误消息</param>
        /// <returns>WG参数</returns>
        public Gate_WGParameter GetWGParameter(out string errStr)
        {
            return reader.GetWGParameter(out errStr);
        }
        #endregion

        #region 标签上报设置
        /// <summary>
        /// 设置上报参数
        /// </summary>
        /// <param name="repeatTime">相同标签间隔时间</param>
        /// <param name="rssi">标签上报RSSI下限</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功返回true</returns>
        public bool SetTagReportParamter(ushort repeatTime, byte rssi, out string errStr)
        {
            return reader.SetTagReportParamter(repeatTime, rssi, out errStr);
        }

        /// <summary>
        /// 获取上报参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>获取失败返回null</returns>
        public TagReportParameter GetTagReportParamter(out string errStr)
        {
            return reader.GetTagReportParamter(out errStr);
        }
        #endregion

        #region 双模功能函数
        /// <summary>
        /// 切换模块
        /// </summary>
        /// <param name="group">模块的组</param>
        /// <param name="errStr">失败原因</param>
        /// <returns>是否成功</returns>
        public bool SwitchModuleGroup(byte group, out string errStr)
        {
            return reader.SwitchModuleGroup(group, out errStr);
        }

        /// <summary>
        /// 设置射频载波
        /// </summary>
        /// <param name="ant">天线号</param>
        /// <param name="freq">频点号</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>是否成功</returns>
        public bool SetRFCarrier(uint ant, byte freq, out string errStr)
        {
            return reader.SetRFCarrier(ant, freq, out errStr);
        }

        /// <summary>
        /// 获取驻波比参数
        /// </summary>
        /// <param name="ant">天线号</param>
        /// <param name="freq">频点号</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>驻波比值</returns>
        public SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr)
        {
            return reader.GetSWRParameter(ant, freq, out errStr);
        }
        #endregion

        #region 加密模块功能函数
        /// <summary>
        /// 设置读写器套牌信息
        /// </summary>
        /// <param name="portnum"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetReaderPortNum(byte portnum, out string errStr)
        {
            // Sends the byte to the inner reader only; the PortNum property of this wrapper is
            // unaffected.
            return reader.SetReaderPortNum(portnum, out errStr);
        }

        /// <summary>
        /// 设置旋转参数
        /// </summary>
        /// <param name="speed">旋转速度</param>
        /// <param name="angle">旋转角度</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetRotateParam(byte speed, int angle, out string errStr)
        {
            return reader.SetRotateParam(speed, angle, out errStr);
        }
        #endregion

        #region 校准模块功能函数
        /// <summary>
        /// 设置发射功率校准参数：子频点、发射功率、偏差值、状态（开/关）
        /// </summary>
        /// <param name="subfreq">子频点</param>
        /// <param name="power">发射功率</param>
        /// <param name="offset">偏差值</param>
        /// <param name="state">状态</param>
        /// <param name="errStr">错误信息</param>
        /// <returns></returns>
        public bool SetPowerAjustParam(byte subfreq, byte power, byte offset, byte state, out string errStr)
        {
            return reader.SetPowerAjustParam(subfreq, power, offset, state, out errStr);
        }
        /// <summary>
        /// 获取发射功率校准参数：子频点、发射功率
        /// </summary>
        /// <param name="subfreq">子频点</param>
        /// <param name="power">发射功率</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public byte GetPowerAjustParam(byte subfreq, byte power, out string errStr)
        {
            return reader.GetPowerAjustParam(subfreq, power, out errStr);
        }

        /// <summary>
        /// 射频信号测试
        /// </summary>
        /// <param name="ant"></param>
        /// <param name="freq"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public RFSignalTest RFSignalTest(uint ant, byte freq, out string errStr)
        {
            return reader.RFSignalTest(ant, freq, out errStr);
        }

        /// <summary>
        /// 按频率步进扫描驻波
        /// </summary>
        /// <param name="ant"></param>
        /// <param name="startfreq"></param>
        /// <param name="endfreq"></param>
        /// <param name="loop"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool RFSignalAutoTest(uint ant, ushort startfreq, ushort endfreq, Boolean loop, out string errStr)
        {
            return reader.RFSignalAutoTest(ant, startfreq, endfreq, loop, out errStr);
        }
        /// <summary>
        /// 设置RSSI校准参数
        /// </summary>
        /// <param name="rssi"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetRSSIAjustParam(ushort rssi, out string errStr)
        {
            return reader.SetRSSIAjustParam(rssi, out errStr);
        }

        /// <summary>
        /// 获取RSSI校准参数
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public ushort GetRSSIAjustParam(out string errStr)
        {
            return reader.GetRSSIAjustParam(out errStr);
        }
        #endregion

        #region 设置空闲模式类型
        public bool SetIdelModeParam(IdelModeParam param, out string errStr)
        {
            return reader.SetIdelModeParam(param, out errStr);
        }

        public IdelModeParam GetIdelModeParam(out string errStr)
        {
            return reader.GetIdelModeParam(out errStr);
        }
        #endregion

        #region 设置通信保持时间
        public bool SetKeepTimeParam(KeepTimeParam param, out string errStr)
        {
            return reader.SetKeepTimeParam(param, out errStr);
        }

        public KeepTimeParam GetKeepTimeParam(out string errStr)
        {
            return reader.GetKeepTimeParam(out errStr);
        }
        #endregion

        #region 设置蜂鸣器开启关闭
        /// <summary>
        /// 设置蜂鸣器模式
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetBuzzerMode(byte mode, out string errStr)
        {
            return reader.SetBuzzerMode(mode, out errStr);
        }
        /// <summary>
        /// 设置开闭蜂鸣器:状态，方式
        /// </summary>
        public bool SetBuzzer(byte state,byte mode ,out string errStr)
        {
            return reader.SetBuzzer(state, mode, out errStr);
        }
        #endregion

        /// <summary>
        /// Creates the inner reader with the stored connStr, using the factory overload that
        /// recognises CRP, LRP, GRP, GXP and RRP, and on success attaches the same five handlers as
        /// Connect. Unlike Connect, it does not close an existing reader first and does no LLRP
        /// antenna or GRP sub-protocol setup. On failure isConnected is left unchanged.
        /// </summary>
        internal void ConnectAsServer()
        {
            reader = ReaderFactory.CreateReader(protocol.ToString(), readerName, connStr);
            reader.ProtocolVer = protocol;

            if (reader.ConnectAsServer())
            {              
                this.isConnected = true; 
                this.isConnected = true;
                reader.OnTagDataReceived += new ReaderAPI.TagDataReceivedHandle(Reader_OnMsgTagDataReceived);
                reader.OnRxdIrTriggerState += new RxdIrTriggerStateHandle(Reader_OnRxdIrTriggerState);
                reader.OnTriggerRxdDataState += new TriggerRxdDataStateHandle(Reader_OnTriggerRxdDataState);
                reader.OnRFSignalAdjust += new RxdRFSignalTestHandle(Reader_OnRFSignalAdjust);
                reader.OnBrokenConnect += new ReaderAPI.Core.BrokenConnetHandle(Reader_OnBrokenConnect);               
            }
        }

        #region 读写器标签
        public bool SetDeviceCode(string devicecode,out string errStr)
        {
            return reader.SetDeviceCode(devicecode,out errStr);
        }

        public string GetDeviceCode(out string errStr)
        {
            return reader.GetDeviceCode(out errStr);
        }
        #endregion
        #region 配置协议
        /// <summary>
        /// Forwards to the inner reader only. This wrapper's protocol field is not updated, so
        /// Protocol and a later Connect still use the earlier value.
        /// </summary>
        public bool SetProtocolType(ProtocolVersion protocol,out string errStr)
        {
            return reader.SetProtocolType(protocol,out errStr);
        }
        public ProtocolVersion GetProtocolType(out string errStr)
        {
            return reader.GetProtocolType(out errStr);
        }
        #endregion
    }
}
