/*
 * Reader for the PRP protocol, implementing IReader on top of BaseReader. Only a few operations
 * send anything. Connect sends RFControll(0x02); ReadTag reads TID through ReadUID and user memory
 * through ReadUserDatas; WriteTag writes user memory through WriteUserData and EAS through a
 * PassMessage around a raw command. TagInventory starts a 500 ms timer that keeps sending
 * MsgTagInventory until Stop. Inventory replies come back as notifications from the base class,
 * and each tag in them is raised through OnTagDataReceived. The remaining members return fixed
 * values or throw NotSupportedException without contacting the reader.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;
using ReaderAPI;
using System.Timers;

namespace ReaderAPI.Protocol.PRP
{
    /// <summary>
    /// Both constructors hook Reader_OnMessageNotificationReceived into the base class's
    /// notification event, so tag reports reach OnTagDataReceived whichever constructor is used.
    /// </summary>
    class Reader : BaseReader, IReader 
    {
        /// <summary>
        /// Polling timer created by TagInventory and cleared by Stop or by the next TagInventory;
        /// it is null while no inventory runs. As a System.Timers.Timer it raises Elapsed on a
        /// thread-pool thread, not on the caller's thread.
        /// </summary>
        private Timer callbackTimer;
        /// <summary>
        /// Parameters of the last TagInventory call. The timer handler builds a new MsgTagInventory
        /// from them on every tick and sends nothing while they are null. Stop does not clear them.
        /// </summary>
        private ScanTagParameter scanTagParameter;
        /// <summary>
        /// Stored and returned only through the explicit IReader.inventoryParam property.
        /// </summary>
        private InventoryParam inventoryParam = new InventoryParam();
        /// <summary>
        /// 初始化阅读器
        /// </summary>
        /// <param name="commPort">通讯端口</param>
        internal Reader(string connStr, IPort commPort)
            : base(connStr, commPort)
        {
            // Subscribing here routes every notification the base class raises through
            // Reader_OnMessageNotificationReceived.
            this.OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }
        /// <summary>
        /// 阅读器名称
        /// </summary>
        /// <param name="readerName"></param>
        public Reader(string readerName)
            : base(readerName)
        {
            // Same subscription as the port-based constructor; without it, inventory replies would
            // not turn into OnTagDataReceived events.
            this.OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        void Reader_OnMessageNotificationReceived(ReaderAPI.Core.BaseReader reader, IMessageNotification msg)
        {

            // Only MsgTagInventory notifications are handled here. Each parsed tag raises
            // OnTagDataReceived once with the reader's name, so a reply holding three tags fires
            // three events. A short or malformed reply gives an empty list and no event.
            if (msg is MsgTagInventory)
            {
                List<RxdTagData> ls = ((MsgTagInventory)msg).GetRxdTagDatas();
                for (int i = 0; i < ls.Count; i++)
                {
                    // The handler check is repeated for each tag, so a subscriber removed during
                    // the loop misses the remaining tags.
                    if (OnTagDataReceived != null)
                    {
                        OnTagDataReceived(reader.ReaderName, ls[i]);
                    }
                }
            }
        }
        /// <summary>
        /// 连接阅读器
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>连接是否成功</returns>
        public bool Connect(out string errStr)
        {
            // errStr is always empty on return; success or failure shows only through the returned
            // value.
            errStr = "";
            try
            {
                // Exceptions from opening the connection are swallowed. The RF command is then
                // sent regardless.
                this.Connect();
            }
            catch (Exception)
            {
            }
            // The body becomes 0x02 0x00. IsReturn marks the message as expecting a reply, whose
            // byte 10 ConfigResult inspects.
            RFControll controll = new RFControll(0x02);
            controll.IsReturn = true;
            if (Send(controll))
            {
                bool isOk = controll.ConfigResult;
            }
            // The result depends only on IsConnected, not on whether the RF command was answered
            // or accepted.
            return IsConnected;
        }

        /// <summary>
        /// 断开阅读器
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        public void Disconnect(out string errStr)
        {
            errStr = "";
            try
            {
                // Unlike Connect, an exception here is reported through errStr with its message
                // instead of being dropped.
                this.Disconnect();
            }
            catch (Exception ex)
            {
                errStr = ex.Message;
            }
        }
        /// <summary>
        /// 析构
        /// </summary>
        ~Reader()
        {
            // Removes a new delegate for the same method on this instance. Delegate removal
            // matches by target and method, so this undoes the constructor's subscription.
            this.OnMessageNotificationReceived -= new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        
        /// <summary>
        /// 天线组编号
        /// </summary>
        public byte Group
        {
            get
            {
                // Always antenna group 0. The explicit IReader.Group below returns the same value.
                return 0x00;
            }
        }

        /// <summary>
        /// The explicit interface members here forward to the base class properties of the same
        /// names, so both views share one value.
        /// </summary>
        string IReader.ReaderName
        {
            get
            {
                return ReaderName;
            }
            set
            {
                this.ReaderName = value;
            }
        }

        IPort IReader.CommPort
        {
            get
            {
                return CommPort;
            }
            set
            {
                CommPort = value;
            }
        }
        /// <summary>
        /// 读写器支持的协议类型
        /// </summary>
        ProtocolVersion IReader.ProtocolVer
        {
            get
            {
                return ProtocolVer;
            }
            set
            {
                ProtocolVer = value;
            }
        }
        /// <summary>
        /// The setter discards the value, so the group read back is always 0.
        /// </summary>
        byte IReader.Group
        {
            get
            {
                return 0x00;
            }
            set
            {
            }
        }
        InventoryParam IReader.inventoryParam
        {
            get
            {
                return this.inventoryParam;
            }
            set
            {
                inventoryParam = value;
            }
        }

        /// <summary>
        /// 标签数据传回
        /// </summary>
        public event TagDataReceivedHandle OnTagDataReceived;

        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;

        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;

        public event RxdRFSignalTestHandle OnRFSignalAdjust;

        /// <summary>
        /// 断开连接时错误编码
        /// </summary>
        event BrokenConnetHandle IReader.OnBrokenConnect
        {
            // Forwards IReader subscriptions to the base class's OnBrokenConnectReceived. Handlers
            // attached through the interface therefore fire wherever the base class raises that
            // event.
            add { OnBrokenConnectReceived += value; }
            remove { OnBrokenConnectReceived -= value; }
        }

        /// <summary>
        /// 基带升级
        /// </summary>
        /// <param name="package">基带升级参数</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 对epc码匹配
        /// </summary>
        /// <param name="epc">epc参数</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool EpcMatch(byte[] epc, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 固件升级
        /// </summary>
        /// <param name="package">固件参数</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 获取串口参数
        /// </summary>
        /// <param name="errStr">出错信息，如果失败</param>
        /// <exception cref="System.Exception"></exception>
        /// <returns>波特率</returns>
        public BaudRate GetComParameter(out string errStr)
        { errStr = ""; throw new Exception(errStr); }

        /// <summary>
        /// 获取基带参数
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>基带参数</returns>
        public Dictionary<EpcBasebandParam, byte> GetEpcBasebandParameter(out string errStr)
        { errStr = ""; return null; }

        /// <summary>
        /// 获取频率参数
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>频率参数</returns>
        public FrequencyParameter GetFrequency(out string errStr)
        { errStr = ""; return null; }

        /// <summary>
        /// 获取GPI口的电平
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>包含GPI口编号和电平的字典</returns>
        public Dictionary<byte, byte> GetGpiLevel(out string errStr)
        { errStr = ""; return null; }

        /// <summary>
        /// 获取网络参数
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>网络参数</returns>
        public IpParameter GetIpParameter(out string errStr)
        { errStr = ""; return null; }

        /// <summary>
        /// 获取当前读写器所使用的频率组
        /// </summary>
        /// <param name="errStr">出错信息，如果失败</param>
        /// <returns>频率组数</returns>
        public int GetModuleGroup(out string errStr)
        { throw new NotSupportedException(); }

        /// <summary>
        /// 获取读写器各天线发射功率
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>包含功率和天线编号的字典</returns>
        public Dictionary<byte, byte> GetPowerList(out string errStr)
        {
            // Returns an empty dictionary rather than null, so callers can enumerate it without a
            // null check; nothing is sent to the reader.
            errStr = ""; return new Dictionary<byte, byte>();
        }

        /// <summary>
        /// 获取射频能力
        /// </summary>
        /// <param name="errStr">出错信息描述</param>
        /// <returns>读写器射频能力</returns>
        public RfidCapabilityQueryResponse GetRfidCapability(out string errStr)
        { errStr = ""; return null; }

        /// <summary>
        /// 获取RS485参数
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>RS485参数</returns>
        public RS485Parameter GetRS485Parameter(out string errStr)
        { errStr = ""; return null; }

        /// <summary>
        /// 获取上报参数
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>上报参数</returns>
        public TagReportParameter GetTagReportParamter(out string errStr) { errStr = ""; return null; }

        /// <summary>
        /// 获取韦根参数
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>韦根参数</returns>
        public Gate_WGParameter GetWGParameter(out string errStr) { errStr = ""; return null; }

        /// <summary>
        /// 6B标签盘存
        /// </summary>
        /// <param name="param">盘存参数</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool Inventory6BTag(ScanTagParameter param, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 心跳包
        /// </summary>
        /// <param name="msgSerialNumber">报文序列号</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool KeepAlive(int msgSerialNumber, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 杀死标签
        /// </summary>
        /// <param name="param">参数类实例</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool KillTag(KillTagParameter param, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 锁定标签
        /// </summary>
        /// <param name="param">锁定参数</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool LockTag(LockTagParameter param, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 读写器信息查询
        /// </summary>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>读写器信息</returns>
        public ReaderInfo ReaderInfoQuery(out string errStr)
        { errStr = ""; return null; }

        /// <summary>
        /// 读单个标签
        /// </summary>
        /// <param name="param">读标签参数</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>查找到的标签</returns>
        public RxdTagData ReadTag(ReadTagParameter param, out string errStr)
        {
            // errStr stays empty in every case. Only TID and user memory are handled; any other
            // memory bank, or a failed send, returns null.
            errStr = "";
            if (param.MemoryBank == MemoryBank.TIDMemory)
            {
                // ReadUID takes no tag selector, since its body is the single byte 0x00.
                ReadUID readUid = new ReadUID();
                readUid.IsReturn = true;
                if (Send(readUid))
                {
                    // TID can still be null after a successful send if the reply is shorter than
                    // 18 bytes.
                    return new RxdTagData() { TID = readUid.getUID() }; ;
                }
            }
            else if (param.MemoryBank == MemoryBank.UserMemory)
            {
                // User memory needs the tag's UID in SelectTagParameter, which becomes the start
                // of the ReadUserDatas body.
                if (param.SelectTagParameter == null) { return null; }
                ReadUserDatas readUserDatas = new ReadUserDatas(param.SelectTagParameter);
                readUserDatas.IsReturn = true;
                if (Send(readUserDatas))
                {
                    // UserData is reply bytes 10-25, or null if the reply is shorter than 26
                    // bytes.
                    return new RxdTagData() { UserData = readUserDatas.UserData };
                }
            }
            return null;
        }

        /// <summary>
        /// 重置读写器
        /// </summary>
        /// <param name="errStr">错误字符串</param>
        /// <returns></returns>
        public bool ResetReader(out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 扫描UHF协议的EPC-16标签
        /// </summary>
        /// <param name="antenna">天线编号</param>
        /// <param name="isLoop">是否循环扫描</param>
        /// <param name="errStr">错误消息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool ScanEPC(uint antenna, bool isLoop, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 扫描TID
        /// </summary>
        /// <param name="antenna">天线编号</param>
        /// <param name="isLoop">是否循环扫描</param>
        /// <param name="maxLenght">每扫描一张标签携带TID的字节数</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool ScanTID(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 设置串口参数
        /// </summary>
        /// <param name="baudRate">波特率</param>
        /// <param name="errStr">出错信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool SetComParameter(BaudRate baudRate, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 设置基带参数
        /// </summary>
        /// <param name="paramList">基带参数列表</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool SetEpcBasebandParameter(Dictionary<EpcBasebandParam, byte> paramList, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 设置频率参数
        /// </summary>
        /// <param name="freqParam"></param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool SetFrequency(FrequencyParameter freqParam, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 设置GPO个口电平
        /// </summary>
        /// <param name="gpoLevel">GPO口编号和电平的字典</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool SetGpoLevel(Dictionary<byte, byte> gpoLevel, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 设置网络参数
        /// </summary>
        /// <param name="ipParam"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetIpParameter(IpParameter ipParam, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 设置各天线功率
        /// </summary>
        /// <param name="powerList">发射功率的字典</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool SetPowerList(Dictionary<byte, byte> powerList, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 设置读写器地址
        /// </summary>
        /// <param name="address">读写器地址</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool SetReaderAddress(byte address, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 设置RS485参数
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetRS485Parameter(RS485Parameter param, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 设置上报参数
        /// </summary>
        /// <param name="repeatTime">查询标签的数量，设为0时为循环上报</param>
        /// <param name="rssi">RSSI设置，通常为0</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns></returns>
        public bool SetTagReportParamter(ushort repeatTime, byte rssi, out string errStr) { errStr = ""; return false; }

        /// <summary>
        /// 设置韦根参数
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetWGParameter(Gate_WGParameter param, out string errStr) { errStr = ""; return false; }

        /// <summary>
        /// 停止标签查询
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Stop(out string errStr)
        { 
            // Stops only the local polling timer; no stop command goes to the reader, and
            // scanTagParameter is kept. Returns true even when nothing was running.
            errStr = "";
            if (this.callbackTimer != null)
            {
                this.callbackTimer.Stop();
                // A null timer is how TagInventory and Stop tell that no inventory is running.
                this.callbackTimer = null;
            }
            return true;
        }

        /// <summary>
        /// 切换到指定频率组
        /// </summary>
        /// <param name="group">频率组</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool SwitchModuleGroup(byte group, out string errStr)
        { errStr = ""; return false; }

        /// <summary>
        /// 查找标签
        /// </summary>
        /// <param name="param">查找参数</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool TagInventory(ScanTagParameter param, out string errStr)
        {
            // A running timer is stopped first, so a repeated call replaces the old polling
            // instead of adding a second timer.
            if (this.callbackTimer != null)
            {
                this.callbackTimer.Stop();
                this.callbackTimer = null;
            }
            // With the default AutoReset the timer fires every 500 ms until stopped, and each tick
            // sends one inventory command. Results arrive later through
            // Reader_OnMessageNotificationReceived, not through this method.
            this.callbackTimer = new Timer();
            this.callbackTimer.Elapsed += new ElapsedEventHandler(CallbackTimer_Elapsed);
            this.callbackTimer.Interval = 500;
            this.callbackTimer.Start();
            this.scanTagParameter = param;
            errStr = System.String.Empty;
            // Returns true as soon as polling starts, without waiting for or checking any reply.
            return true;
        }

        private void CallbackTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A fresh message is built on each tick from the current scanTagParameter, so a later
            // TagInventory call changes the antennas on the next tick.
            if (this.scanTagParameter != null)
            {
                MsgTagInventory scan = new MsgTagInventory(this.scanTagParameter);
                // Marked as not expecting a direct reply; tag data is handled by the notification
                // handler instead. The result of Send is not checked.
                scan.IsReturn = false;
                this.Send(scan);
            }
        }

        /// <summary>
        /// 写标签
        /// </summary>
        /// <param name="param">写标签参数</param>
        /// <param name="errStr">错误信息，如果失败</param>
        /// <returns>是否成功</returns>
        public bool WriteTag(WriteTagParameter param, out string errStr)
        {
            // rst stays false for any memory bank other than user memory and EAS, and for EAS
            // input that fails the checks below. errStr is always empty.
            bool rst = false;
            if (param.MemoryBank == MemoryBank.UserMemory)
            {
                // User memory writes pass the antenna converted to int, the tag selector and the
                // data to WriteUserData.
                WriteUserData write = new WriteUserData(System.Convert.ToInt32(param.Antenna), param.SelectTagParameter, param.WriteData);
                write.IsReturn = true;
                rst = Send(write);
            }
            else if (param.MemoryBank == MemoryBank.EAS)
            {
                byte[] tag = param.SelectTagParameter;
                // An EAS write needs a selected tag and exactly one data byte. Only 0x01 and 0x00
                // are accepted, each choosing one of the two command prefixes below; any other
                // value leaves rst false.
                if (param.WriteData.Length != 1 || tag == null)
                {
                    rst = false;
                }
                else if (param.WriteData[0] == 0x01 || param.WriteData[0] == 0x00 )
                {
                    // The raw command is the three prefix bytes followed by the tag selector. For
                    // example, value 0x01 with an 8-byte tag gives 22 A2 04 plus the tag, 11
                    // bytes, which PassMessage sends as 11, those bytes, then 20 4E 00.
                    byte[] cmd = new byte[] { 0x22, 0xA2, 0x04 };
                    if (param.WriteData[0] == 0x00)
                    {
                        cmd = new byte[] { 0x22, 0xA3, 0x04 };
                    }
                    byte[] cmdPara = tag;
                    byte[] buf = new byte[cmd.Length + cmdPara.Length];
                    System.Array.Copy(cmd, 0, buf, 0, cmd.Length);
                    System.Array.Copy(cmdPara, 0, buf, cmd.Length, cmdPara.Length);
                    PassMessage msg = new PassMessage(buf);
                    msg.IsReturn = true;
                    rst = Send(msg);
                }
            }
            errStr = "";
            return rst;
        }

        public bool AutoSearchAntennaFrequency(out string errStr)
        {
            // Reports failure through errStr with a fixed message instead of throwing, unlike the
            // members after it.
            errStr = "不支持的消息";
            return false;
        }

        public ReaderInfo FirmwareVersionQuery(out string errStr)
        {
            // This member and every one after it down to SetBuzzer throws NotSupportedException
            // before errStr is assigned, so callers must catch the exception rather than check
            // errStr.
            throw new NotSupportedException();
        }
        public bool SetFrequencyBand(FrequencyParameter freqParam, out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool SetInventoryMode(GateInventoryModeParameter param, out string errStr)
        {
            throw new NotSupportedException();
        }
        public GateInventoryModeParameter GetInventoryMode(out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool ScanUserData(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            throw new NotSupportedException();
        }

        public bool SetRFCarrier(uint ant, byte freq, out string errStr)
        {
            throw new NotSupportedException();
        }
        public SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool GpiTriggerConfig(Gate_GpiTriggerParameter param, out string errStr)
        {
            throw new NotSupportedException();
        }
        public Gate_GpiTriggerParameter GpiTriggerQuery(byte port, out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool Gate_SetTriggerFrame(Gate_TriggerFrameParameter param, out string errStr)
        {
            throw new NotSupportedException();
        }
        public Gate_TriggerFrameParameter Gate_GetTriggerFrame(byte protocol, out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool SetReaderPortNum(byte portnum, out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool SetRotateParam(byte speed, int angle, out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool SetPowerAjustParam(byte subfreq, byte power, byte offset, byte state, out string errStr)
        {
            throw new NotSupportedException();
        }
        public byte GetPowerAjustParam(byte subfreq, byte power, out string errStr)
        {
            throw new NotSupportedException();
        }
        public RFSignalTest RFSignalTest(uint ant, byte freq, out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool SetRSSIAjustParam(ushort rssi, out string errStr)
        {
            throw new NotSupportedException();
        }
        public ushort GetRSSIAjustParam(out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool RFSignalAutoTest(uint ant, ushort startfreq, ushort endfreq, bool loop, out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool SetIdelModeParam(IdelModeParam param, out string errStr)
        {
            throw new NotSupportedException();
        }
        public IdelModeParam GetIdelModeParam(out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool SetKeepTimeParam(KeepTimeParam param, out string errStr)
        {
            throw new NotSupportedException();
        }
        public KeepTimeParam GetKeepTimeParam(out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool SetDeviceCode(string devicecode, out string errStr)
        {
            throw new NotSupportedException();
        }
        public string GetDeviceCode(out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool SetBuzzerMode(byte mode, out string errStr)
        {
            throw new NotSupportedException();
        }
        public bool SetProtocolType(ProtocolVersion protocol,out string errStr)
        {
            throw new NotSupportedException();
        }
        public ProtocolVersion GetProtocolType(out string errStr)
        {
            throw new NotSupportedException();
        }

        public bool SetBuzzer(byte state, byte mode, out string errStr)
        {
            throw new NotSupportedException();
        }
    }
}
