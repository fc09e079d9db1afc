using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI
{
    /// <summary>
    /// 门禁接口
    /// </summary>
    interface IGate
    {
        /// <summary>
        /// 门禁连接状态
        /// </summary>
        bool IsConnected { get; }
        /// <summary>
        /// 门禁名称
        /// </summary>
        string GateName { get; set; }
        /// <summary>
        /// 门禁的通讯端口
        /// </summary>
        IPort CommPort { get; set; }
        /// <summary>
        /// 门禁通讯协议
        /// </summary>
        ProtocolVersion ProtocolVer { get; set; }

        /// <summary>
        /// 门禁中天线控制器与读写器的通讯协议
        /// </summary>
        ProtocolVersion ReaderProtocolVer { get; set; }
        /// <summary>
        /// 门禁中第1个读写器是否启用
        /// </summary>
        bool Reader1Enable { get; set; }
        /// <summary>
        /// 门禁中第2个读写器是否启用
        /// </summary>
        bool Reader2Enable { get; set; }

        /// <summary>
        /// RFID标签数据上报事件
        /// </summary>
        event TagDataReceivedHandle OnTagDataReceived;
        /// <summary>
        /// 红外触发状态上报事件
        /// </summary>
        event RxdIrTriggerStateHandle OnRxdIrTriggerState;
        /// <summary>
        /// 进出状态事件
        /// </summary>
        event RxdInOutStateHandle OnRxdInOutState;
        /// <summary>
        /// 门禁GPI触发状态上报事件
        /// </summary>
        event RxdGpiTriggerStateHandle OnRxdGpiTriggerState;
        /// <summary>
        /// 门禁盘点上报事件
        /// </summary>
        event GateRxdBuffDataReceivedHandle OnGateBuffTagDataReceived;
        /// <summary>
        /// 触发标签数据上报事件
        /// </summary>
        event TriggerRxdDataStateHandle OnTriggerRxdDataState;

        /// <summary>
        /// 连接门禁设备
        /// </summary>
        /// <returns>连接提成功标识，true-成功，false-失败</returns>
        bool Connect();

        /// <summary>
        /// 断开门禁连接
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Sends msg through the gate to the device at address, using protocol pVer.
        /// </summary>
        bool   Gate_PassingMessages(ProtocolVersion pVer, byte address, IMessage msg, out string errStr);
        /// <summary>
        /// 设置EAS
        /// </summary>
        /// <param name="param">EAS参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_SetEas(EasParameter param, out string errStr);

        /// <summary>
        /// 获取EAS
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>EAS参数</returns>
        EasParameter Gate_GetEas(out string errStr);

        /// <summary>
        /// 设置工作读写器
        /// </summary>
        /// <param name="param">工作读写器参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_SetWorkReader(Byte[] param, out string errStr);

        /// <summary>
        /// 获取工作读写器
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>工作读写器参数</returns>
        Byte[] Gate_GetWorkReader(out string errStr);

        /// <summary>
        /// 设置红外延时
        /// </summary>
        /// <param name="sec">延时时间</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_SetIrDelay(byte sec, out string errStr);

        /// <summary>
        /// 获取红外延时
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>延时时间</returns>
        byte Gate_GetIrDelay(out string errStr);

        /// <summary>
        /// 手动盘点控制
        /// </summary>
        /// <param name="isStart">启动/关闭标签盘点</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>控制成功标识:true-成功，false-失败</returns>
        bool Gate_ManualInventory(bool isStart,out string errStr);

        /// <summary>
        /// 设置标签盘存模式
        /// </summary>
        /// <param name="param">标签盘存模式参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_SetInventoryMode(GateInventoryModeParameter param, out string errStr);

        /// <summary>
        /// 获取标签盘存模式
        /// </summary>
        /// <param name="address">天线控制器485地址</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>标签盘存模式参数</returns>
        GateInventoryModeParameter Gate_GetInventoryMode(byte address, out string errStr);

        /// <summary>
        /// 设置人流量统计参数
        /// </summary>
        /// <param name="param">人流量统计参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_SetPeopleCount(Gate_PeopleCountParameter param, out string errStr);

        /// <summary>
        /// 获取人流量统计参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>人流量统计</returns>
        Gate_PeopleCountParameter Gate_GetPeopleCount(out string errStr);

        /// <summary>
        /// 设置标签数据缓存模式
        /// </summary>
        /// <param name="bufMode">标签数据缓存模式</param>
        /// <param name="errStr">错误信息</param>
        bool Gate_SetBufMode(Gate_BufModeInfo bufMode, out string errStr);

        /// <summary>
        /// 获取标签数据缓存模式
        /// </summary>
        /// <param name="errStr">错误信息</param>
        Gate_BufModeInfo Gate_GetBufMode(out string errStr);

        /// <summary>
        /// 设置TCP客户端参数
        /// </summary>
        /// <param name="param">TCP客户端参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_SetReaderClient(Gate_ReaderClientParameter param, out string errStr);

        /// <summary>
        /// 获取TCP客户端参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>TCP客户端参数</returns>
        Gate_ReaderClientParameter Gate_GetReaderClient(out string errStr);

        /// <summary>
        /// 设置GPO状态
        /// </summary>
        /// <param name="port">端口号</param>
        /// <param name="level">GPO状态</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_SetGpo(byte port, byte level, out string errStr);

        /// <summary>
        /// 获取GPI状态
        /// </summary>
        /// <param name="port">端口号</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>GPI状态列表</returns>
        Dictionary<byte, byte> Gate_GetGpi(byte port, out string errStr);

        /// <summary>
        /// 设置GPI触发参数
        /// </summary>
        /// <param name="param">GPI触发参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_SetGpiTrigger(Gate_GpiTriggerParameter param, out string errStr);

        /// <summary>
        /// 获取GPI触发参数
        /// </summary>
        /// <param name="port">端口</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>GPI触发参数</returns>
        Gate_GpiTriggerParameter Gate_GetGpiTrigger(byte port, out string errStr);

        /// <summary>
        /// 设置触发帧
        /// </summary>
        /// <param name="param">触发帧参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_SetTriggerFrame(Gate_TriggerFrameParameter param, out string errStr);

        /// <summary>
        /// 获取触发帧参数
        /// </summary>
        /// <param name="protocol">协议类型</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>触发帧</returns>
        Gate_TriggerFrameParameter Gate_GetTriggerFrame(byte protocol, out string errStr);

        /// <summary>
        /// 门禁远程重启
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>重启成功标识:true-成功，false-失败</returns>
        bool Gate_Ctrb_Restart(out string errStr);

        /// <summary>
        /// 设置UTC时间
        /// </summary>
        /// <param name="utc">UTC时间</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_Ctrb_SetUtcTime(DateTime utc, out string errStr);

        /// <summary>
        /// 获取UTC时间
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>获取的UTC时间</returns>
        DateTime Gate_Ctrb_GetUtcTime(out string errStr);

        /// <summary>
        /// 天线控制器链接确认
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>连接确认成功标识:true-成功，false-失败</returns>
        bool Gate_Ctrb_LinkConfirm(out string errStr);

        /// <summary>
        /// 设置MAC地址
        /// </summary>
        /// <param name="mac">MAC地址</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_Ctrb_SetMac(byte[] mac, out string errStr);

        /// <summary>
        /// 获取MAC地址
        /// </summary>
        /// <param name="errStr">错误信息</param>
        byte[] Gate_Ctrb_GetMac(out string errStr);

        /// <summary>
        /// 设置IP参数
        /// </summary>
        /// <param name="ipParam">IP参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_Ctrb_SetIP(Gate_IpParameter ipParam, out string errStr);

        /// <summary>
        /// 获取IP参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>IP参数</returns>
        Gate_IpParameter Gate_Ctrb_GetIP(out string errStr);

        /// <summary>
        /// 恢复默认参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>恢复默认参数成功标识:true-成功，false-失败</returns>
        bool Gate_Ctrb_DefaultParam(out string errStr);

        /// <summary>
        /// 天线控制器模块类型设置
        /// </summary>
        /// <param name="protocol">协议类型</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>设置成功标识:true-成功，false-失败</returns>
        bool Gate_Ctrb_SetModuleType(ProtocolVersion protocol, out string errStr);

        /// <summary>
        /// 查询天线控制器模块类型
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>模块类型</returns>
        ProtocolVersion Gate_Ctrb_GetModuleType( out string errStr);

        /// <summary>
        /// 固件升级
        /// </summary>
        /// <param name="package">固件升级包参数</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>固件升级包发送成功标识:true-成功，false-失败</returns>
        bool Gate_Ctrb_UpdataApp(Gate_CtrbUpdataAppPackage package, out string errStr);

        /// <summary>
        /// 软件版本查询
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>读写器软件版本</returns>
        string Gate_CtrbVersionQuery(out string errStr);

        /// <summary>
        /// 添加标签白名单
        /// </summary>
        /// <param name="epc">EPC号</param>
        /// <param name="status">标签状态</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>添加成功标识:true-成功，false-失败</returns>
        bool TagAdd(byte[] epc, byte status, out string errStr);

        /// <summary>
        /// 删除标签白名单
        /// </summary>
        /// <param name="epc">EPC号</param>
        /// <param name="flag">删除标识</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>删除成功标识:true-成功，false-失败</returns>
        bool TagDelete(byte[] epc, byte flag, out string errStr);

        /// <summary>
        /// 修改标签白名單
        /// </summary>
        /// <param name="tid">TID号</param>
        /// <param name="flag">修改标识</param>
        /// <param name="status">状态</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>修改成功标识:true-成功，false-失败</returns>
        bool TagUpdate(byte[] tid, byte flag, byte status, out string errStr);

        /// <summary>
        /// 清空标签白名单
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>清空成功标识:true-成功，false-失败</returns>
        bool TagClean(out string errStr);

        /// <summary>
        /// Power lists keyed first by an outer byte, then by an inner byte for each entry.
        /// </summary>
        Dictionary<byte, Dictionary<byte, byte >> GetPowerList(out string errStr);
        bool SetPowerList(Dictionary<byte,Dictionary<byte,byte>> powerList, out string errStr);

    }
}
