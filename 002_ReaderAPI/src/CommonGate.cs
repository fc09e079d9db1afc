/*
 * Wraps one named gate behind a single facade. Connect builds a GRP-protocol gate object, opens
 * it, forwards its device events out under this gate's name, and caches which of the two readers
 * are enabled and which protocol they speak. Most public methods pass straight through to that
 * gate object and return its result, with the failure text in errStr. Starting and stopping
 * inventory and setting up trigger frames branch on the cached reader protocol and build CRP, LRP,
 * RRP or GXP messages that the gate relays to reader address 1 or 2. Every device call needs
 * Connect to have run first, because only Connect creates the gate object and Disconnect clears
 * it.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI.Protocol.GRP;
using ReaderAPI.Protocol.CRP;
using ReaderAPI.Protocol.LRP;
using ReaderAPI.Protocol.RRP;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace ReaderAPI
{
    /// <summary>
    /// Holds at most one gate object at a time. The state fields below record what was last read
    /// from or written to the device; reading a property does not query the device.
    /// </summary>
    public class CommonGate
    {
        /// <summary>
        /// Created by Connect and set to null by Disconnect. The pass-through methods dereference
        /// it without a null check, so calling one before Connect or after Disconnect throws
        /// NullReferenceException.
        /// </summary>
        private IGate gate;
        private string gateName;
        private string modelNumber;
        private bool isConnected;
        /// <summary>
        /// Set from the module-type query at Connect or by Gate_Ctrb_SetModuleType. Both writers
        /// also store the value in gate.ReaderProtocolVer, and that copy is the one the inventory
        /// methods switch on.
        /// </summary>
        private ProtocolVersion readerProtocol;
        /// <summary>
        /// 通信端口
        /// </summary>
        private IPort commPort;
        /// <summary>
        /// Filled from the configuration entry that matches the gate name when the object is
        /// constructed. The property setter can override it later.
        /// </summary>
        private bool isRs485;
        private byte rs485Address;
        /// <summary>
        /// Cached from the work-reader query at Connect, and the same values are pushed into the
        /// gate object. Gate_StopInventory reads the gate's copy to decide which reader addresses
        /// get a stop command.
        /// </summary>
        private bool reader1Enable;
        private bool reader2Enable;

        /// <param name="gateName">闸机名称</param>
        public CommonGate(string gateName)
        {
            // The name serves two purposes: it is the configuration lookup key, and it is the
            // sender name used when every device event is forwarded.
            this.gateName = gateName;
            ConfigFile cf = new ConfigFile();
            ConfigFileItem cfi = cf.FindReaderItem(gateName);
            isRs485 = cfi.IsRs485;
        }

        /// <summary>
        /// RXD标签数据接收事件
        /// </summary>
        public event TagDataReceivedHandle OnTagDataReceived;
        /// <summary>
        /// 接收闸机触发数据状态事件
        /// </summary>
        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;
        /// <summary>
        /// 接收闸机进出状态事件
        /// </summary>
        public event RxdInOutStateHandle OnRxdInOutState;
        /// <summary>
        /// 接收闸机GPI触发数据状态事件
        /// </summary>
        public event RxdGpiTriggerStateHandle OnRxdGpiTriggerState;
        /// <summary>
        /// 接收闸机缓存数据
        /// </summary>
        public event GateRxdBuffDataReceivedHandle OnGateBuffTagDataReceived;
        /// <summary>
        /// 接收闸机触发数据状态
        /// </summary>
        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;

        /// <summary>
        /// 闸机工作协议版本
        /// </summary>
        private ProtocolVersion protocol = ProtocolVersion.GRP;
        #region 属性

        /// <summary>
        /// 闸机名称
        /// </summary>
        public string GateName
        {
            get { return gateName; }
            set { gateName = value; }
        }
        /// <summary>
        /// 型号
        /// </summary>
        public string ModelNumber
        {
            get { return modelNumber; }
            set { modelNumber = value; }
        }
        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set { isConnected = value; }
        }
        /// <summary>
        /// 工作协议
        /// </summary>
        public ProtocolVersion Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }
        /// <summary>
        /// 读写器协议版本
        /// </summary>
        public ProtocolVersion ReaderProtocol
        {
            get { return readerProtocol; }
            set { readerProtocol = value; }
        }
        /// <summary>
        /// 是否是RS485通信方式
        /// </summary>
        public bool IsRs485
        {
            get { return isRs485; }
            set { isRs485 = value; }
        }
        /// <summary>
        /// Rs485主机地址
        /// </summary>
        public byte Rs485Address
        {
            get { return rs485Address; }
            set { rs485Address = value; }
        }
        /// <summary>
        /// 是否启用阅读器1
        /// </summary>
        public bool Reader1Enable
        {
            get { return reader1Enable; }
            set { reader1Enable = value; }
        }
        /// <summary>
        /// 是否启用阅读器2
        /// </summary>
        public bool Reader2Enable
        {
            get { return reader2Enable; }
            set { reader2Enable = value; }
        }
        #endregion

        /// <summary>
        /// 闸机连接
        /// </summary>
        /// <returns>连接结果:true-连接成功，false-连接失败</returns>
        public bool Connect()
        {
            string errStr = "";
            // Reconnecting tears down the previous gate first, so its handlers are detached and it
            // is disconnected before the field is replaced.
            if (isConnected)
            {
                this.Disconnect();
            }

            // A new gate object is built on every attempt, even when the open below fails. In that
            // case it stays in the field with isConnected false, so Disconnect will not call into
            // it.
            gate = new Protocol.GRP.Gate(gateName);
            gate.ProtocolVer = ProtocolVersion.GRP;
            // An open failure is thrown by the base reader; it leaves the gate unconnected.
            bool opened = false;
            try { opened = gate.Connect(); }
            catch (Exception ex) { Log.Error("闸机连接失败：" + ex.Message); }
            // Only a successful open marks the gate connected and wires up events. A false return
            // or a logged exception leaves isConnected false, and Connect then returns false.
            if (opened)
            {
                isConnected = true;
                // Each device event is routed through a private handler that re-raises it with
                // this object's gateName. Subscribers therefore see the configured name rather
                // than the name the inner gate reports.
                gate.OnTagDataReceived += new TagDataReceivedHandle(Reader_OnMsgTagDataReceived);
                gate.OnRxdGpiTriggerState += new RxdGpiTriggerStateHandle(Gate_OnRxdGpiTriggerState);
                gate.OnRxdInOutState += new RxdInOutStateHandle(Gate_OnRxdInOutState);
                gate.OnRxdIrTriggerState += new RxdIrTriggerStateHandle(Gate_OnRxdIrTriggerState);
                gate.OnGateBuffTagDataReceived += new GateRxdBuffDataReceivedHandle(Gate_OnGateBuffTagDataReceived);
                gate.OnTriggerRxdDataState += new TriggerRxdDataStateHandle(Gate_OnTriggerRxdDataState);

                // Failures in the two status queries are logged but do not undo the connection.
                // Connect still returns true, with the enable flags and the reader protocol
                // possibly not refreshed.
                try
                {
                    //查询读写器工作状态
                    byte[] buff = gate.Gate_GetWorkReader(out errStr);
                    // A null reply skips the flag update. The fields then keep whatever values
                    // they held before, and the new gate's flags stay as it was constructed.
                    if (buff != null)
                    {
                        // Byte 1 of the reply is reader 1's flag and byte 2 is reader 2's; only
                        // the value 1 means enabled. For a reply {x, 1, 0, ...}, reader 1 is
                        // enabled and reader 2 is not.
                        reader1Enable = gate.Reader1Enable = buff[1] == 1 ? true : false;
                        reader2Enable = gate.Reader2Enable = buff[2] == 1 ? true : false;
                    }

                    //获取读写器协议版本
                    readerProtocol = gate.ReaderProtocolVer = gate.Gate_Ctrb_GetModuleType(out errStr);
                }
                catch (Exception ex)
                {
                    Log.Error("查询工作读写器失败：" + ex.Message);
                }
            }
            // Reflects whether the open succeeded, not whether the status queries after it did.
            return isConnected;
        }
        /// <summary>
        /// 闸机触发数据状态响应报文
        /// </summary>
        /// <param name="readerName">名称</param>
        /// <param name="state">闸机触发数据状态</param>
        private void Gate_OnTriggerRxdDataState(string readerName, Gate_TriggerRxdDataStateParameter state)
        {
            // The null check keeps the forward silent when nobody has subscribed. The readerName
            // argument is discarded in favour of this object's gateName, as in the sibling
            // handlers.
            if (OnTriggerRxdDataState != null)
            {
                OnTriggerRxdDataState(gateName, state);
            }
        }
        /// <summary>
        /// 闸机缓存数据响应事件
        /// </summary>
        /// <param name="readerName">名称</param>
        /// <param name="tagData">报文内容</param>
        private void Gate_OnGateBuffTagDataReceived(string readerName, Gate_RxdBuffData tagData)
        {
            if (OnGateBuffTagDataReceived != null)
            {
                OnGateBuffTagDataReceived(gateName, tagData);
            }
        }
        /// <summary>
        /// 闸机进出状态响应报文
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="state">状态</param>
        private void Gate_OnRxdInOutState(string name, Gate_InOutStateParameter state)
        {
            if (OnRxdInOutState != null)
            {
                OnRxdInOutState(gateName, state);
            }
        }
        /// <summary>
        /// 闸机红外触发状态响应报文
        /// </summary>
        /// <param name="readerName">名称</param>
        /// <param name="irState">状态</param>
        private void Gate_OnRxdIrTriggerState(string readerName, Dictionary<byte, bool> irState)
        {
            if (OnRxdIrTriggerState != null)
            {
                OnRxdIrTriggerState(gateName, irState);
            }
        }
        /// <summary>
        /// 闸机Gpi触发状态响应报文
        /// </summary>
        /// <param name="readerName">名称</param>
        /// <param name="gpiState">状态</param>
        private void Gate_OnRxdGpiTriggerState(string readerName, Gate_GpiTriggerStateParameter gpiState)
        {
            if (OnRxdGpiTriggerState != null)
            {
                OnRxdGpiTriggerState(gateName, gpiState);
            }
        }
        /// <summary>
        /// 读写器标签数据接收事件
        /// </summary>
        /// <param name="gateName">读写器名称</param>
        /// <param name="tagData">标签数据</param>
        private void Reader_OnMsgTagDataReceived(string gateName, ReaderAPI.EntityClass.RxdTagData tagData)
        {
            if (OnTagDataReceived != null)
            {
                // The parameter named gateName shadows the field, hence the explicit
                // this.gateName. Using the bare name would forward the inner gate's name instead.
                OnTagDataReceived(this.gateName, tagData);
            }
        }
        /// <summary>
        /// 断开闸机连接
        /// </summary>
        public void Disconnect()
        {
            // Does nothing when no gate exists or it is not marked connected. Calling Disconnect
            // twice, or after a failed Connect, therefore has no effect.
            if (gate != null && isConnected)
            {
                isConnected = false;
                // Removing with a new delegate instance works because C# delegate removal matches
                // on target and method, not on the instance.
                gate.OnTagDataReceived -= new TagDataReceivedHandle(Reader_OnMsgTagDataReceived);
                gate.OnRxdGpiTriggerState -= new RxdGpiTriggerStateHandle(Gate_OnRxdGpiTriggerState);
                gate.OnRxdInOutState -= new RxdInOutStateHandle(Gate_OnRxdInOutState);
                gate.OnRxdIrTriggerState -= new RxdIrTriggerStateHandle(Gate_OnRxdIrTriggerState);
                gate.Disconnect();
                // Dropping the reference means a later Connect starts from a new gate object;
                // until then the pass-through methods have no gate to call.
                gate = null;
            }
        }
        /// <summary>
        /// 重启闸机
        /// </summary>
        /// <param name="errStr">调用失败的描述</param>
        /// <returns>true：设置成功，false：设置失败</returns>
        public bool Gate_Ctrb_Restart(out string errStr)
        {
            // Like most members below, this forwards to the gate object unchanged and returns its
            // result; errStr carries the gate's failure description.
            return gate.Gate_Ctrb_Restart(out errStr);
        }
        /// <summary>
        /// 设置UTC时间
        /// </summary>
        /// <param name="utc">UTC时间</param>
        /// <param name="errStr">异常返回</param>
        public bool Gate_Ctrb_SetUtcTime(DateTime utc, out string errStr)
        {
            return gate.Gate_Ctrb_SetUtcTime(utc, out errStr);
        }
        /// <summary>
        /// 查询UTC时间
        /// </summary>
        /// <param name="errStr">异常返回</param>
        /// <returns>当前UTC时间</returns>
        public DateTime Gate_Ctrb_GetUtcTime(out string errStr)
        {
            return gate.Gate_Ctrb_GetUtcTime(out errStr);
        }
        /// <summary>
        /// 闸机linkconfirm
        /// </summary>
        /// <param name="errStr">异常说明</param>
        /// <returns>true-成功，false-失败</returns>
        public bool Gate_Ctrb_LinkConfirm(out string errStr)
        {
            return gate.Gate_Ctrb_LinkConfirm(out errStr);
        }
        /// <summary>
        /// 设置mac地址
        /// </summary>
        /// <param name="mac">mac地址，最大12位</param>
        /// <param name="errStr">异常信息</param>
        /// <returns>true-设置成功，false-设置失败</returns>
        public bool Gate_Ctrb_SetMac(byte[] mac, out string errStr)
        {
            return gate.Gate_Ctrb_SetMac(mac, out errStr);
        }
        /// <summary>
        /// 获取mac地址
        /// </summary>
        public byte[] Gate_Ctrb_GetMac(out string errStr)
        {
            return gate.Gate_Ctrb_GetMac(out errStr);
        }
        /// <summary>
        /// 设置ip地址
        /// </summary>
        /// <param name="ipParam">Gate_IpParameter</param>
        /// <param name="errStr">异常信息</param>
        /// <returns>true-设置成功，false-设置失败</returns>
        public bool Gate_Ctrb_SetIP(ReaderAPI.EntityClass.Gate_IpParameter ipParam, out string errStr)
        {
            return gate.Gate_Ctrb_SetIP(ipParam, out errStr);
        }
        /// <summary>
        /// 获取ip地址
        /// </summary>
        /// <param name="errStr">异常信息</param>
        public ReaderAPI.EntityClass.Gate_IpParameter Gate_Ctrb_GetIP(out string errStr)
        {
            return gate.Gate_Ctrb_GetIP(out errStr);
        }
        /// <summary>
        /// 闸机恢复出厂设置   远程版本
        /// </summary>
        /// <param name="errStr">异常信息</param>
        public bool Gate_Ctrb_DefaultParam(out string errStr)
        {
            return gate.Gate_Ctrb_DefaultParam(out errStr);
        }
        /// <summary>
        /// 设置模块通信协议
        /// </summary>
        /// <param name="protocol">协议类型</param>
        /// <param name="errStr">异常信息</param>
        public bool Gate_Ctrb_SetModuleType(ProtocolVersion protocol, out string errStr)
        {
            bool ret = gate.Gate_Ctrb_SetModuleType(protocol, out errStr);
            if (ret)
            {
                // The cached protocol changes only after the device accepts the new type. It is
                // stored both in the gate object and here, because Gate_Inventory and
                // Gate_StopInventory pick their message format from gate.ReaderProtocolVer.
                gate.ReaderProtocolVer = readerProtocol = protocol;
            }
            return ret;
        }
        /// <summary>
        /// 查询模块通信协议
        /// </summary>
        /// <param name="errStr">异常信息</param>
        /// <returns>当前协议类型</returns>
        public ProtocolVersion Gate_Ctrb_GetModuleType(out string errStr)
        {
            return gate.Gate_Ctrb_GetModuleType(out errStr);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="package">更新参数</param>
        public bool Gate_Ctrb_UpdataApp(ReaderAPI.EntityClass.Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            return gate.Gate_Ctrb_UpdataApp(package, out errStr);
        }
        /// <summary>
        /// 查询闸机版本
        /// </summary>
        /// <param name="errStr">异常信息</param>
        /// <returns>闸机版本</returns>
        public string Gate_Ctrb_VersionQuery(out string errStr)
        {
            return gate.Gate_CtrbVersionQuery(out errStr);
        }
        /// <summary>
        /// 设置EAS参数
        /// </summary>
        /// <param name="param">EAS参数</param>
        /// <param name="errStr">返回错误描述</param>
        /// <returns>true-成功，false-失败。</returns>
        public bool Gate_SetEas(EasParameter param, out string errStr)
        {
            return gate.Gate_SetEas(param, out errStr);
        }
        /// <summary>
        /// 获取EAS参数
        /// </summary>
        /// <param name="errStr">返回错误描述</param>
        public EasParameter Gate_GetEas(out string errStr)
        {
            return gate.Gate_GetEas(out errStr);
        }
        /// <summary>
        /// 设置工作读写器
        /// </summary>
        /// <param name="param">设置参数</param>
        /// <param name="errStr">返回错误描述</param>
        public bool Gate_SetWorkReader(byte[] param, out string errStr)
        {
            // Writing the work-reader table here does not update this class's Reader1Enable and
            // Reader2Enable fields; they keep the values read at Connect.
            return gate.Gate_SetWorkReader(param, out errStr);
        }
        /// <summary>
        /// 获取工作读写器
        /// </summary>
        /// <returns>工作读写器</returns>
        public byte[] Gate_GetWorkReader(out string errStr)
        {
            return gate.Gate_GetWorkReader(out errStr);
        }
        /// <summary>
        /// 配置红外触发延迟
        /// </summary>
        /// <param name="sec">延迟时间 0 - 255</param>
        /// <param name="errStr">返回错误描述</param>
        /// <returns>true-成功，false-失败。</returns>
        public bool Gate_SetIrDelay(byte sec, out string errStr)
        {
            return gate.Gate_SetIrDelay(sec, out errStr);
        }
        /// <summary>
        /// 获取红外触发延迟
        /// </summary>
        /// <param name="errStr">返回错误描述</param>
        /// <returns>延迟时间</returns>
        public byte Gate_GetIrDelay(out string errStr)
        {
            return gate.Gate_GetIrDelay(out errStr);
        }
        /// <summary>
        /// 手动控制盘存
        /// </summary>
        /// <param name="isStart">true：启动盘存，false：停止盘存</param>
        /// <param name="errStr">返回错误描述</param>
        public bool Gate_ManualInventory(bool isStart, out string errStr)
        {
            return gate.Gate_ManualInventory(isStart, out errStr);
        }
        /// <summary>
        /// 连续盘存标签
        /// </summary>
        /// <param name="param">盘存标签参数</param>
        /// <param name="readerAddress">闸机读写器地址 1或2</param>
        /// <param name="errStr">返回错误描述</param>
        /// <returns>true-成功，false-失败</returns>
        public bool Gate_Inventory(ScanTagParameter param, byte readerAddress, out string errStr)
        {
            errStr = "";
            // ret is never changed afterwards, so a protocol value outside the four cases below
            // returns true without sending anything.
            bool ret = true;
            // Dispatch uses the reader protocol cached in the gate object, not the Protocol
            // property of this class.
            switch (gate.ReaderProtocolVer)
            {
                // The CRP command is built from a field-by-field copy of param, with Antenna cast
                // to byte. It is relayed only to the reader at readerAddress, so only that reader
                // starts.
                case ProtocolVersion.CRP:
                    Protocol.CRP.MsgTagInventory msg1 = new Protocol.CRP.MsgTagInventory(new ScanTagParameter()
                    {
                        Antenna = (byte)param.Antenna,
                        IsLoop = param.IsLoop,
                        TidParameter = param.TidParameter,
                        UserDataParameter = param.UserDataParameter,
                        SelectTagParameter = param.SelectTagParameter
                    });
                    // A rejected relay returns false at once, leaving the gate's description in
                    // errStr.
                    if (!gate.Gate_PassingMessages(ProtocolVersion.CRP, readerAddress, msg1, out errStr))
                    {
                        return false;
                    }
                    break;
                // LRP uses the gate-wide manual inventory switch instead of a per-reader message,
                // so readerAddress and param are not used on this path.
                case ProtocolVersion.LRP:
                    if (!Gate_ManualInventory(true, out errStr))
                    {
                        return false;
                    }
                    break;
                // RRP needs configuration messages before the inventory command, so it is
                // delegated to RrpTagInventory.
                case ProtocolVersion.RRP:
                    if (!this.RrpTagInventory(param, readerAddress, out errStr))
                    {
                        return false;
                    }
                    break;
                case ProtocolVersion.GXP:
                    // GXP modules read as CRP modules do, with GXP's inventory frame.
                    if (!gate.Gate_PassingMessages(ProtocolVersion.GXP, readerAddress, new Protocol.GXP.MsgTagInventory(param), out errStr))
                    {
                        return false;
                    }
                    break;
            }
            return ret;
        }
        /// <summary>
        /// 启动RRP盘存
        /// </summary>
        /// <param name="param">盘存参数</param>
        /// <param name="readerAddress">读写器地址</param>
        /// <param name="errStr">异常信息</param>
        /// <returns>true-成功，false-失败</returns>
        public bool RrpTagInventory(ScanTagParameter param, byte readerAddress, out string errStr)
        {
            // Sends four messages to one reader, in this order: the EPC/TID mode, the antenna set,
            // an optional tag filter, and finally the inventory command. Only the antenna and
            // inventory sends decide the return value.
            errStr = "";
            ScanTagParameter inventoryParam = new ScanTagParameter();
            inventoryParam.Antenna = param.Antenna;
            inventoryParam.IsLoop = param.IsLoop;
            inventoryParam.TidParameter = param.TidParameter;
            inventoryParam.UserDataParameter = param.UserDataParameter;
            inventoryParam.SelectTagParameter = param.SelectTagParameter;
            bool hasTid = false;
            // TID reading is requested when the TID option's second byte is non-zero, so the array
            // must then hold at least two bytes. A null option, or {x, 0}, means EPC only.
            if (inventoryParam.TidParameter != null && inventoryParam.TidParameter[1] > 0)
            {
                hasTid = true;
            }
            MsgEpcTidInventoryConfig msgConfig = new MsgEpcTidInventoryConfig(hasTid, false);
            // The result of this configuration send is not checked, and its errStr is overwritten
            // by the next call.
            gate.Gate_PassingMessages(ProtocolVersion.RRP, readerAddress, msgConfig, out errStr);
            bool ret = false;
            // Antenna is cast to one byte, so only its low eight bits reach the reader.
            Protocol.RRP.MsgAntennaConfig antConfig = new Protocol.RRP.MsgAntennaConfig((byte)param.Antenna, false);
            // If the antenna setup is rejected, neither the filter nor the inventory command is
            // sent and the method returns false.
            if (gate.Gate_PassingMessages(ProtocolVersion.RRP, readerAddress, antConfig, out errStr))
            {
                if (param.SelectTagParameter != null)
                {
                    Protocol.RRP.TagFilterParameter filterParam = new Protocol.RRP.TagFilterParameter();
                    // SelectTagParameter layout: byte 0 is the memory bank, bytes 1-2 a big-endian
                    // pointer, byte 3 the length, and the rest is filter data. For example, {1,
                    // 0x00, 0x20, 0x60, d...} gives bank 1, Ptr 32, Length 96 and FilterData d....
                    // With fewer than four bytes the FilterData size goes negative and the
                    // allocation throws.
                    filterParam.MB = (MemoryBank)param.SelectTagParameter[0];
                    filterParam.Ptr = (ushort)((param.SelectTagParameter[1] << 8) + param.SelectTagParameter[2]);
                    filterParam.Length = param.SelectTagParameter[3];
                    filterParam.FilterData = new byte[param.SelectTagParameter.Length - 4];
                    Array.Copy(param.SelectTagParameter, 4, filterParam.FilterData, 0, filterParam.FilterData.Length);
                    MsgTagFilter msgTagFilter = new MsgTagFilter(false, filterParam);
                    // The filter send's outcome is ignored; the inventory command is sent either
                    // way.
                    gate.Gate_PassingMessages(ProtocolVersion.RRP, readerAddress, msgTagFilter, out errStr);
                }

                if (param.IsLoop)
                {
                    // Continuous inventory sends the command built with 0 and returns once the
                    // reader accepts it. No tag is raised from this method on this path.
                    Protocol.RRP.MsgTagInventory msgInventory = new Protocol.RRP.MsgTagInventory((UInt16)0);
                    ret = gate.Gate_PassingMessages(ProtocolVersion.RRP, readerAddress, msgInventory, out errStr);
                }
                else
                {
                    // A single inventory waits for the reply. The tag it carries is copied into an
                    // RxdTagData and raised directly on OnTagDataReceived under gateName, without
                    // going through the gate's event path.
                    MsgTagInventory_Single msgInventory_Single = new MsgTagInventory_Single();
                    ret = gate.Gate_PassingMessages(ProtocolVersion.RRP, readerAddress, msgInventory_Single, out errStr);
                    if (ret && OnTagDataReceived != null)
                    {
                        RxdTagData tagData = new RxdTagData();
                        tagData.Antenna = msgInventory_Single.ReceivedMessage.Antenna;
                        tagData.EPC = msgInventory_Single.ReceivedMessage.EPC;
                        tagData.TID = msgInventory_Single.ReceivedMessage.TID;
                        tagData.RSSI = msgInventory_Single.ReceivedMessage.RSSI;
                        if (OnTagDataReceived != null)
                        {
                            OnTagDataReceived(gateName, tagData);
                        }
                    }
                }
            }
            // True only when the antenna setup and the final inventory command both succeeded.
            return ret;
        }
        /// <summary>
        /// 停止盘存
        /// </summary>
        /// <param name="errStr">返回错误描述</param>
        /// <returns>true-成功，false-失败</returns>
        public bool Gate_StopInventory(out string errStr)
        {
            errStr = "";
            // As in Gate_Inventory, a protocol outside the four cases returns true with nothing
            // sent.
            bool ret = true;
            switch (gate.ReaderProtocolVer)
            {
                case ProtocolVersion.CRP:
                    // A stop goes to each reader the cached enable flags mark as active. With both
                    // flags false nothing is sent and the call returns true. A failure on reader 1
                    // returns before reader 2 is tried.
                    if (gate.Reader1Enable)
                    {
                        Protocol.CRP.MsgStop stopMsg = new Protocol.CRP.MsgStop();
                        if (!gate.Gate_PassingMessages(ProtocolVersion.CRP, 1, stopMsg, out errStr))
                        {
                            return false;
                        }
                    }
                    if (gate.Reader2Enable)
                    {
                        Protocol.CRP.MsgStop stopMsg = new Protocol.CRP.MsgStop();
                        if (!gate.Gate_PassingMessages(ProtocolVersion.CRP, 2, stopMsg, out errStr))
                        {
                            return false;
                        }
                    }
                    break;
                // LRP stops through the same gate-wide manual inventory switch that Gate_Inventory
                // uses to start it.
                case ProtocolVersion.LRP:
                    if (!Gate_ManualInventory(false, out errStr))
                    {
                        return false;
                    }
                    break;
                case ProtocolVersion.RRP:
                    // Same per-reader order and early return as the CRP branch, using RRP stop
                    // frames.
                    if (gate.Reader1Enable)
                    {
                        Protocol.RRP.MsgStop stopMsg = new Protocol.RRP.MsgStop();
                        if (!gate.Gate_PassingMessages(ProtocolVersion.RRP, 1, stopMsg, out errStr))
                        {
                            return false;
                        }
                    }
                    if (gate.Reader2Enable)
                    {
                        Protocol.RRP.MsgStop stopMsg = new Protocol.RRP.MsgStop();
                        if (!gate.Gate_PassingMessages(ProtocolVersion.RRP, 2, stopMsg, out errStr))
                        {
                            return false;
                        }
                    }
                    break;
                case ProtocolVersion.GXP:
                    // Each enabled GXP module is stopped as the CRP modules are.
                    for (byte address = 1; address <= 2; address++)
                    {
                        if ((address == 1 ? gate.Reader1Enable : gate.Reader2Enable)
                            && !gate.Gate_PassingMessages(ProtocolVersion.GXP, address, new Protocol.GXP.MsgStop(), out errStr))
                        {
                            return false;
                        }
                    }
                    break;
            }
            return ret;
        }
        /// <summary>
        /// 配置盘点模式 不推荐使用
        /// </summary>
        /// <param name="param">盘点模式参数</param>
        /// <param name="errStr">返回错误描述</param>
        /// <returns>true-成功，false-失败</returns>
        public bool Gate_SetInventoryMode(GateInventoryModeParameter param, out string errStr)
        {
            return gate.Gate_SetInventoryMode(param, out errStr);
        }
        /// <summary>
        /// 获取盘点模式 不推荐使用
        /// </summary>
        /// <param name="address">读写器地址</param>
        /// <param name="errStr">返回错误描述</param>
        /// <returns>inventory：true单次盘点，false连续盘点，customized：true识别定制卡，false不识别定制卡
        /// before：true出现卡之前，false出现卡之后， after：true消失卡之前，false消失卡之后，switching：true开启切换模式，false关闭切换模式</returns>
        public EntityClass.GateInventoryModeParameter Gate_GetInventoryMode(byte address, out string errStr)
        {
            return gate.Gate_GetInventoryMode(address, out errStr);
        }
        /// <summary>
        /// 统计通道人流参数设置
        /// </summary>
        /// <param name="param">设置参数</param>
        /// <param name="errStr">返回错误描述</param>
        public bool Gate_SetPeopleCount(Gate_PeopleCountParameter param, out string errStr)
        {
            return gate.Gate_SetPeopleCount(param, out errStr);
        }
        /// <summary>
        /// 获取统计通道人流参数
        /// </summary>
        /// <param name="errStr">返回错误描述</param>
        public Gate_PeopleCountParameter Gate_GetPeopleCount(out string errStr)
        {
            return gate.Gate_GetPeopleCount(out errStr);
        }
        /// <summary>
        /// 设置缓存模式
        /// </summary>
        /// <param name="bufMode">缓存模式参数设置</param>
        /// <param name="errStr">返回错误描述</param>
        public bool Gate_SetBufMode(Gate_BufModeInfo bufMode, out string errStr)
        {
            return gate.Gate_SetBufMode(bufMode, out errStr);
        }
        /// <summary>
        /// 获取缓存模式
        /// </summary>
        /// <param name="errStr">返回错误描述</param>
        /// <returns>bufMode:缓存模式，capacity：缓冲数量</returns>
        public Gate_BufModeInfo Gate_GetBufMode(out string errStr)
        {
            return gate.Gate_GetBufMode(out errStr);
        }
        /// <summary>
        /// 设置客户端通道
        /// </summary>
        /// <param name="param">设置参数</param>
        /// <param name="errStr">返回错误描述</param>
        public bool Gate_SetReaderClient(Gate_ReaderClientParameter param, out string errStr)
        {
            return gate.Gate_SetReaderClient(param, out errStr);
        }
        /// <summary>
        /// 获取客户端通道
        /// </summary>
        /// <param name="errStr">返回错误描述</param>
        public Gate_ReaderClientParameter Gate_GetReaderClient(out string errStr)
        {
            return gate.Gate_GetReaderClient(out errStr);
        }
        /// <summary>
        /// gpo电平控制
        /// </summary>
        /// <param name="port">gpo端口</param>
        /// <param name="level">0-高电平     1-低电平</param>
        /// <param name="errStr">返回错误描述</param>
        public bool Gate_SetGpo(byte port, byte level, out string errStr)
        {
            return gate.Gate_SetGpo(port, level, out errStr);
        }
        /// <summary>
        /// 获取GPI状态
        /// </summary>
        /// <param name="port">gpi端口</param>
        /// <param name="errStr">返回错误描述</param>
        /// <returns>gpi端口:gpi状态[0-高电平，1-低电平]</returns>
        public Dictionary<byte, byte> Gate_GetGpi(byte port, out string errStr)
        {
            return gate.Gate_GetGpi(port, out errStr);
        }
        /// <summary>
        /// 配置Gpi触发
        /// </summary>
        /// <param name="param">配置参数</param>
        /// <param name="errStr">返回错误描述</param>
        public bool Gate_SetGpiTrigger(Gate_GpiTriggerParameter param, out string errStr)
        {
            return gate.Gate_SetGpiTrigger(param, out errStr);
        }
        /// <summary>
        /// 获取Gpi触发参数
        /// </summary>
        /// <param name="port">端口</param>
        /// <param name="errStr">返回错误描述</param>
        public Gate_GpiTriggerParameter Gate_GetGpiTrigger(byte port, out string errStr)
        {
            return gate.Gate_GetGpiTrigger(port, out errStr);
        }
        /// <summary>
        /// 闸机触发帧配置
        /// </summary>
        /// <param name="param">配置参数</param>
        /// <param name="errStr">返回错误描述</param>
        public bool Gate_SetTriggerFrame(TriggerFrameParameter param, out string errStr)
        {
            errStr = "";
            bool ret = false;
            // tParam is what gets stored in the gate. It holds a protocol number that combines
            // message format and reader address, plus raw command bytes.
            Gate_TriggerFrameParameter tParam = new Gate_TriggerFrameParameter();
            // Numbering written here and decoded by Gate_GetTriggerFrame: CRP is 1/2, LRP is 3/4
            // and RRP is 5/6 for reader address 1/2. Any Address other than 2 counts as reader 1;
            // for example, Address 0 with RRP gives 5.
            switch (param.Protocol)
            {
                case ProtocolVersion.CRP:
                    Protocol.CRP.MsgTagInventory msgInventory = new Protocol.CRP.MsgTagInventory(new ScanTagParameter()
                    {
                        Antenna = (byte)param.ScanParam.Antenna,
                        IsLoop = param.ScanParam.IsLoop,
                        TidParameter = param.ScanParam.TidParameter,
                        UserDataParameter = param.ScanParam.UserDataParameter,
                        SelectTagParameter = param.ScanParam.SelectTagParameter
                    });
                    byte pr = 1;
                    if (param.Address == 2)
                        pr = 2;
                    tParam.Protocol = pr;
                    // For CRP, the full inventory command, built the same way Gate_Inventory
                    // builds it, becomes the stored frame; nothing is sent to the reader now.
                    tParam.ConfigData = msgInventory.TransmitterData;
                    break;
                // LRP stores no frame. The antenna choice goes into the gate's work-reader table
                // and TID into the reader, and the trigger-frame write at the end is skipped.
                case ProtocolVersion.LRP:
                    byte pr1 = 3;
                    if (param.Address == 2)
                        pr1 = 4;
                    tParam.Protocol = pr1;
                    //设置工作读写器
                    byte[] workReader = Gate_GetWorkReader(out errStr);
                    if (workReader != null)
                    {
                        // readerParam is the same array the query returned. It is edited in place
                        // and written back, so bytes outside this reader's four slots keep their
                        // queried values.
                        byte[] readerParam = workReader;
                        byte ant = (byte)param.ScanParam.Antenna;
                        if (param.Address == 1)
                        {
                            // Reader 1 owns slots 3-6 and reader 2 owns slots 7-10. Slot i holds
                            // antenna number i when bit i of the mask is set, otherwise 0xFF; for
                            // example, mask 0x05 gives {0, 0xFF, 2, 0xFF}. Mask bits above bit 3
                            // are ignored, and the reply must be long enough to hold the reader's
                            // slots.
                            int index = 3;
                            for (int i = 0; i < 4; i++)
                            {
                                if ((ant & (1 << i)) > 0)
                                {
                                    readerParam[index] = (byte)i;
                                }
                                else
                                    readerParam[index] = 0xFF;
                                index++;
                            }
                        }
                        else if (param.Address == 2)
                        {
                            int index = 7;
                            for (int i = 0; i < 4; i++)
                            {
                                if ((ant & (1 << i)) > 0)
                                {
                                    readerParam[index] = (byte)i;
                                }
                                else
                                    readerParam[index] = 0xFF;
                                index++;
                            }
                        }
                        // A rejected table write ends the method with false before TID is handled.
                        ret = gate.Gate_SetWorkReader(readerParam, out errStr);
                        if (!ret)
                        {
                            return false;
                        }
                    }
                    //配置TID使能状态
                    // A TID option opens fast TID on reader pr1 - 2 (1 or 2), where
                    // Gate_GetTriggerFrame reads it.
                    if (param.ScanParam.TidParameter != null && param.ScanParam.TidParameter[1] > 0)
                    {
                        // Only the enabling message exists on this path; when the TID option is
                        // absent, nothing is sent here.
                        FastTidSaveAndConfig msg = new FastTidSaveAndConfig(true);
                        ret = gate.Gate_PassingMessages(ProtocolVersion.LRP, (byte)(pr1 - 2), msg, out errStr);
                        if (!ret)
                        {
                            return false;
                        }
                    }
                    break;
                case ProtocolVersion.RRP:
                    // Same Address rule as the other branches: only 2 selects 6, and every other
                    // value selects 5.
                    byte pr2 = 5;
                    if (param.Address == 2)
                        pr2 = 6;
                    tParam.Protocol = pr2;
                    Protocol.RRP.MsgAntennaConfig antMsg = new Protocol.RRP.MsgAntennaConfig((byte)param.ScanParam.Antenna, false);
                    // RRP settings are sent right away to reader pr2 - 4 (1 or 2), where
                    // Gate_GetTriggerFrame reads them; the stored frame holds only the inventory command.
                    ret = gate.Gate_PassingMessages(ProtocolVersion.RRP, (byte)(pr2 - 4), antMsg, out errStr);
                    if (!ret)
                    {
                        return false;
                    }
                    // Same TID rule as RrpTagInventory: the second option byte must be non-zero.
                    // Here, unlike there, a rejected EPC/TID configuration aborts with false.
                    bool hasTid = false;
                    if (param.ScanParam.TidParameter != null && param.ScanParam.TidParameter[1] > 0)
                    {
                        hasTid = true;
                    }
                    MsgEpcTidInventoryConfig msgConfig = new MsgEpcTidInventoryConfig(hasTid, false);
                    ret = gate.Gate_PassingMessages(ProtocolVersion.RRP, (byte)(pr2 - 4), msgConfig, out errStr);
                    if (!ret)
                    {
                        return false;
                    }
                    // The stored frame is the continuous or the single inventory command, matching
                    // IsLoop; Gate_GetTriggerFrame recovers IsLoop from these bytes.
                    if (param.ScanParam.IsLoop)
                    {
                        Protocol.RRP.MsgTagInventory msgRrpInventory = new Protocol.RRP.MsgTagInventory((UInt16)0);
                        tParam.ConfigData = msgRrpInventory.TransmitterData;
                    }
                    else
                    {
                        MsgTagInventory_Single msgInventory_Single = new MsgTagInventory_Single();
                        tParam.ConfigData = msgInventory_Single.TransmitterData;
                    }
                    break;
            }
            // LRP is excluded because its settings already went straight to the device. Its result
            // is that of the last LRP call made, so when the work-reader query returns null and no
            // TID is requested, nothing is sent and false is returned. Other protocol values send
            // tParam with none of its fields set by this method.
            if (param.Protocol != ProtocolVersion.LRP)
            {
                ret = gate.Gate_SetTriggerFrame(tParam, out errStr);
            }
            return ret;
        }
        /// <summary>
        /// 查询闸机触发帧配置
        /// </summary>
        /// <param name="protocolNum">查询协议</param>
        /// <param name="errStr">返回错误描述</param>
        public TriggerFrameParameter Gate_GetTriggerFrame(byte protocolNum, out string errStr)
        {
            // Rebuilds the caller-facing TriggerFrameParameter from the frame stored in the gate.
            // A null reply returns this object with only its default fields.
            TriggerFrameParameter ret = new TriggerFrameParameter();
            Gate_TriggerFrameParameter res = gate.Gate_GetTriggerFrame(protocolNum, out errStr);
            if (res != null)
            {
                byte protocol = res.Protocol;
                // Decodes the numbering written by Gate_SetTriggerFrame. A number outside 1-6
                // leaves ret's fields at their defaults.
                switch (protocol)
                {
                    case 1:
                    case 2:
                        ret.Protocol = ProtocolVersion.CRP;
                        ret.Address = 1;
                        if (res.Protocol == 2)
                        {
                            ret.Address = 2;
                        }
                        ret.ScanParam = new ScanTagParameter();
                        // At least nine bytes are needed so that, after the five leading and two
                        // trailing bytes are dropped, the antenna and loop bytes exist. A shorter
                        // frame returns the protocol and address with an empty ScanParam.
                        if (res.ConfigData == null || res.ConfigData.Length < 9)
                        {
                            break;
                        }
                        // data1 is the frame minus its first five and last two bytes. For a
                        // 12-byte frame it holds bytes 5-9: antenna, loop flag, then three option
                        // bytes.
                        byte[] data1 = new byte[res.ConfigData.Length - 7];
                        Array.Copy(res.ConfigData, 5, data1, 0, data1.Length);
                        ret.ScanParam.Antenna = data1[0];
                        ret.ScanParam.IsLoop = data1[1] == 1 ? true : false;
                        // Options follow as tagged entries: 0x01 is a 2-byte big-endian length
                        // plus select bytes, 0x02 is two TID bytes, and 0x03 is three user-data
                        // bytes. An unknown tag, or an entry longer than what remains, moves index
                        // to the end, which stops parsing but keeps the options already read.
                        if (data1.Length > 2)
                        {
                            int index = 2;
                            do
                            {
                                switch (data1[index])
                                {
                                    case 0x01:
                                        if (index + 3 > data1.Length)
                                        {
                                            index = data1.Length;
                                            break;
                                        }
                                        // For example, the entry {0x01, 0x00, 0x04, a, b, c, d}
                                        // gives length 4 and SelectTagParameter {a, b, c, d}, and
                                        // index advances 3 + 4 = 7 bytes.
                                        int selectLength = (data1[index + 1] << 8) + (data1[index + 2]);
                                        if (index + 3 + selectLength > data1.Length)
                                        {
                                            index = data1.Length;
                                            break;
                                        }
                                        ret.ScanParam.SelectTagParameter = new byte[selectLength];
                                        index += 3;
                                        Array.Copy(data1, index, ret.ScanParam.SelectTagParameter, 0, ret.ScanParam.SelectTagParameter.Length);
                                        index += ret.ScanParam.SelectTagParameter.Length;
                                        break;
                                    case 0x02:
                                        if (index + 3 > data1.Length)
                                        {
                                            index = data1.Length;
                                            break;
                                        }
                                        // For example, with data1 = {ant, 1, 0x02, 0x00, 0x06},
                                        // TidParameter becomes {0x00, 0x06} and index reaches 5,
                                        // ending the loop.
                                        ret.ScanParam.TidParameter = new byte[] { data1[index + 1], data1[index + 2] };
                                        index += 3;
                                        break;
                                    case 0x03:
                                        if (index + 4 > data1.Length)
                                        {
                                            index = data1.Length;
                                            break;
                                        }
                                        ret.ScanParam.UserDataParameter = new byte[] { data1[index + 1], data1[index + 2], data1[index + 3] };
                                        index += 4;
                                        break;
                                    default:
                                        index = data1.Length;
                                        break;
                                }
                            } while (index < data1.Length);
                        }
                        break;
                    // LRP frames carry no scan settings, so they are read back from the device:
                    // the antenna mask from the work-reader table, and TID from the reader.
                    case 3:
                    case 4:
                        ret.Protocol = ProtocolVersion.LRP;
                        ret.Address = 1;
                        if (res.Protocol == 4)
                        {
                            ret.Address = 2;
                        }
                        ret.ScanParam = new ScanTagParameter();
                        ret.ScanParam.Antenna = 0;
                        //获取工作天线
                        byte[] workRead = Gate_GetWorkReader(out errStr);
                        if (workRead != null)
                        {
                            byte[] working1 = workRead;
                            if (ret.Address == 1)
                            {
                                // Reverses the slot encoding in Gate_SetTriggerFrame: each slot
                                // value below 4 sets that antenna bit and 0xFF slots are skipped,
                                // so {0, 0xFF, 2, 0xFF} gives mask 0x05. The length check stops at
                                // a short reply instead of throwing.
                                for (int i = 3; i <= 6 && i < working1.Length; i++)
                                {
                                    if (working1[i] < 4)
                                        ret.ScanParam.Antenna += (byte)(1 << working1[i]);
                                }
                            }
                            else if (ret.Address == 2)
                            {
                                for (int i = 7; i <= 10 && i < working1.Length; i++)
                                {
                                    if (working1[i] < 4)
                                        ret.ScanParam.Antenna += (byte)(1 << working1[i]);
                                }
                            }
                        }
                        //查询TID使能状态
                        FastTidQuery msg1 = new FastTidQuery();
                        // A rejected query leaves TidParameter null. An open fast-TID mode is
                        // reported as the fixed option {0x00, 0x06}, not as the bytes originally
                        // configured.
                        if (gate.Gate_PassingMessages(ProtocolVersion.LRP, ret.Address, msg1, out errStr))
                        {
                            if (msg1.ReceivedMessage.IsOpen) ret.ScanParam.TidParameter = new Byte[] { 0x00, 0x06 };
                        }
                        Gate_ManualInventory msgTrigger = new Gate_ManualInventory(true);
                        res.ConfigData = msgTrigger.TransmitterData;
                        break;
                    case 5:
                    case 6:
                        ret.Protocol = ProtocolVersion.RRP;
                        ret.Address = 1;
                        if (res.Protocol == 6)
                        {
                            ret.Address = 2;
                        }
                        ret.ScanParam = new ScanTagParameter();
                        // IsLoop is true only when the stored frame has more than four bytes and
                        // byte 4 equals 0x82; a null or short frame reads as single inventory.
                        ret.ScanParam.IsLoop = res.ConfigData != null && res.ConfigData.Length > 4 && res.ConfigData[4] == 0x82;
                        // Antenna and TID were sent to the reader by Gate_SetTriggerFrame rather
                        // than stored in the frame, so they are queried from reader 1 or 2 here. A
                        // rejected query leaves that field at its default.
                        Protocol.RRP.MsgAntennaQuery msgRead1 = new Protocol.RRP.MsgAntennaQuery();
                        Log.Debug("查询天线");
                        if (gate.Gate_PassingMessages(ProtocolVersion.RRP, ret.Address, msgRead1, out errStr))
                        {
                            // Only the low byte of the reported antenna value is kept.
                            ret.ScanParam.Antenna = (byte)(msgRead1.ReceivedMessage.Antenna & 0xFF);
                            Log.Debug("天线号：" + ret.ScanParam.Antenna.ToString("X2"));
                        }
                        MsgEpcTidInventoryQuery msg = new MsgEpcTidInventoryQuery();
                        if (gate.Gate_PassingMessages(ProtocolVersion.RRP, ret.Address, msg, out errStr))
                        {
                            if (msg.ReceivedMessage.IsEnable) ret.ScanParam.TidParameter = new Byte[] { 0x00, 0x06 };
                        }
                        break;
                }
            }

            return ret;
        }
        /// <summary>
        /// 查询闸机触发帧配置
        /// </summary>
        /// <param name="protocol">查询协议</param>
        /// <param name="errStr">返回错误描述</param>
        public byte[] Gate_GetTriggerFrameBuff(byte protocol, out string errStr)
        {
            // Returns the stored command bytes without decoding them, or null when the gate
            // returns no frame.
            byte[] ret = null;
            Gate_TriggerFrameParameter res = gate.Gate_GetTriggerFrame(protocol, out errStr);
            if (res != null)
            {
                ret = res.ConfigData;
            }

            return ret;
        }
        /// <summary>
        /// 获取功率列表
        /// </summary>
        /// <param name="errStr">返回错误描述</param>
        public Dictionary<byte, Dictionary<byte, byte>> Gate_GetPowerList(out string errStr)
        {
            return gate.GetPowerList(out errStr);
        }
        /// <summary>
        /// 配置功率列表
        /// </summary>
        /// <param name="powerList">功率参数</param>
        /// <param name="errStr">返回错误描述</param>
        public bool Gate_SetPowerList(Dictionary<byte, Dictionary<byte, byte>> powerList, out string errStr)
        {
            return gate.SetPowerList(powerList, out errStr);
        }
        /// <summary>
        /// 添加标签
        /// </summary>
        /// <param name="status">灰名单 = 1,  黑名单 = 2, 白名单 = 3, 统计区 = 4, 特殊区 = 5 </param>
        public bool Gate_TagAdd(byte[] epc, byte status, out string errStr)
        {
            return gate.TagAdd(epc, status, out errStr);
        }
        /// <summary>
        /// 删除标签
        /// </summary>
        /// <param name="flag">0 - EPC精确匹配， 1 - EPC开头匹配， 2 - 删除所有</param>
        public bool Gate_TagDelete(byte[] epc, byte flag, out string errStr)
        {
            return gate.TagDelete(epc, flag, out errStr);
        }
        /// <summary>
        /// 修改标签权限
        /// </summary>
        /// <param name="flag">0 - EPC精确匹配， 1 - EPC开头匹配</param>
        /// <param name="status">灰名单 = 1,  黑名单 = 2, 白名单 = 3, 统计区 = 4, 特殊区 = 5 </param>
        public bool Gate_TagUpdate(byte[] epc, byte flag, byte status, out string errStr)
        {
            return gate.TagUpdate(epc, flag, status, out errStr);
        }
        /// <summary>
        /// 清标签
        /// </summary>
        public bool Gate_TagClean(out string errStr)
        {
            // The restart runs only when cleaning succeeded. On that path both errStr and the
            // result come from the restart; otherwise the clean's failure is returned as is.
            bool ret = gate.TagClean(out errStr);
            return ret && gate.Gate_Ctrb_Restart(out errStr);
        }
    }
}
