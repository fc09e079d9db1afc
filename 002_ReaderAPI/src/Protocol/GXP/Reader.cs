using System;
using System.Collections.Generic;
using System.Threading;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GXP
{
    class Reader : BaseReader, IReader
    {
        private Object lockStInventory = new Object();
        private SingleTagInventoryInfo stInventory;
        private InventoryParam inventoryparam = new InventoryParam();
        /// <summary>
        /// Set to true once a power list with at least 16 entries or a capability reply with at
        /// least 16 antennas has been seen. It is never reset. While it is true, kill, lock, write
        /// and ReadTag also pass a port number taken from bits 8 and up of Antenna.
        /// </summary>
        private bool is16Port;
        #region ctor
        public Reader()
            : base()
        {

        }
        public Reader(String readerName, IPort commPort)
            : base(readerName, commPort)
        {
            OnMessageNotificationReceived += Reader_OnMessageNotificationReceived;
        }

        public Reader(String readerName)
            : base(readerName)
        {
            OnMessageNotificationReceived += Reader_OnMessageNotificationReceived;
        }
        #endregion

        #region 非Reader类接口的事件
        void Reader_OnMessageNotificationReceived(ReaderAPI.Core.BaseReader reader, ReaderAPI.Core.IMessageNotification msg)
        {
            // On an RS-485 bus several readers share the line. Frames addressed to a different
            // reader address are ignored here before any handling.
            if (reader.CommPort is Rs485Port && msg is MessageFrame)
            {
                Byte addr = ((Rs485Port)reader.CommPort).Address;
                Byte targetAddr = ((MessageFrame)msg).address;
                if (addr != targetAddr)
                    return;
            }

            // Keep-alive frames from the reader are echoed straight back. The handler falls
            // through to the type checks below, which will not match a keep-alive.
            if (msg is MsgRxdKeepAlive)
            {
                MsgRxdKeepAlive keepalive = msg as MsgRxdKeepAlive;
                keepalive.IsReturn = false;
                base.Send(keepalive);
            }

            if (msg is MsgRxdTagData)
            {

                RxdTagData tagData = new RxdTagData();
                MsgRxdTagData data = msg as MsgRxdTagData;
                tagData.Antenna = data.ReceivedMessage.Antenna;
                tagData.EPC = data.ReceivedMessage.EPC;
                tagData.RSSI = data.ReceivedMessage.RSSI;
                tagData.TID = data.ReceivedMessage.TID;
                tagData.UserData = data.ReceivedMessage.UserData;

                // When ReadTag is waiting (stInventory set), the report goes to it instead of the
                // event. If stInventory is set but ev is null, the report is dropped.
                if (stInventory != null)
                {
                    if (stInventory.ev != null)
                    {
                        stInventory.TagData = tagData;
                        stInventory.ev.Set();
                    };
                }
                else
                {
                    if (OnTagDataReceived != null)
                        OnTagDataReceived(reader.ReaderName, tagData);
                }
            }
            else if (msg is MsgRxdRFSignalTest)
            {
                MsgRxdRFSignalTest tReceivedRFSignalTest = msg as MsgRxdRFSignalTest;
                if (this.OnRFSignalAdjust != null)
                {
                    OnRFSignalAdjust(reader.ReaderName, tReceivedRFSignalTest.ReceivedMessage.RFSignalAdjust);
                }
            }
            else if (msg is MsgGpiTriggerStart)
            {
                if (this.OnTriggerRxdDataState != null)
                {
                    Gate_TriggerRxdDataStateParameter state = new Gate_TriggerRxdDataStateParameter();
                    // The GPI port enum is cast through int to byte, so Channel carries the enum's
                    // numeric value.
                    state.Channel = (byte)(int)(msg as MsgGpiTriggerStart).GpiPort;
                    state.IsStart = true;
                    OnTriggerRxdDataState(reader.ReaderName, state);
                }
            }
            else if (msg is MsgGpiTriggerStop)
            {
                if (this.OnTriggerRxdDataState != null)
                {
                    Gate_TriggerRxdDataStateParameter state = new Gate_TriggerRxdDataStateParameter();
                    state.Channel = (byte)(int)(msg as MsgGpiTriggerStop).GpiPort;
                    state.IsStart = false;
                    OnTriggerRxdDataState(reader.ReaderName, state);
                }
            }

        }
        #endregion

        #region IReader接口成员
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

        Boolean IReader.IsConnected
        {
            get
            {
                return base.IsConnected;
            }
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

        String IReader.ReaderName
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
        public event TagDataReceivedHandle OnTagDataReceived;


        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;


        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;


        public event RxdRFSignalTestHandle OnRFSignalAdjust;

        event BrokenConnetHandle IReader.OnBrokenConnect
        {
            add  { OnBrokenConnectReceived += value; }
            remove { OnBrokenConnectReceived -= value; }
        }
        /// <summary>
        /// Group stays 0, and the setter ignores assigned values.
        /// </summary>
        Byte group = 0;
        public Byte Group
        {
            get
            {
                return group;
            }
            set
            {               
            }
        }
        #endregion

        /// <summary>
        /// Connection errors are caught and returned in errStr. The return value is the state of
        /// IsConnected after the attempt, not whether an exception occurred.
        /// </summary>
        public Boolean Connect(out String errStr)
        {
            errStr = "";
            try
            {
                base.Connect();
            }
            catch (Exception e)
            {
                errStr = e.Message;
            }
            return this.IsConnected;
        }

        public void Disconnect(out String errStr)
        {
            errStr = "";
            try
            {
                base.Disconnect();
            }
            catch (Exception e)
            {
                errStr = e.Message;
            }
        }

        /// <summary>
        /// Any frame sent over an RS-485 port is marked as RS-485 and stamped with the port's
        /// address before it goes out, so callers never set these themselves.
        /// </summary>
        public override Boolean Send(IMessage msg)
        {
            // A null message is rejected with false instead of reaching the base send.
            if (msg == null) return false;
            if (msg is MessageFrame && this.CommPort != null && this.CommPort is Rs485Port)
            {
                ((MessageFrame)msg).IsRS485 = true;
                ((MessageFrame)msg).address = ((Rs485Port)this.CommPort).Address;
            }
            return base.Send(msg);
        }

        /// <summary>
        /// Detaches the notification handler that the named-reader constructors attached.
        /// </summary>
        ~Reader()
        {
            OnMessageNotificationReceived -= Reader_OnMessageNotificationReceived;
        }




        /// <summary>
        /// 读取阅读器信息方法,调用该方法会返回与阅读器相关的信息
        /// </summary>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>读取到的阅读器信息, 若异常则返回空的阅读器信息</returns>
        public ReaderInfo ReaderInfoQuery(out String errStr)
        {
            ReaderInfo tReadInfo = new ReaderInfo();
            MsgBaseBandVersionQuery tMsgRfidReaderInfo = new MsgBaseBandVersionQuery();
            errStr = "";
            // On failure the returned ReaderInfo is a new, empty object, and the reason is in
            // errStr.
            if (this.Send(tMsgRfidReaderInfo))
            {
                tReadInfo.Version = tMsgRfidReaderInfo.ReceivedMessage.Version;
            }
            else
                errStr = tMsgRfidReaderInfo.ErrInfo;
            return tReadInfo;
        }



        public BaudRate GetComParameter(out String errStr)
        {
            errStr = "";
            // If the query fails, the caller still gets R115200, with the reason in errStr.
            BaudRate curBaudRate = BaudRate.R115200;
            MsgComParamQuery tMsgComParamQuery = new MsgComParamQuery();

            if (this.Send(tMsgComParamQuery))
            {
                curBaudRate = tMsgComParamQuery.ReceivedMessage.BaudRate;
            }
            else
            {
                errStr = tMsgComParamQuery.ErrInfo;
            }

            return curBaudRate;
        }

        /// <summary>
        /// 获取功率列表
        /// </summary>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>返回功率列表</returns>
        public Dictionary<Byte, Byte> GetPowerList(out String errStr)
        {
            errStr = "";
            Dictionary<Byte, Byte> PowerList = new Dictionary<byte, byte>();

            MsgPowerQuery tMsgPowerQuery = new MsgPowerQuery();

            if (this.Send(tMsgPowerQuery))
            {
                PowerList = tMsgPowerQuery.ReceivedMessage.PowerList;
                // Receiving 16 or more power entries switches later tag commands to the 16-port
                // form. See is16Port.
                if (PowerList.Count >= 16)
                {
                    is16Port = true;
                }
            }
            else
            {
                errStr = tMsgPowerQuery.ErrInfo;
            }

            return PowerList;
        }

        /// <summary>
        /// 设置功率列表
        /// </summary>
        /// <param name="powerList">天线号->功率值的字典</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若设置成功则返回true, 否则返回false</returns>
        public Boolean SetPowerList(Dictionary<Byte, Byte> powerList, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            MsgPowerConfig tMsgPowerConfig = new MsgPowerConfig(powerList);

            if (!this.Send(tMsgPowerConfig))
            {
                // When the reader did reply, its result byte is formatted as two hex digits, for
                // example 5 becomes "05". It is then passed to getErrInfo before ErrInfo is read.
                // Without a reply, ErrInfo is used as the send left it.
                if (tMsgPowerConfig.ReceivedMessage != null)
                    tMsgPowerConfig.getErrInfo(tMsgPowerConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgPowerConfig.ErrInfo;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// 杀标签
        /// </summary>
        /// <param name="param">杀标签参数</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功，返回true, 否则返回false</returns>
        public Boolean KillTag(KillTagParameter param, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            KillTagParameter tKillTagParameter = new KillTagParameter();
            tKillTagParameter.Antenna = (Byte)(param.Antenna);
            tKillTagParameter.KillPassword = param.KillPassword; ;
            tKillTagParameter.SelectTagParameter = param.SelectTagParameter;

            MsgKillTag tMsgKillTag;
            if (is16Port)
            {
                // For example, Antenna 0x0305 gives antPort 0x03, while the Byte cast above keeps
                // 0x05. With a 32-bit Antenna the shift can leave up to 24 bits, and the mask and
                // ushort cast keep the low 16 of them.
                ushort antPort = (ushort)((param.Antenna >> 8) & 0xFFFF);
                tMsgKillTag = new MsgKillTag(tKillTagParameter, antPort);
            }
            else
            {
                tMsgKillTag = new MsgKillTag(tKillTagParameter);
            }
            if (!this.Send(tMsgKillTag))
            {
                if (tMsgKillTag.ReceivedMessage != null)
                    tMsgKillTag.getErrInfo(tMsgKillTag.ReceivedMessage.KillResult.ToString("X2"));
                errStr = tMsgKillTag.ErrInfo;
                retBool = false;
            }
            return retBool;
        }
        /// <summary>
        /// 锁标签
        /// </summary>
        /// <param name="param">锁标签的参数</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功则返回true, 否则返回false</returns>
        public Boolean LockTag(LockTagParameter param, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            LockTagParameter tLockTagParameter = new LockTagParameter();
            tLockTagParameter.Antenna = (Byte)(param.Antenna);
            tLockTagParameter.LockMemory = param.LockMemory;
            tLockTagParameter.LockType = param.LockType;
            tLockTagParameter.SelectTagParameter = param.SelectTagParameter;
            tLockTagParameter.AccessPassword = param.AccessPassword;
            MsgLockTag tMsgLockTag;
            if (is16Port)
            {
                ushort antPort = (ushort)((param.Antenna >> 8) & 0xFFFF);
                tMsgLockTag = new MsgLockTag(tLockTagParameter, antPort);
            }
            else
            {
                tMsgLockTag = new MsgLockTag(tLockTagParameter);
            }
            if (!this.Send(tMsgLockTag))
            {
                if (tMsgLockTag.ReceivedMessage != null)
                    tMsgLockTag.getErrInfo(tMsgLockTag.ReceivedMessage.WriteResult.ToString("X2"));
                errStr = tMsgLockTag.ErrInfo;
                retBool = false;
            }

            return retBool;
        }
        /// <summary>
        /// 扫描EPC
        /// </summary>
        /// <param name="antenna">天线号</param>
        /// <param name="isLoop">是否为循环扫描， true为循环扫描， false为单次扫描</param>
        public Boolean ScanEPC(UInt32 antenna, Boolean isLoop, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            ScanTagParameter param = new ScanTagParameter();
            param.Antenna = antenna;
            param.IsLoop = isLoop;

            MsgTagInventory msgInventory = new MsgTagInventory(param);
            if (!this.Send(msgInventory))
            {
                if (msgInventory.ReceivedMessage != null)
                    msgInventory.getErrInfo(msgInventory.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = msgInventory.ErrInfo;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// 扫描TID
        /// </summary>
        /// <param name="antenna">天线号</param>
        /// <param name="isLoop">是否为循环扫描， true为循环扫描， false为单次扫描</param>
        /// <param name="maxLenght">TID的最大长度</param>
        public Boolean ScanTID(UInt32 antenna, Boolean isLoop, Byte maxLenght, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            ScanTagParameter param = new ScanTagParameter();
            param.Antenna = antenna;
            param.IsLoop = isLoop;
            // The first byte is 0x00 and the second is the maximum TID length. ReadTag builds the
            // same two-byte layout, which it leaves zero-initialised before setting the length.
            param.TidParameter = new Byte[2] { 0x00, maxLenght };

            MsgTagInventory msgInventory = new MsgTagInventory(param);
            if (!this.Send(msgInventory))
            {
                if (msgInventory.ReceivedMessage != null)
                    msgInventory.getErrInfo(msgInventory.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = msgInventory.ErrInfo;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// 扫描用户区数据
        /// </summary>
        /// <param name="antenna">天线号</param>
        /// <param name="isLoop">是否为循环扫描， true为循环扫描， false为单次扫描</param>
        /// <param name="maxLenght">用户区数据的最大长度</param>
        public Boolean ScanUserData(UInt32 antenna, Boolean isLoop, Byte maxLenght, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            ScanTagParameter param = new ScanTagParameter();
            param.Antenna = antenna;
            param.IsLoop = isLoop;
            // Two start address bytes (word 0), then the maximum user data length.
            param.UserDataParameter = new Byte[3] { 0x00, 0x00, maxLenght };

            MsgTagInventory msgInventory = new MsgTagInventory(param);
            if (!this.Send(msgInventory))
            {
                if (msgInventory.ReceivedMessage != null)
                    msgInventory.getErrInfo(msgInventory.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = msgInventory.ErrInfo;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// 设置串口号和波特率
        /// </summary>
        /// <param name="baudRate">设置的波特率</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若设置成功返回true, 否则返回false</returns>
        public Boolean SetComParameter(BaudRate baudRate, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            MsgComParamConfig tMsgComParamConfig = new MsgComParamConfig(baudRate);

            if (!this.Send(tMsgComParamConfig))
            {
                if (tMsgComParamConfig.ReceivedMessage != null)
                    tMsgComParamConfig.getErrInfo(tMsgComParamConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgComParamConfig.ErrInfo;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// 设置协议的基当参数
        /// </summary>
        /// <param name="paramList">协议参数项->值的字典列表</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功则返回true, 否则返回false</returns>
        public Boolean SetEpcBasebandParameter(Dictionary<EpcBasebandParam, Byte> paramList, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            // Only parameters whose enum value lies between 1 and 4 inclusive are forwarded.
            // Others are silently left out of the frame. An input with none of them sends an empty
            // list.
            Dictionary<EpcBasebandParam, Byte> paramList_18k6c = new Dictionary<EpcBasebandParam, Byte>();
            foreach (EpcBasebandParam key in paramList.Keys)
            {
                if ((int)key >= 1 && (int)key <= 4)
                {
                    paramList_18k6c.Add(key, paramList[key]);
                }
            }

            MsgEpcBasebandParameterConfig tMsgEpcBasebandParameterConfig = new MsgEpcBasebandParameterConfig(paramList_18k6c);
            if (!this.Send(tMsgEpcBasebandParameterConfig))
            {
                if (tMsgEpcBasebandParameterConfig.ReceivedMessage != null)
                    tMsgEpcBasebandParameterConfig.getErrInfo(tMsgEpcBasebandParameterConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgEpcBasebandParameterConfig.ErrInfo;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// 设置IP参数
        /// </summary>
        /// <param name="ipParam">IP参数</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若设置成功则返回true, 否则返回false</returns>
        public Boolean SetIpParameter(IpParameter ipParam, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            // A fresh IpParameter is built with only IP, Subnet and Gateway, so no other fields of
            // the caller's object reach the message.
            MsgIpParamConfig tMsgIpParamConfig = new MsgIpParamConfig(new IpParameter { IP = ipParam.IP, Subnet = ipParam.Subnet, Gateway = ipParam.Gateway });

            if (!this.Send(tMsgIpParamConfig))
            {
                if (tMsgIpParamConfig.ReceivedMessage != null)
                    tMsgIpParamConfig.getErrInfo(tMsgIpParamConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgIpParamConfig.ErrInfo;
                retBool = false;
            }

            return retBool;
        }

        /// <summary>
        /// 阅读器会停止当前指令
        /// </summary>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功则返回true, 否则返回false</returns>
        public Boolean Stop(out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            MsgStop tMsgStop = new MsgStop();

            if (!this.Send(tMsgStop))
            {
                if (tMsgStop.ReceivedMessage != null)
                    tMsgStop.getErrInfo(tMsgStop.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgStop.ErrInfo;
                retBool = false;
            }

            return retBool;
        }

        /// <summary>
        /// EPC盘点标签,此函数实际调用的是对EPC区的TagInventory
        /// </summary>
        /// <param name="param">扫描参数</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功则返回true, 否则返回false</returns>
        public Boolean TagInventory(ScanTagParameter param, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";
            // The parameter is copied field by field, so the message keeps its own object. The
            // fields copied are Antenna, IsLoop, TID, user-data, select and reserve settings.
            ScanTagParameter scanTagParam = new ScanTagParameter() { Antenna = param.Antenna, IsLoop = param.IsLoop, TidParameter = param.TidParameter, UserDataParameter = param.UserDataParameter, SelectTagParameter = param.SelectTagParameter, ReserveParameter = param.ReserveParameter };
            MsgTagInventory tMsgTagInventory = new MsgTagInventory(scanTagParam);

            if (!this.Send(tMsgTagInventory))
            {
                if (tMsgTagInventory.ReceivedMessage != null)
                    tMsgTagInventory.getErrInfo(tMsgTagInventory.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgTagInventory.ErrInfo;
                retBool = false;
            }

            return retBool;
        }


        /// <summary>
        /// 扫描6B标签
        /// </summary>
        /// <param name="param">扫描参数</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功则返回true, 否则返回false</returns>
        public Boolean Inventory6BTag(ScanTagParameter param, out String errStr)
        {
            errStr = "";
            return true;
        }

        /// <summary>
        /// EPC匹配
        /// </summary>
        /// <param name="epc">epc数据</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功则返回true, 否则返回false</returns>
        public Boolean EpcMatch(byte[] epc, out String errStr)
        {
            errStr = "";
            return true;
        }

        /// <summary>
        /// 写标签
        /// </summary>
        /// <param name="param">写标签参数</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功则返回true, 否则返回false</returns>
        public Boolean WriteTag(WriteTagParameter param, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";


            WriteTagParameter writeTagParam = new WriteTagParameter()
            {
                Antenna = param.Antenna,
                MemoryBank = param.MemoryBank,
                MemoryBankPtr = param.MemoryBankPtr,
                WriteData = param.WriteData,
                SelectTagParameter = param.SelectTagParameter,
                AccessPassword = param.AccessPassword,
                BlockWriteParameter = param.BlockWriteParameter
            };
            MsgWriteTag tMsgWriteTag;
            if (is16Port)
            {
                ushort antenna = (ushort)((param.Antenna >> 8) & 0xFFFF);
                tMsgWriteTag = new MsgWriteTag(writeTagParam, antenna);
            }
            else
            {
                tMsgWriteTag = new MsgWriteTag(writeTagParam);
            }


            if (!this.Send(tMsgWriteTag))
            {
                if (tMsgWriteTag.ReceivedMessage != null)
                    tMsgWriteTag.getErrInfo(tMsgWriteTag.ReceivedMessage.WriteResult.ToString("X2"));
                errStr = tMsgWriteTag.ErrInfo;
                retBool = false;
            }

            return retBool;
        }


        /// <summary>
        /// 获取阅读器的epc基当参数
        /// </summary>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功，则返回epc基当参数编号->值的字典, 若异常，返回空字典</returns>
        public Dictionary<EpcBasebandParam, Byte> GetEpcBasebandParameter(out String errStr)
        {
            errStr = "";
            // The result is a fresh dictionary. It stays empty when the query fails.
            Dictionary<EpcBasebandParam, Byte> tParams = new Dictionary<EpcBasebandParam, Byte> { };
            MsgEpcBasebandParameterQuery tMsgEpcBasebandParameterQuery = new MsgEpcBasebandParameterQuery();

            if (this.Send(tMsgEpcBasebandParameterQuery))
            {
                Dictionary<EpcBasebandParam, Byte> paramDic = tMsgEpcBasebandParameterQuery.ReceivedMessage.ParamList;
                foreach (EpcBasebandParam key in paramDic.Keys)
                {
                    tParams.Add(key, paramDic[key]);
                }
            }
            else
            {
                errStr = tMsgEpcBasebandParameterQuery.ErrInfo;
            }

            return tParams;
        }

        /// <summary>
        /// 获取IP参数
        /// </summary>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功，则返回IP参数, 若异常，返回空的IP参数</returns>
        public IpParameter GetIpParameter(out String errStr)
        {
            errStr = "";
            IpParameter ipParam = new IpParameter();

            MsgIpParamQuery tMsgIpParamQuery = new MsgIpParamQuery();

            if (this.Send(tMsgIpParamQuery))
            {
                IpParameter tIpParam = tMsgIpParamQuery.ReceivedMessage.IpParam;
                ipParam.IP = tIpParam.IP;
                ipParam.Subnet = tIpParam.Subnet;
                ipParam.Gateway = tIpParam.Gateway;
            }
            else
            {
                errStr = tMsgIpParamQuery.ErrInfo;
            }

            return ipParam;
        }


        public RfidCapabilityQueryResponse GetRfidCapability(out String errStr)
        {
            errStr = "";
            RfidCapabilityQueryResponse tRfidCapabilityQueryResponse = new RfidCapabilityQueryResponse();

            MsgRfidCapabilityQuery tMsgRfidCapabilityQuery = new MsgRfidCapabilityQuery();

            if (this.Send(tMsgRfidCapabilityQuery))
            {
                tRfidCapabilityQueryResponse.AntennaCount = tMsgRfidCapabilityQuery.ReceivedMessage.AntennaCount;
                // A reported AntennaCount of 16 or more also enables the 16-port form. See
                // is16Port.
                if (tRfidCapabilityQueryResponse.AntennaCount >= 16)
                {
                    is16Port = true;
                }
                tRfidCapabilityQueryResponse.FreqList = tMsgRfidCapabilityQuery.ReceivedMessage.FreqList;
                tRfidCapabilityQueryResponse.MaxPower = tMsgRfidCapabilityQuery.ReceivedMessage.MaxPower;
                tRfidCapabilityQueryResponse.MinPower = tMsgRfidCapabilityQuery.ReceivedMessage.MinPower;
                tRfidCapabilityQueryResponse.RfidProtocolList = tMsgRfidCapabilityQuery.ReceivedMessage.RfidProtocolList;
            }
            else
            {
                errStr = tMsgRfidCapabilityQuery.ErrInfo;
            }

            return tRfidCapabilityQueryResponse;
        }

        /// <summary>
        /// 保持连接
        /// </summary>
        /// <param name="msgSerialNumber">消息序列号</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功返回true, 否则返回false</returns>
        public Boolean KeepAlive(Int32 msgSerialNumber, out String errStr)
        {
            errStr = "";
            Int32 responseMsgSn = 0;

            MsgKeepAlive tMsgKeepAlive = new MsgKeepAlive(msgSerialNumber);

            if (this.Send(tMsgKeepAlive))
            {
                responseMsgSn = tMsgKeepAlive.ReceivedMessage.MsgSerialNumber;
            }
            else
            {
                errStr = tMsgKeepAlive.ErrInfo;
            }

            // Success means the reader echoed the same serial number that was sent.
            return msgSerialNumber == responseMsgSn;
        }

        /// <summary>
        /// 软件复位
        /// </summary>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功，返回true, 否则返回false</returns>
        public Boolean ResetReader(out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            // Unlike most setters here, no reader result byte is translated. errStr holds ErrInfo
            // exactly as the send left it.
            MsgReaderReset tMsgReaderReset = new MsgReaderReset();
            if (!this.Send(tMsgReaderReset))
            {
                errStr = tMsgReaderReset.ErrInfo;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// 设置阅读器的地址
        /// </summary>
        /// <param name="address">阅读器的地址</param>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功，则返回true, 否则返回false</returns>
        public Boolean SetReaderAddress(Byte address, out String errStr)
        {
            // This reader does not support the command, so the method always fails with a fixed
            // message.
            errStr = "不支持的指令";
            return false;
        }

        public Dictionary<Byte, Byte> GetGpiLevel(out String errStr)
        {
            errStr = "";
            Dictionary<Byte, Byte> tGpiLevel = new Dictionary<byte, byte>();

            MsgGpiQuery tMsgGpiQuery = new MsgGpiQuery();
            if (this.Send(tMsgGpiQuery))
            {
                foreach (GpioParameter gpiState in tMsgGpiQuery.ReceivedMessage.GpiParams)
                {
                    // Only ports 1 to 4 are reported, keyed 1 to 4, with 1 for High and 0
                    // otherwise. Any other port in the reply is skipped.
                    switch (gpiState.Port)
                    {
                        case GpioParameter.GpioPort.Port1:
                            tGpiLevel.Add(1, (Byte)(gpiState.Level == GpioParameter.GpioLevel.High ? 1 : 0));
                            break;
                        case GpioParameter.GpioPort.Port2:
                            tGpiLevel.Add(2, (Byte)(gpiState.Level == GpioParameter.GpioLevel.High ? 1 : 0));
                            break;
                        case GpioParameter.GpioPort.Port3:
                            tGpiLevel.Add(3, (Byte)(gpiState.Level == GpioParameter.GpioLevel.High ? 1 : 0));
                            break;
                        case GpioParameter.GpioPort.Port4:
                            tGpiLevel.Add(4, (Byte)(gpiState.Level == GpioParameter.GpioLevel.High ? 1 : 0));
                            break;
                    }
                }
            }
            else
            {
                errStr = tMsgGpiQuery.ErrInfo;
            }
            return tGpiLevel;
        }

        public Boolean SetGpoLevel(Dictionary<Byte, Byte> gpoLevel, out String errStr)
        {
            Boolean retBool = false;
            errStr = "";

            List<GpioParameter> gpoParamList = new List<GpioParameter>();
            foreach (Byte key in gpoLevel.Keys)
            {
                GpioParameter gpoParam = new GpioParameter();
                // Keys are 1-based port numbers, so key 1 maps to the enum value 0. The level byte
                // is cast directly to GpioLevel.
                gpoParam.Port = (GpioParameter.GpioPort)(key - 1);
                gpoParam.Level = (GpioParameter.GpioLevel)gpoLevel[key];
                gpoParamList.Add(gpoParam);
            }

            MsgGpoConfig tMsgGpoConfig = new MsgGpoConfig(gpoParamList);

            if (this.Send(tMsgGpoConfig))
            {
                retBool = true;
            }
            else
            {
                if (tMsgGpoConfig.ReceivedMessage != null)
                    tMsgGpoConfig.getErrInfo(tMsgGpoConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgGpoConfig.ErrInfo;
                retBool = false;
            }

            return retBool;
        }

        public RxdTagData ReadTag(ReadTagParameter param, out String errStr)
        {
            errStr = "";
            RxdTagData tagData = null;

            ScanTagParameter p = new ScanTagParameter();
            p.Antenna = param.Antenna;
            p.IsLoop = false;
            p.SelectTagParameter = param.SelectTagParameter;
            // Only TID and User banks add read parameters. Any other bank sends a plain single EPC
            // inventory.
            switch (param.MemoryBank)
            {
                case MemoryBank.TIDMemory:
                    p.TidParameter = new Byte[2];
                    p.TidParameter[1] = param.MemoryBankLen;
                    break;
                case MemoryBank.UserMemory:
                    p.UserDataParameter = new Byte[3];
                    // The 16-bit word pointer is split big-endian. For example, pointer 0x0123
                    // becomes bytes 0x01 and 0x23, followed by the length.
                    p.UserDataParameter[0] = (Byte)(param.MemoryBankPtr >> 8);
                    p.UserDataParameter[1] = (Byte)(param.MemoryBankPtr & 0xFF);
                    p.UserDataParameter[2] = param.MemoryBankLen;
                    break;
            }


            MsgTagInventory tMsgTagInventory;
            if (is16Port)
            {
                ushort antPort = (ushort)((param.Antenna >> 8) & 0xFFFF);
                tMsgTagInventory = new MsgTagInventory(p, antPort);
            }
            else
            {
                tMsgTagInventory = new MsgTagInventory(p);
            }

            // Only one ReadTag runs at a time, because stInventory is a single shared slot. While
            // it is non-null, the notification handler routes tag reports here instead of raising
            // OnTagDataReceived.
            lock (lockStInventory)
            {
                stInventory = new SingleTagInventoryInfo();
                stInventory.ev = new AutoResetEvent(false);

                // The send result is not checked here. Success is judged only by whether a tag
                // report arrives within the wait below.
                this.Send(tMsgTagInventory);
                // Waits up to 1000 ms for the handler to set ev. It returns false if no tag
                // answered in time or the send failed.
                if (stInventory.ev.WaitOne(1000, true))
                {
                    tagData = stInventory.TagData;
                    // Clearing ev while stInventory stays non-null makes the handler drop any
                    // further reports from this inventory. They are not stored and not passed to
                    // OnTagDataReceived.
                    stInventory.ev = null;

                    // The 200 ms pause keeps that dropping state in place so late reports from the
                    // same read are swallowed. Only after it do reports flow to OnTagDataReceived
                    // again.
                    Thread.Sleep(200);
                    stInventory = null;
                }
                else
                {
                    // On timeout the slot is cleared at once, so any late report goes to
                    // OnTagDataReceived.
                    stInventory = null;
                    if (tMsgTagInventory.ReceivedMessage != null)
                        tMsgTagInventory.getErrInfo(tMsgTagInventory.ReceivedMessage.ConfigResult.ToString("X2"));
                    errStr = tMsgTagInventory.ErrInfo;
                }
            }
            return tagData;
        }

        /// <summary>
        /// 读取当前频段
        /// </summary>
        public FrequencyParameter GetFrequency(out String errStr)
        {
            errStr = "";
            FrequencyArea area = FrequencyArea.FCC;
            MsgFrequencyBandQuery tMsgFrequencyBandQuery = new MsgFrequencyBandQuery();

            // A failed band query is ignored. The band then stays FCC, while errStr reflects only
            // the frequency query below.
            if (this.Send(tMsgFrequencyBandQuery))
            {
                area = tMsgFrequencyBandQuery.ReceivedMessage.FrequencyBand;
            }

            FrequencyParameter freqParam = null;
            MsgFrequencyQuery tMsgFrequencyQuery = new MsgFrequencyQuery();

            if (this.Send(tMsgFrequencyQuery))
            {
                freqParam = tMsgFrequencyQuery.ReceivedMessage.FrequencyParam;
                // The band from the first query is merged into the returned frequency parameters.
                // The result is null when the frequency query fails.
                freqParam.FrequencyBand = area;
            }
            else
            {
                errStr = tMsgFrequencyQuery.ErrInfo;
            }

            return freqParam;
        }

        public Boolean SetFrequency(FrequencyParameter freqParam, out String errStr)
        {
            Boolean retBool = false;
            errStr = "";
            // The band is configured first, with a 2000 ms timeout. The frequency list is sent
            // only if the band was accepted, so a band failure leaves the frequencies unchanged.
            MsgFrequencyBandConfig tMsgFrequencyBandConfig = new MsgFrequencyBandConfig(freqParam.FrequencyBand);
            tMsgFrequencyBandConfig.Timeout = 2000;
            if (this.Send(tMsgFrequencyBandConfig))
            {
                MsgFrequencyConfig tMsgFrequencyConfig = new MsgFrequencyConfig(freqParam);
                
                if (this.Send(tMsgFrequencyConfig))
                {
                    retBool = true;
                }
                else
                {
                    if (tMsgFrequencyConfig.ReceivedMessage != null)
                        tMsgFrequencyConfig.getErrInfo(tMsgFrequencyConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                    errStr = tMsgFrequencyConfig.ErrInfo;
                }
            }
            else
            {
                if (tMsgFrequencyBandConfig.ReceivedMessage != null)
                    tMsgFrequencyBandConfig.getErrInfo(tMsgFrequencyBandConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgFrequencyBandConfig.ErrInfo;
            }
            return retBool;
        }

        public Boolean SetFrequencyBand(FrequencyParameter freqParam, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";
            MsgFrequencyBandConfig tMsgFrequencyBandConfig = new MsgFrequencyBandConfig(freqParam.FrequencyBand);
            tMsgFrequencyBandConfig.Timeout = 2000;
            if (!this.Send(tMsgFrequencyBandConfig))
            {
                if (tMsgFrequencyBandConfig.ReceivedMessage != null)
                    tMsgFrequencyBandConfig.getErrInfo(tMsgFrequencyBandConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgFrequencyBandConfig.ErrInfo;
                retBool = false;
            }
            return retBool;
        }

        public bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            Boolean retBool = true;
            errStr = "";

            MsgFirmwareUpgrade tMsgFirmwareUpgrade = new MsgFirmwareUpgrade(package);

            if (!this.Send(tMsgFirmwareUpgrade))
            {
                if (tMsgFirmwareUpgrade.ReceivedMessage != null)
                    tMsgFirmwareUpgrade.getErrInfo(tMsgFirmwareUpgrade.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgFirmwareUpgrade.ErrInfo;
                retBool = false;
            }
            return retBool;
        }


        public Boolean BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            MsgBasebandUpgrade tMsgBasebandUpgrade = new MsgBasebandUpgrade(package);
            // The baseband upgrade uses a 1000 ms timeout with IsReturn set, so Send waits for the
            // reader's reply before its success is judged.
            tMsgBasebandUpgrade.Timeout = 1000;
            tMsgBasebandUpgrade.IsReturn = true;
            if (!this.Send(tMsgBasebandUpgrade))
            {
                if (tMsgBasebandUpgrade.ReceivedMessage != null)
                    tMsgBasebandUpgrade.getErrInfo(tMsgBasebandUpgrade.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgBasebandUpgrade.ErrInfo;
                retBool = false;
            }
            return retBool;
        }


        public RS485Parameter GetRS485Parameter(out String errStr)
        {
            errStr = "";
            RS485Parameter param = null;

            MsgRS485ParamQuery tMsgRS485ParamQuery = new MsgRS485ParamQuery();
            if (this.Send(tMsgRS485ParamQuery))
            {
                param = tMsgRS485ParamQuery.ReceivedMessage.RS485Param;
            }
            else
            {
                errStr = tMsgRS485ParamQuery.ErrInfo;
            }

            return param;
        }

        public Boolean SetRS485Parameter(RS485Parameter param, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            MsgRS485ParamConfig tMsgRS485ParamConfig = new MsgRS485ParamConfig(param);


            if (!this.Send(tMsgRS485ParamConfig))
            {
                if (tMsgRS485ParamConfig.ReceivedMessage != null)
                    tMsgRS485ParamConfig.getErrInfo(tMsgRS485ParamConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgRS485ParamConfig.ErrInfo;
                retBool = false;
            }

            return retBool;
        }

        public Boolean SetWGParameter(Gate_WGParameter param, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            // The Gate_ enum values are cast by number onto WGParameter's enums. Both sets must
            // keep matching numeric values. GetWGParameter casts them back the same way.
            MsgWGParamConfig tMsgWGParamConfig = new MsgWGParamConfig(new WGParameter { isenable = (WGParameter.WGEnable)param.isenable, format = (WGParameter.WGConnFormat)param.format, transcontent = (WGParameter.TransContent)param.transcontent });


            if (!this.Send(tMsgWGParamConfig))
            {
                if (tMsgWGParamConfig.ReceivedMessage != null)
                    tMsgWGParamConfig.getErrInfo(tMsgWGParamConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgWGParamConfig.ErrInfo;
                retBool = false;
            }

            return retBool;
        }

        public Gate_WGParameter GetWGParameter(out String errStr)
        {
            errStr = "";
            Gate_WGParameter param = new Gate_WGParameter();

            MsgWGParamQuery tMsgWGParamQuery = new MsgWGParamQuery();

            if (this.Send(tMsgWGParamQuery))
            {
                WGParameter temp = tMsgWGParamQuery.ReceivedMessage.wgparam;

                param.isenable = (Gate_WGParameter.WGEnable)temp.isenable;
                param.format = (Gate_WGParameter.WGConnFormat)temp.format;
                param.transcontent = (Gate_WGParameter.TransContent)temp.transcontent;
            }
            else
            {
                errStr = tMsgWGParamQuery.ErrInfo;
            }

            return param;
        }

        public Boolean SetTagReportParamter(ushort repeatTime, Byte rssi, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            MsgTagReportParamConfig tMsgTagReportParamConfig = new MsgTagReportParamConfig(repeatTime, rssi);

            if (!this.Send(tMsgTagReportParamConfig))
            {
                if (tMsgTagReportParamConfig.ReceivedMessage != null)
                    tMsgTagReportParamConfig.getErrInfo(tMsgTagReportParamConfig.ReceivedMessage.ConfigResult.ToString("X2"));
                errStr = tMsgTagReportParamConfig.ErrInfo;
                retBool = false;
            }

            return retBool;
        }


        public TagReportParameter GetTagReportParamter(out String errStr)
        {
            TagReportParameter param = new TagReportParameter();
            errStr = "";

            MsgTagReportParamQuery tMsgTagReportParamQuery = new MsgTagReportParamQuery();

            if (this.Send(tMsgTagReportParamQuery))
            {
                param.repeatTime = tMsgTagReportParamQuery.ReceivedMessage.repeatTime;
                param.rssi = tMsgTagReportParamQuery.ReceivedMessage.rssi;

                // Filtering is reported as enabled when either the RSSI threshold or the repeat
                // time is non-zero.
                param.FilterEnable = param.rssi > 0 || param.repeatTime > 0;
            }
            else
            {
                errStr = tMsgTagReportParamQuery.ErrInfo;
            }

            return param;
        }

        /// <summary>
        /// Module groups are not supported here. Switching always returns false with an empty
        /// errStr.
        /// </summary>
        public bool SwitchModuleGroup(byte group, out string errStr)
        {
            errStr = "";
            return false;
        }

        public int GetModuleGroup(out string errStr)
        {
            errStr = "";
            return 0;
        }

        /// <summary>
        /// This sends the same baseband version query as ReaderInfoQuery and returns the same
        /// result.
        /// </summary>
        public ReaderInfo FirmwareVersionQuery(out String errStr)
        {
            ReaderInfo tReadInfo = new ReaderInfo();
            MsgBaseBandVersionQuery tMsgRfidReaderInfo = new MsgBaseBandVersionQuery();
            errStr = "";
            if (this.Send(tMsgRfidReaderInfo))
            {
                tReadInfo.Version = tMsgRfidReaderInfo.ReceivedMessage.Version;
            }
            else
                errStr = tMsgRfidReaderInfo.ErrInfo;
            return tReadInfo;
        }


        /// <summary>
        /// Inventory mode is not supported here. The setter returns false and the getter returns
        /// null, both with an empty errStr.
        /// </summary>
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

        /// <summary>
        /// The method returns true only if the send succeeds, StatusCode is Success and the
        /// reader's result byte is 0. A non-success status gives false with an empty errStr.
        /// </summary>
        public bool SetRFCarrier(uint ant, byte freq, out string errStr)
        {
            errStr = "";

            MsgCarrierWave tMsgCarrierWave = new MsgCarrierWave(ant, freq);

            if (this.Send(tMsgCarrierWave))
            {
                if (tMsgCarrierWave.StatusCode == MsgStatusCode.Success)
                {
                    return tMsgCarrierWave.ReceivedMessage.Result == 0;
                }
            }
            else
            {
                errStr = tMsgCarrierWave.ErrInfo;
            }
            return false;
        }

        /// <summary>
        /// The ant and freq arguments are not put into the query. The returned object has zero
        /// values when the query fails.
        /// </summary>
        public SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr)
        {
            SWRParameter param = new ReaderAPI.EntityClass.SWRParameter();
            errStr = "";

            MsgSWRQuery tMsgSWRQuery = new MsgSWRQuery();
            if (this.Send(tMsgSWRQuery))
            {
                if (tMsgSWRQuery.StatusCode == MsgStatusCode.Success)
                {
                    param.Forward = tMsgSWRQuery.ReceivedMessage.Forward;
                    param.Backward = tMsgSWRQuery.ReceivedMessage.BackWord;

                    // The reflection coefficient is derived from the forward and backward
                    // readings. For example, Forward 100 and Backward 0 give an exponent of 0.8 +
                    // 0.01183 × (−126.923) ≈ −0.70, so gamma ≈ 0.199.
                    double gamma = Math.Pow(10, 0.8 + 0.01183 * (param.Backward - 1.26923 * param.Forward));
                    // Continuing the example, SWR = 1.199 / 0.801 ≈ 1.50.
                    param.SWR = (1 + gamma) / (1 - gamma);
                    // Continuing the example, return loss = 20·log10(2.50 / 0.50) ≈ 14.0 dB. A
                    // gamma of 1 or more makes the SWR infinite or negative, and the log then
                    // gives infinity or NaN.
                    param.ReturnLoss = 20 * Math.Log10((param.SWR + 1.0) / (param.SWR - 1.0));
                }
                else
                    errStr = tMsgSWRQuery.ErrInfo;
            }
            else
                errStr = tMsgSWRQuery.ErrInfo;
            return param;
        }


        /// <summary>
        /// GPI triggers are not configurable here. The config method returns false and the query
        /// returns null.
        /// </summary>
        public bool GpiTriggerConfig(Gate_GpiTriggerParameter param, out String errStr)
        {
            errStr = "";
            return false;
        }

        public Gate_GpiTriggerParameter GpiTriggerQuery(byte port, out String errStr)
        {
            errStr = "";
            return null;
        }

        public bool SetPowerAjustParam(byte subfreq, byte power, byte offset, byte state, out string errStr)
        {
            bool retResult = false;
            errStr = "";
            MsgPowerAjustParamConfig tMsgPowerAjustParamConfig = new MsgPowerAjustParamConfig(subfreq, power, offset, state);
            if (this.Send(tMsgPowerAjustParamConfig))
            {
                if (tMsgPowerAjustParamConfig.StatusCode == MsgStatusCode.Success)
                {
                    retResult = true;
                }
                else
                {
                    errStr = tMsgPowerAjustParamConfig.ErrInfo;
                }
            }
            else
            {
                errStr = tMsgPowerAjustParamConfig.ErrInfo;
            }
            return retResult;
        }

        public byte GetPowerAjustParam(byte subfreq, byte power, out string errStr)
        {
            errStr = "";
            MsgPowerAjustParamQuery tMsgPowerAjustParamQuery = new MsgPowerAjustParamQuery(subfreq, power);

            if (this.Send(tMsgPowerAjustParamQuery))
            {
                // On failure this returns 0, so a zero offset cannot be told apart from an error
                // without checking errStr.
                return tMsgPowerAjustParamQuery.ReceivedMessage.Offset;
            }
            else
            {
                errStr = tMsgPowerAjustParamQuery.ErrInfo;
                return 0;
            }
        }

        public RFSignalTest RFSignalTest(uint ant, byte freq, out string errStr)
        {
            RFSignalTest rfsgnal = new RFSignalTest();
            errStr = "";
            MsgRFSignalTest tMsgRFSignalTest = new MsgRFSignalTest(ant, freq);
            if (this.Send(tMsgRFSignalTest))
            {
                // A successful send is not enough. The reader's ConfigResult must also be 0x00,
                // otherwise the result is null with ErrInfo in errStr.
                if (tMsgRFSignalTest.ReceivedMessage.ConfigResult == 0x00)
                {
                    rfsgnal.freq = tMsgRFSignalTest.ReceivedMessage.Freq;
                    rfsgnal.rssi = tMsgRFSignalTest.ReceivedMessage.RSSI;
                    return rfsgnal;
                }
                else
                    errStr = tMsgRFSignalTest.ErrInfo;
            }
            else
            {
                errStr = tMsgRFSignalTest.ErrInfo;
            }
            return null;
        }

        public bool RFSignalAutoTest(uint ant, ushort startfreq, ushort endfreq, bool loop, out string errStr)
        {
            bool deResult = false;
            errStr = "";
            MsgRFSignalAutoTest tMsgRFSignalAutoTest = new MsgRFSignalAutoTest(ant, startfreq, endfreq, loop);
            if (this.Send(tMsgRFSignalAutoTest))
            {
                if (tMsgRFSignalAutoTest.ReceivedMessage.ConfigResult == 0x00)
                {
                    deResult = true;
                }
                else
                    errStr = tMsgRFSignalAutoTest.ErrInfo;
            }
            else
            {
                errStr = tMsgRFSignalAutoTest.ErrInfo;
            }
            return deResult;
        }

        public bool SetRSSIAjustParam(ushort rssi, out string errStr)
        {
            bool deResult = false;
            errStr = "";
            MsgRSSIAjustParamConfig tMsgRSSIAjustParamConfig = new MsgRSSIAjustParamConfig(rssi);
            if (this.Send(tMsgRSSIAjustParamConfig))
            {
                if (tMsgRSSIAjustParamConfig.ReceivedMessage.ConfigResult == 0x00)
                {
                    deResult = true;
                }
                else
                    errStr = tMsgRSSIAjustParamConfig.ErrInfo;
            }
            else
            {
                errStr = tMsgRSSIAjustParamConfig.ErrInfo;
            }
            return deResult;
        }

        public ushort GetRSSIAjustParam(out string errStr)
        {
            errStr = "";
            MsgRSSIAjustParamQuery tMsgRSSIAjustParamQuery = new MsgRSSIAjustParamQuery();
            if (this.Send(tMsgRSSIAjustParamQuery))
            {
                if (tMsgRSSIAjustParamQuery.StatusCode == MsgStatusCode.Success)
                {
                    // Returns 0 on any failure. Check errStr to tell that apart from a real
                    // reading of 0.
                    return tMsgRSSIAjustParamQuery.ReceivedMessage.RSSI;
                }
                else
                    errStr = tMsgRSSIAjustParamQuery.ErrInfo;
            }
            else
            {
                errStr = tMsgRSSIAjustParamQuery.ErrInfo;
            }

            return 0;
        }

        public bool SetIdelModeParam(IdelModeParam param, out string errStr)
        {
            bool deResult = false;
            errStr = "";
            MsgIdelModeConfig tMsgIdelModeConfig = new MsgIdelModeConfig(param.IdelMode, param.IdelTime);
            if (this.Send(tMsgIdelModeConfig))
            {
                if (tMsgIdelModeConfig.ReceivedMessage.ConfigResult == 0x00)
                {
                    deResult = true;
                }
                else
                    errStr = tMsgIdelModeConfig.ErrInfo;
            }
            else
            {
                errStr = tMsgIdelModeConfig.ErrInfo;
            }
            return deResult;
        }

        public IdelModeParam GetIdelModeParam(out string errStr)
        {
            errStr = "";
            MsgIdelModeQuery tMsgIdelModeQuery = new MsgIdelModeQuery();
            if (this.Send(tMsgIdelModeQuery))
            {
                if (tMsgIdelModeQuery.StatusCode == MsgStatusCode.Success)
                {
                    // The result is null on any failure, including a non-success status after a
                    // successful send.
                    return new IdelModeParam { IdelMode = tMsgIdelModeQuery.ReceivedMessage.IdelMode, IdelTime = tMsgIdelModeQuery.ReceivedMessage.IdelTime };
                }
                else
                    errStr = tMsgIdelModeQuery.ErrInfo;
            }
            else
            {
                errStr = tMsgIdelModeQuery.ErrInfo;
            }
            return null;
        }

        public bool SetKeepTimeParam(KeepTimeParam param, out string errStr)
        {
            bool deResult = false;
            errStr = "";
            MsgKeepTimeConfig tMsgKeepTimeConfig = new MsgKeepTimeConfig(param.AntKeepTime, param.FreqKeepTime);
            if (this.Send(tMsgKeepTimeConfig))
            {
                if (tMsgKeepTimeConfig.ReceivedMessage.ConfigResult == 0x00)
                {
                    deResult = true;
                }
                else
                    errStr = tMsgKeepTimeConfig.ErrInfo;
            }
            else
            {
                errStr = tMsgKeepTimeConfig.ErrInfo;
            }
            return deResult;
        }

        public KeepTimeParam GetKeepTimeParam(out string errStr)
        {
            errStr = "";
            MsgKeepTimeQuery tMsgKeepTimeQuery = new MsgKeepTimeQuery();
            if (this.Send(tMsgKeepTimeQuery))
            {
                if (tMsgKeepTimeQuery.StatusCode == MsgStatusCode.Success)
                {
                    return new KeepTimeParam { AntKeepTime = tMsgKeepTimeQuery.ReceivedMessage.KeepTime, FreqKeepTime = tMsgKeepTimeQuery.ReceivedMessage.FreqTime };
                }
                else
                    errStr = tMsgKeepTimeQuery.ErrInfo;
            }
            else
            {
                errStr = tMsgKeepTimeQuery.ErrInfo;
            }
            return null;
        }

        public bool SetBuzzerMode(Byte mode, out string errStr)
        {
            errStr = "";
            MsgBuzzerMode tMsgKeepTimeConfig = new MsgBuzzerMode(mode);
            if (this.Send(tMsgKeepTimeConfig))
            {
                if (tMsgKeepTimeConfig.StatusCode == MsgStatusCode.Success)
                {
                    return true;
                }
                else
                    errStr = tMsgKeepTimeConfig.ErrInfo;
            }
            else
            {
                errStr = tMsgKeepTimeConfig.ErrInfo;
            }
            return false;
        }

        public bool SetBuzzer(byte state, byte mode, out string errStr)
        {
            errStr = "";
            MsgSetBuzzer tMsgSetBuzzer = new MsgSetBuzzer(state, mode);
            if (this.Send(tMsgSetBuzzer))
            {
                if (tMsgSetBuzzer.StatusCode == MsgStatusCode.Success)
                {
                    return true;
                }
                else
                    errStr = tMsgSetBuzzer.ErrInfo;
            }
            else
            {
                errStr = tMsgSetBuzzer.ErrInfo;
            }
            return false;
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

        public bool SetDeviceCode(string devicecode, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        public string GetDeviceCode(out string errStr)
        {
            errStr = "不支持的指令";
            return "";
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


        public Boolean SetProtocolType(ProtocolVersion protocol, out String errStr)
        {
            Boolean retBool = true;
            errStr = "";

            MsgProtocolTypeConfig tMsgProtocolTypeConfig = new MsgProtocolTypeConfig(protocol);

            // As with reset, only ErrInfo from the send is reported, without decoding a result
            // byte.
            if (!this.Send(tMsgProtocolTypeConfig))
            {
                errStr = tMsgProtocolTypeConfig.ErrInfo;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// 获取协议类型
        /// </summary>
        /// <param name="errStr">该函数的异常信息，若无异常，该字符串为Empty</param>
        /// <returns>若成功返回阅读器的通信协议类型, 否则返回Unknown</returns>
        public ProtocolVersion GetProtocolType(out String errStr)
        {
            errStr = "";

            ProtocolVersion protocol = ProtocolVersion.Unknown;
            // Exceptions from building or sending the query are swallowed. The caller then gets
            // Unknown with an empty errStr.
            try
            {
                MsgProtocolTypeQuery tMsgProtocolTypeQuery = new MsgProtocolTypeQuery();
                if (this.Send(tMsgProtocolTypeQuery))
                {
                    protocol = tMsgProtocolTypeQuery.ReceivedMessage.Protocol;
                }
                else
                {
                    errStr = tMsgProtocolTypeQuery.ErrInfo;
                }
            }
            catch (Exception)
            {
            }

            return protocol;
        }

        /// <summary>
        /// Holds the hand-off between ReadTag and the notification handler. ReadTag waits on ev,
        /// and the handler stores the first tag report in TagData before setting ev.
        /// </summary>
        public class SingleTagInventoryInfo
        {
            public AutoResetEvent ev;
            public RxdTagData TagData;
        }
    }


}
