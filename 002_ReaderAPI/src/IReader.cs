using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI
{
    /// <summary>
    /// 串口波特率定义
    /// </summary>
    public enum BaudRate:int
    {
        /// <summary>
        /// 9600bps
        /// </summary>
        R9600=0,
        /// <summary>
        /// 19200bps
        /// </summary>
        R19200 = 1,
        /// <summary>
        /// 115200bps
        /// </summary>
        R115200 = 2,
        /// <summary>
        /// 230400bps
        /// </summary>
        R230400 = 3, 
        /// <summary>
        /// 460800bps
        /// </summary>
        R460800 = 4,
        /// <summary>
        /// 38400bps
        /// </summary>
        R38400 = 5,
        /// <summary>
        /// 57600bps
        /// </summary>
        R57600 = 6,
        /// <summary>
        /// 921600bps
        /// </summary>
        R921600 = 7
    }

    /// <summary>
    /// RFID读写器标签数据上报委托定义
    /// </summary>
    /// <param name="gateName">读写器名称</param>
    /// <param name="tagData">RFID标签数据信息</param>
    public delegate void TagDataReceivedHandle(string gateName, RxdTagData tagData);

    /// <summary>
    /// RFID门禁标签数据上报委托定义
    /// </summary>
    /// <param name="gateName">门禁名称</param>
    /// <param name="tagData">RFID标签数据信息</param>
    public delegate void GateRxdBuffDataReceivedHandle(string gateName, Gate_RxdBuffData tagData);

    /// <summary>
    /// RFID门禁红外状态数据上报委托定义
    /// </summary>
    /// <param name="gateName">门禁名称</param>
    /// <param name="irState">RFID门禁红外触发状态数据信息</param>
    public delegate void RxdIrTriggerStateHandle(string gateName, Dictionary<byte, bool> irState);

    //<summary>
    //门禁GPI触发状态数据委托定义
    //</summary>
    //<param name="gateName">门禁名称</param>
    //<param name="GpiState">门禁Gpi触发状态信息</param>
    public delegate void RxdGpiTriggerStateHandle(string gateName, Gate_GpiTriggerStateParameter gpiState);

    /// <summary>
    /// RFID门禁进出状态上报委托定义
    /// </summary>
    /// <param name="gateName">门禁名称</param>
    /// <param name="state">RFID门禁进出状态数据信息</param>
    public delegate void RxdInOutStateHandle(string gateName, Gate_InOutStateParameter state);

    /// <summary>
    /// 触发上报委托定义
    /// </summary>
    /// <param name="gateName">门禁名称</param>
    /// <param name="state">触发上报</param>
    public delegate void TriggerRxdDataStateHandle(string gateName, Gate_TriggerRxdDataStateParameter state);

    /// <summary>
    /// 射频信号自动调校数据上报委托定义
    /// </summary>
    /// <param name="gateName">读写器名称</param>
    /// <param name="rfAjustData">射频信号调校数据</param>
    public delegate void RxdRFSignalTestHandle(string gateName, RxdRFSignalTest rfAjustData);
    /// <summary>
    /// 标准读写器接口
    /// </summary>
    interface IReader
    {
        /// <summary>
        /// 读写器连接状态
        /// </summary>
        bool IsConnected { get; }
        /// <summary>
        /// 读写器名称
        /// </summary>
        string ReaderName { get; set; }
        /// <summary>
        /// 读写器的通讯端口
        /// </summary>
        IPort CommPort { get; set; }
        /// <summary>
        /// 读写器通讯协议
        /// </summary>
        ProtocolVersion ProtocolVer { get; set; }
        /// <summary>
        /// 读写器盘存参数
        /// </summary>
        ReaderAPI.EntityClass.InventoryParam inventoryParam { get; set; }
        /// <summary>
        /// 模块组号
        /// </summary>
        byte Group { get; set; }
        /// <summary>
        /// RFID标签数据上报事件
        /// </summary>
        event TagDataReceivedHandle OnTagDataReceived;
        /// <summary>
        /// 红外触发状态上报事件
        /// </summary>
        event RxdIrTriggerStateHandle OnRxdIrTriggerState;
        /// <summary>
        /// 触发标签数据上报事件
        /// </summary>
        event TriggerRxdDataStateHandle OnTriggerRxdDataState;
        /// <summary>
        /// 射频信号自动调校事件
        /// </summary>
        event RxdRFSignalTestHandle OnRFSignalAdjust;
        /// <summary>
        /// 掉线事件
        /// </summary>
        event BrokenConnetHandle OnBrokenConnect;

        /// <summary>
        /// 连接读写器
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>连接成功标识，true-成功，false-失败</returns>
        bool Connect(out string errStr);

        /// <summary>
        /// 断开读写器连接
        /// </summary>
        /// <param name="errStr">错误信息</param>
        void Disconnect(out string errStr);

        /// <summary>
        /// 重置读写器
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>重置成功标识，true-成功，false-失败</returns>
        bool ResetReader(out string errStr);

        /// <summary>
        /// 查询读写器信息
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>读写器信息</returns>
        ReaderInfo ReaderInfoQuery(out string errStr);

        /// <summary>
        /// 查询读写器软件版本
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>读写器软件版本</returns>
        ReaderInfo FirmwareVersionQuery(out string errStr);

        /// <summary>
        /// 获取读写器网络参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>网络参数</returns>
        IpParameter GetIpParameter(out string errStr);
       
        /// <summary>
        /// 设置读写器网络参数
        /// </summary>
        /// <param name="ipParam">网络参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识，true-成功，false-失败</returns>
        bool SetIpParameter(IpParameter ipParam, out string errStr);

        /// <summary>
        /// 获取读写器串口波特率
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>波特率</returns>
        BaudRate GetComParameter(out string errStr);
       
        /// <summary>
        /// 设置读写器串口波特率
        /// </summary>
        /// <param name="baudRate">波特率</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置串口参数成功标识，true-成功，false-失败</returns>
        bool SetComParameter(BaudRate baudRate, out string errStr);

        /// <summary>
        /// 获取读写器通讯参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>通讯参数</returns>
        RS485Parameter GetRS485Parameter(out string errStr);

        /// <summary>
        /// 设置读写器通讯参数
        /// </summary>
        /// <param name="param">通讯参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识，true-成功，false-失败</returns>
        bool SetRS485Parameter(RS485Parameter param, out string errStr);
        
        /// <summary>
        /// 设置读写器485地址
        /// </summary>
        /// <param name="address">485地址</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识，true-成功，false-失败</returns>
        bool SetReaderAddress(byte address, out string errStr);
        
        /// <summary>
        /// 获取功率列表
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>功率列表</returns>
        Dictionary<byte, byte> GetPowerList(out string errStr);

        /// <summary>
        /// 设置功率列表
        /// </summary>
        /// <param name="powerList">功率列表</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识，true-成功，false-失败</returns>
        bool SetPowerList(Dictionary<byte, byte> powerList, out string errStr);

        /// <summary>
        /// 获取读写器频率参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>频率参数</returns>
        FrequencyParameter GetFrequency(out string errStr);

        /// <summary>
        /// 设置读写器频率参数
        /// </summary>
        /// <param name="freqParam">频率参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识，true-成功，false-失败</returns>
        bool SetFrequencyBand(FrequencyParameter freqParam, out string errStr);

        /// <summary>
        /// 设置读写器频率参数
        /// </summary>
        /// <param name="freqParam">频率参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识，true-成功，false-失败</returns>
        bool SetFrequency(FrequencyParameter freqParam, out string errStr);
        
        /// <summary>
        /// 设置读写器盘存模式参数
        /// </summary>
        /// <param name="param">读写器盘存模式参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识，true-成功，false-失败</returns>
        bool SetInventoryMode(GateInventoryModeParameter param, out string errStr);

        /// <summary>
        /// 获取读写器盘存模式参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>读写器盘存模式参数</returns>
        GateInventoryModeParameter GetInventoryMode(out string errStr);

        /// <summary>
        /// 读卡器心跳
        /// </summary>
        /// <param name="msgSerialNumber">消息流水号</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>读卡器心跳成功标识，true-成功，false-失败</returns>
        bool KeepAlive(int msgSerialNumber, out string errStr);

        /// <summary>
        /// 查询读写器功能
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>读写器功能</returns>
        RfidCapabilityQueryResponse GetRfidCapability(out string errStr);

        /// <summary>
        /// 扫描EPC号
        /// </summary>
        /// <param name="antenna">天线号(0-3)</param>
        /// <param name="isLoop">是否循环执行标识</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>扫描EPC号成功标识，true-成功，false-失败</returns>
        bool ScanEPC(uint antenna, bool isLoop, out string errStr);

        /// <summary>
        /// 扫描TID号
        /// </summary>
        /// <param name="antenna">天线号(0-3)</param>
        /// <param name="isLoop">是否循环执行标识</param>
        /// <param name="maxLenght">读取TID长度(字节)</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>扫描TID号成功标识，true-成功，false-失败</returns>
        bool ScanTID(uint antenna, bool isLoop, byte maxLenght, out string errStr);
        
        /// <summary>
        /// 扫描标签用户区数据
        /// </summary>
        /// <param name="antenna">天线号(0-3)</param>
        /// <param name="isLoop">是否循环执行标识</param>
        /// <param name="maxLenght">读取用户区数据长度(字节)</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>扫描标签用户区数据成功标识，true-成功，false-失败</returns>
        bool ScanUserData(uint antenna, bool isLoop, byte maxLenght, out string errStr);
       
        /// <summary>
        /// 标签盘点
        /// </summary>
        /// <param name="param">标签盘点参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>标签盘点成功标识，true-成功，false-失败</returns>
        bool TagInventory(ScanTagParameter param, out string errStr);

        /// <summary>
        /// 6BTag盘点
        /// </summary>
        /// <param name="param">盘点参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>6BTag盘点成功标识，true-成功，false-失败</returns>
        bool Inventory6BTag(ScanTagParameter param, out string errStr);

        /// <summary>
        /// 写标签参数
        /// </summary>
        /// <param name="param">写标签参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>写标签成功标识，true-成功，false-失败</returns>
        bool WriteTag(WriteTagParameter param, out string errStr);

        /// <summary>
        /// 锁定标签
        /// </summary>
        /// <param name="param">锁定标签参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>锁定标签成功标识，true-成功，false-失败</returns>
        bool LockTag(LockTagParameter param, out string errStr);

        /// <summary>
        /// 杀死标签
        /// </summary>
        /// <param name="param">杀死标签参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>杀死标签成功标识，true-成功，false-失败</returns>
        bool KillTag(KillTagParameter param, out string errStr);

        /// <summary>
        /// 设置EPC基带参数
        /// </summary>
        /// <param name="paramList">EPC基带参数列表</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识，true-成功，false-失败</returns>
        bool SetEpcBasebandParameter(Dictionary<EpcBasebandParam, byte> paramList, out string errStr);

        /// <summary>
        /// 获取EPC基带参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>EPC基带参数</returns>
        Dictionary<EpcBasebandParam, byte> GetEpcBasebandParameter(out string errStr);

        /// <summary>
        /// 停止读写器工作
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>停止成功标识，true-成功，false-失败</returns>
        bool Stop(out string errStr);

        /// <summary>
        /// 获取GPI状态
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>GPI状态</returns>
        Dictionary<byte, byte> GetGpiLevel(out string errStr);

        /// <summary>
        /// 设置GPO状态
        /// </summary>
        /// <param name="gpoLevel">GPO状态列表</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识，true-成功，false-失败</returns>
        bool SetGpoLevel(Dictionary<byte, byte> gpoLevel, out string errStr);

        /// <summary>
        /// GPI触发上报配置
        /// </summary>
        /// <param name="param">GPI触发上报参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>配置成功标识，true-成功，false-失败</returns>
        bool GpiTriggerConfig(Gate_GpiTriggerParameter param, out string errStr);

        /// <summary>
        /// 查询GPI触发上报配置
        /// </summary>
        /// <param name="port">端口号</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>GPI触发上报配置</returns>
        Gate_GpiTriggerParameter GpiTriggerQuery(byte port, out string errStr);

        /// <summary>
        /// 配置触发帧参数
        /// </summary>
        /// <param name="param">触发帧参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>配置成功标识，true-成功，false-失败</returns>
        bool Gate_SetTriggerFrame(Gate_TriggerFrameParameter param, out string errStr);

        /// <summary>
        /// 查询触发帧参数
        /// </summary>
        /// <param name="protocol">协议类型</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>触发帧参数</returns>
        Gate_TriggerFrameParameter Gate_GetTriggerFrame(byte protocol, out string errStr);

        /// <summary>
        /// 读标签数据
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>RFID标签数据</returns>
        RxdTagData ReadTag(ReadTagParameter param, out string errStr);

        /// <summary>
        /// 固件升级
        /// </summary>
        /// <param name="package">升级包参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>升级包发送成功标识，true-成功，false-失败</returns>
        bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr);

        /// <summary>
        /// 基带软件升级
        /// </summary>
        /// <param name="package">升级包参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>升级包发送成功标识，true-成功，false-失败</returns>
        bool BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr);

        /// <summary>
        /// EPC过滤
        /// </summary>
        /// <param name="epc">EPC</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>EPC过滤成功标识，true-成功，false-失败</returns>
        bool EpcMatch(byte[] epc, out string errStr);
        
        /// <summary>
        /// 设置韦根协议参数
        /// </summary>
        /// <param name="param">韦根协议参数</param>
        /// <param name="errStr">错误信息</param>
        bool SetWGParameter(Gate_WGParameter param, out string errStr);

        /// <summary>
        /// 获取韦根协议参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        Gate_WGParameter GetWGParameter(out string errStr);

        /// <summary>
        /// 设置标签重复上报控制参数
        /// </summary>
        /// <param name="repeatTime">两次上报之间的时间间隔</param>
        /// <param name="rssi">信号强度</param>
        bool SetTagReportParamter(ushort repeatTime,byte rssi, out string errStr);

        /// <summary>
        /// 查询标签重复上报控制参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        TagReportParameter GetTagReportParamter(out string errStr);

        /// <summary>
        /// 切换模块组
        /// </summary>
        /// <param name="group">模块组号</param>
        /// <param name="errStr">出错信息</param>
        /// <returns>切换成功标识</returns>
        bool SwitchModuleGroup(byte group, out string errStr);

        /// <summary>
        /// 获取模块组号
        /// </summary>
        /// <param name="errStr">出错信息</param>
        int  GetModuleGroup( out string errStr);
        
        /// <summary>
        /// 设置当前天线射频通道载波
        /// </summary>
        /// <param name="ant">天线号</param>
        /// <param name="freq">频点号</param>
        /// <param name="errStr">出错信息</param>
        /// <returns>设置成功标识</returns>
        bool SetRFCarrier(uint ant, byte  freq, out string errStr);

        /// <summary>
        /// 获取驻波比
        /// </summary>
        /// <param name="ant">天线号</param>
        /// <param name="freq">频点号</param>
        /// <param name="errStr">出错信息</param>
        SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr);

        /// <summary>
        /// 设置通道选择器通道数量
        /// </summary>
        /// <param name="portnum">通道数量</param>
        /// <param name="errStr">出错信息</param>
        /// <returns>设置成功标识</returns>
        bool SetReaderPortNum(byte portnum, out string errStr);

        /// <summary>
        /// 设置转动盘参数
        /// </summary>
        /// <param name="speed">转速</param>
        /// <param name="angle">角度</param>
        /// <param name="errStr">出错信息</param>
        /// <returns>设置成功标识</returns>
        bool SetRotateParam(byte speed, int angle, out string errStr);

        /// <summary>
        /// 设置自动校准参数
        /// </summary>
        /// <param name="subfreq">子频段数量</param>
        /// <param name="power">最高功率（单位dbm）</param>
        /// <param name="offset">功率基准值</param>
        /// <param name="errStr">出错信息</param>
        bool SetPowerAjustParam(byte subfreq, byte power, byte offset, byte state, out string errStr);

        /// <summary>
        /// 获取自动校准参数的状态控制字
        /// </summary> 
        /// <param name="subfreq">子频段数量</param>
        /// <param name="power">最高功率</param>
        /// <param name="errStr">出错信息</param>
        byte GetPowerAjustParam(byte subfreq, byte power, out string errStr);

        /// <summary>
        /// 射频门限检测
        /// </summary>
        /// <param name="ant">天线号</param>
        /// <param name="freq">频点</param>
        /// <param name="errStr">出错信息</param>
        RFSignalTest RFSignalTest(uint ant, byte freq, out string errStr);

        /// <summary>
        /// 射频门限自动检测
        /// </summary>
        /// <param name="ant">天线号</param>
        /// <param name="startfreq">起始频率index</param>
        /// <param name="endfreq">终止频率index</param>
        /// <param name="loop">循环执行标志</param>
        /// <param name="errStr">出错信息</param>
        bool RFSignalAutoTest(uint ant, ushort startfreq,ushort endfreq,bool loop, out string errStr);

        /// <summary>
        /// 设置调校的RSSI阈值
        /// </summary>
        /// <param name="errStr">出错信息</param>
        bool SetRSSIAjustParam(ushort rssi, out string errStr);

        /// <summary>
        /// 获取调校的RSSI阈值
        /// </summary>
        /// <param name="errStr">出错信息</param>
        ushort GetRSSIAjustParam(out string errStr);

        /// <summary>
        /// 设置空闲模式参数
        /// </summary>
        /// <param name="param">参数</param>
        /// <param name="errStr">出错信息</param>
        bool SetIdelModeParam(IdelModeParam param, out string errStr);

        /// <summary>
        /// 获取空闲模式参数
        /// </summary>
        /// <param name="errStr">出错信息</param>
        IdelModeParam GetIdelModeParam(out string errStr);

        /// <summary>
        /// 设置天线频率停留时间 
        /// </summary>
        bool SetKeepTimeParam(KeepTimeParam param, out string errStr);

        /// <summary>
        /// 获取天线频率停留时间
        /// </summary>
        KeepTimeParam GetKeepTimeParam(out string errStr);

        /// <summary>
        /// 设置产商设备代码
        /// </summary>
        /// <param name="devicecode">16进制32字节</param>
        bool SetDeviceCode(string devicecode, out string errStr);

        /// <summary>
        /// 获取产商设备代码
        /// </summary>
        string GetDeviceCode(out string errStr);

        /// <summary>
        /// 设置蜂鸣器工作模式
        /// </summary>
        /// <param name="mode">0 实时控制 1 断连控制</param>
        /// <param name="errStr">出错信息</param>
        bool SetBuzzerMode(byte mode,out string errStr);
        

        /// <summary>
        /// 设置蜂鸣器状态
        /// </summary>
        /// <param name="state">0关闭  1 打开 </param>
        /// <param name="mode">0 慢  1快</param>
        /// <param name="errStr">出错信息</param>
        bool SetBuzzer(byte state,byte mode, out string errStr);

        /// <summary>
        /// 用于RRP切换服务端模式
        /// </summary>
        bool ConnectAsServer();

        /// <summary>
        /// 设置读写器协议
        /// </summary>
        /// <param name="protocol">协议类型</param>
        /// <param name="errStr">出错信息</param>
        bool SetProtocolType(ProtocolVersion protocol, out string errStr);

        /// <summary>
        /// 获取读写器协议
        /// </summary>
        /// <param name="errStr">出错信息</param>
        ReaderAPI.ProtocolVersion GetProtocolType(out string errStr);
        
    }
}
