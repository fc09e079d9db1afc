/*
 * Adapts an RFID reader that speaks the RRP message protocol to the generic IReader interface, on
 * top of the connection and message handling in BaseReader. Each supported command builds a
 * protocol message object and passes it to Send; on success it reads the reply from the message's
 * ReceivedMessage, and on failure it copies the message's ErrInfo into errStr. Some operations
 * chain several messages in a fixed order, usually configuring the antenna or inventory mode
 * before the real command, and stop at the first failed step. Tag reads reach callers through
 * OnTagDataReceived, either directly after a single inventory or via the notification handler
 * during continuous inventory. Many interface members are answered locally with a not-supported
 * message and a default return value.
 */
using System;
using System.Collections.Generic;
using System.Net;
using ReaderAPI.EntityClass;
using ReaderAPI.Protocol.RRP;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.RRP
{
    #region 读写器接口

    /// <summary>
    /// Implements IReader on BaseReader; several interface properties are implemented explicitly
    /// and simply forward to the matching base members.
    /// </summary>
    internal class Reader : BaseReader, IReader
    {
        /// <summary>
        /// Does not subscribe to OnMessageNotificationReceived, so an instance built this way does
        /// not forward continuous-inventory notifications to OnTagDataReceived.
        /// </summary>
        public Reader()
            : base()
        {
        }
        
        /// <summary>
        /// Subscribes the notification handler so tag reports pushed by the reader during
        /// continuous inventory are turned into OnTagDataReceived events.
        /// </summary>
        public Reader(string readerName,IPort commPort)
            : base(readerName, commPort)
        {
            OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);            
        }

        /// <summary>
        /// Same subscription as the port-taking constructor; only the name is passed to the base.
        /// </summary>
        public Reader(string readerName)
            : base(readerName)
        {
            OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        /// <summary>
        /// 消息处理
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="msg"></param>
        private void Reader_OnMessageNotificationReceived(BaseReader reader, IMessageNotification msg)
        {
            // Only inventory notifications are handled; every other notification type is ignored
            // here.
            if (msg is MsgTagInventory)
            {
                // A payload of 8 bytes or fewer is dropped before any field of the parsed message
                // is read, so no tag event is raised for it.
                if (msg.ReceivedData.Length <= 8)
                    return;
                // Copies the four tag fields out of the protocol message into the public
                // RxdTagData type before handing it to subscribers.
                RxdTagData rxdTag = new RxdTagData();
                MsgTagInventory getMsg = msg as MsgTagInventory;

                rxdTag.Antenna = getMsg.ReceivedMessage.Antenna;
                rxdTag.EPC = getMsg.ReceivedMessage.EPC;
                rxdTag.RSSI = getMsg.ReceivedMessage.RSSI;
                rxdTag.TID = getMsg.ReceivedMessage.TID;

                // The event is raised with the name of the reader that sent the notification,
                // which is the reader passed in rather than looked up.
                if (this.OnTagDataReceived != null)
                    OnTagDataReceived(reader.ReaderName, rxdTag);
            }

        }

        /// <summary>
        /// 连接读写器
        /// </summary>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public  bool Connect(out string errStr)
        {
            // errStr stays empty on success, so callers can check it for non-empty text.
            errStr = "";
            // Any exception from the base connect is caught and turned into errStr, so this method
            // does not throw for connection failures.
            try
            {
                base.Connect();
            }
            catch (Exception e)
            {
                errStr = e.Message;
            }
            // The result comes from IsConnected after the attempt, not from whether an exception
            // occurred; a reader that was already connected reports true.
            return IsConnected;
         }


        /// <summary>
        /// 断开读写器
        /// </summary>
         /// <param name="errStr"> 出错时返回错误信息</param>
         
        public void Disconnect(out string errStr)
        {
            // Like Connect, failures come back through errStr rather than as exceptions; there is
            // no return value, so errStr is the only signal.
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
        /// Removes the handler added in the constructors; delegate removal matches on target and
        /// method, so the new delegate instance here matches the one added earlier.
        /// </summary>
        ~Reader()
        {
            OnMessageNotificationReceived -= new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        /// <summary>
        /// Explicit interface property that forwards directly to the base port.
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

        /// <summary>
        /// 是否连接中
        /// </summary>
        bool IReader.IsConnected
        {
            // Read-only through the interface; the value is whatever the base class tracks.
            get { return base.IsConnected; }
        }

        /// <summary>
        /// Raised from three places: the notification handler during continuous inventory, and
        /// directly after a single-shot inventory in ScanEPC, ScanTID and TagInventory.
        /// </summary>
        public event TagDataReceivedHandle OnTagDataReceived;

        /// <summary>
        /// 断链通知回调函数
        /// </summary>
        public event CommonReader.BrokenNetworkHandle OnBrokenNetwork;

        /// <summary>
        /// Explicit interface forwarding to the base protocol version.
        /// </summary>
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

        /// <summary>
        /// Explicit interface forwarding to the base reader name, which is also the name passed to
        /// OnTagDataReceived.
        /// </summary>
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
        /// Starts as a new instance, so the property below returns a non-null value until a caller
        /// assigns null.
        /// </summary>
        private ReaderAPI.EntityClass.InventoryParam inventoryparam = new InventoryParam();
        public ReaderAPI.EntityClass.InventoryParam inventoryParam
        {
            get { return inventoryparam; }
            set { inventoryparam = value; }
        }


        /// <summary>
        /// 读写器组号
        /// </summary>
        byte IReader.Group
        {
            // Always reports group 0, whatever was set earlier.
            get
            {
                return 0x00;
            }
            // The setter discards the value, so the getter keeps returning 0.
            set
            {
            }
        }


        /// <summary>
        /// IR触发后回调函数
        /// </summary>
        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;

        /// <summary>
        /// 按键触发读卡开始回调函数
        /// </summary>
        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;

        ///<summary>
        ///测试信号
        ///</summary>
        public event RxdRFSignalTestHandle OnRFSignalAdjust;

        /// <summary>
        /// Maps the interface event onto the base OnBrokenConnectReceived event, so handlers added
        /// through IReader are stored and raised by the base class.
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

        #region 公共接口指令
       
        /// <summary>
        /// 读取读写器信息
        /// </summary>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public ReaderInfo ReaderInfoQuery(out string errStr)
        {
            // Answered locally: errStr gets a not-supported message and the result is null, with
            // nothing sent.
            errStr = "不支持！";
            return null;
        }

        /// <summary>
        /// 读取读写器固件版本
        /// </summary>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public ReaderInfo FirmwareVersionQuery(out string errStr)
        {
            // info is always returned, even on failure, in which case its Version is left unset
            // and errStr carries the message's error.
            errStr = "";
            ReaderInfo info = new ReaderInfo();
            MsgFirmwareVersionQuery version = new MsgFirmwareVersionQuery();
            if (Send(version))
            {
                info.Version = version.ReceivedMessage.Version;
            }
            else
            {
                errStr = version.ErrInfo;
            }

            return info;
        }

        /// <summary>
        /// 读取波特率
        /// </summary>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public BaudRate GetComParameter(out string errStr)
        {
            // Nothing is sent; the fixed R115200 value is returned together with a not-supported
            // message, so callers must check errStr rather than the value.
            errStr = "不支持的指令";
            return BaudRate.R115200;
        }

        /// <summary>
        /// 读取天线功率表
        /// </summary>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public Dictionary<byte, byte> GetPowerList(out string errStr)
        {
            // On failure an empty dictionary is returned, never null, with the error in errStr.
            errStr = "";
            Dictionary<byte, byte> powerList = new Dictionary<byte, byte>();
            MsgPowerQuery msgQ = new MsgPowerQuery();
            if (Send(msgQ))
            {
                Dictionary<byte, PowerInfo> plist = msgQ.ReceivedMessage.PowerList;
                // Reply powers are scaled down by 100 with integer division and cast to byte; for
                // example ReadPower 3000 becomes 30 and 3050 also becomes 30.
                foreach (byte ant in plist.Keys)
                {
                    powerList.Add(ant, (byte)(plist[ant].ReadPower / 100));
                }
            }
            else
            {
                errStr = msgQ.ErrInfo;
            }
            return powerList;
        }

        /// <summary>
        /// 设置天线功率表
        /// </summary>
        /// <param name="powerList"> 功率列表</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetPowerList(Dictionary<byte, byte> powerList, out string errStr)
        {
            // Starts as true and turns false if any antenna fails; the loop does not stop, so
            // later antennas are still sent.
            bool ret = true;
            errStr = "";
           
            // One configuration message per antenna; an empty dictionary sends nothing and returns
            // true.
            foreach (byte ant in powerList.Keys)
            {
                // The byte value is multiplied by 100 and used for both power fields, the inverse
                // of GetPowerList; for example 30 becomes 3000. Only the last failing antenna's
                // error survives in errStr.
                MsgPowerConfig sMsg = new MsgPowerConfig(true, true, ant, (ushort)(powerList[ant] * 100), (ushort)(powerList[ant] * 100));
                if (!Send(sMsg))
                {
                    errStr = sMsg.ErrInfo;
                    ret = false;
                }
            }
            return ret;
        }
      
        #endregion

        #region  6C标签指令接口

        /// <summary>
        /// 灭活标签
         /// <param name="param">杀标签参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool KillTag(ReaderAPI.EntityClass.KillTagParameter param, out string errStr)
        {
            // Antenna first, then kill; if antenna configuration fails, the kill is never sent.
            bool ret = false;
            errStr = "";

            ReaderAPI.Protocol.RRP.KillTagParameter ktp = new ReaderAPI.Protocol.RRP.KillTagParameter();
            // Only the low 8 bits of the antenna number are used; for example 0x102 configures
            // antenna 0x02.
            MsgAntennaConfig antMsg = new MsgAntennaConfig((ushort)(param.Antenna&0xFF), false);
            if (Send(antMsg))
            {
                ktp.KillPassword = param.KillPassword;
                
                ktp.TagFilterParame = new TagFilterParameter();
                // SelectTagParameter is laid out as memory bank in byte 0, a big-endian pointer in
                // bytes 1 and 2, a length in byte 3, and filter data from byte 4 onward. It must
                // hold at least four bytes, or the filter array size below is negative and
                // construction throws.
                ktp.TagFilterParame.MB = (ReaderAPI.EntityClass.MemoryBank)param.SelectTagParameter[0];
                // Example: bytes 1 and 2 of 0x00 and 0x20 give Ptr (0 << 8) + 32 = 32; 0x01 and
                // 0x00 give 256.
                ktp.TagFilterParame.Ptr = (ushort)((param.SelectTagParameter[1] << 8) + param.SelectTagParameter[2]);
                ktp.TagFilterParame.Length = param.SelectTagParameter[3];
                // The filter data length comes from the array size, not from the Length byte; for
                // input {1, 0, 32, 16, a, b} it is two bytes.
                ktp.TagFilterParame.FilterData = new byte[param.SelectTagParameter.Length - 4];
                Array.Copy(param.SelectTagParameter, 4, ktp.TagFilterParame.FilterData, 0, ktp.TagFilterParame.FilterData.Length);
           

                MsgKillTag killTagMsg = new MsgKillTag(ktp);
                // ret is true only when both the antenna and kill messages succeed.
                ret = Send(killTagMsg);
                if (!ret)
                {
                    errStr = killTagMsg.ErrInfo;
                }
            }
            else
            {
                errStr = antMsg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// 锁定指令
        /// </summary>
         /// <param name="param">这几标签参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool LockTag(ReaderAPI.EntityClass.LockTagParameter param, out string errStr)
        {
            // Same two-step order as KillTag: the lock command is sent only after the antenna
            // configuration succeeds.
            bool ret = false;
            errStr = "";
            // Only the low byte of the antenna number is used.
            MsgAntennaConfig antMsg = new MsgAntennaConfig((ushort)(param.Antenna & 0xFF), false);

            if (Send(antMsg))
            {
                TagFilterParameter filterParam = new TagFilterParameter();
              
                filterParam.MB = (ReaderAPI.EntityClass.MemoryBank)param.SelectTagParameter[0];
                filterParam.Ptr = (ushort)((param.SelectTagParameter[1] << 8) + param.SelectTagParameter[2]);
                filterParam.Length = param.SelectTagParameter[3];
                filterParam.FilterData = new byte[param.SelectTagParameter.Length - 4];
                Array.Copy(param.SelectTagParameter, 4, filterParam.FilterData, 0, filterParam.FilterData.Length);
               
                // The lock message is built from a fresh copy of the caller's fields, including
                // the raw SelectTagParameter bytes.
                MsgLockTag LockTagMsg = new MsgLockTag(new ReaderAPI.EntityClass.LockTagParameter { AccessPassword = param.AccessPassword, LockMemory = param.LockMemory, LockType = param.LockType, SelectTagParameter = param.SelectTagParameter });
                ret = Send(LockTagMsg);
                if (!ret)
                {
                    errStr = LockTagMsg.ErrInfo;
                }
            }
            else
            {
                errStr = antMsg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// 读EPC标签
        /// </summary>
        /// <param name="antenna">指定的天线端口</param>
        /// <param name="isLoop">是否连续盘点</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool ScanEPC(uint antenna,bool isLoop,out string errStr)
        {
            // ret stays false when antenna configuration fails, and errStr then comes from that
            // message.
            bool ret = false;
            errStr = "";

            // Configures EPC-only inventory; the arguments and their meaning belong to the message
            // class. Its result is not checked, so a failure here does not stop the scan.
            MsgEpcTidInventoryConfig etMsg = new MsgEpcTidInventoryConfig(false, false);
            Send(etMsg);
            // The full antenna value is cast to ushort, unlike KillTag and LockTag, which keep
            // only the low byte.
            MsgAntennaConfig antMsg = new MsgAntennaConfig((ushort)antenna, false);
            if (Send(antMsg))
            {
                // Continuous mode only starts inventory; tags arrive later as notifications
                // handled by Reader_OnMessageNotificationReceived, and this method returns as soon
                // as the start message is accepted.
                if (isLoop)
                {
                    MsgTagInventory scanMsg = new MsgTagInventory(0);
                    ret = Send(scanMsg);
                    if (!ret)
                    {
                        errStr = scanMsg.ErrInfo;
                    }
                }
                else
                {
                    // Single mode waits for one reply and raises OnTagDataReceived at once, before
                    // returning.
                    MsgTagInventory_Single scanMsg = new MsgTagInventory_Single();
                    ret = Send(scanMsg);
                    if (!ret)
                    {
                        errStr = scanMsg.ErrInfo;
                    }
                  

                    // Without a subscriber the single reply is read from the message but not
                    // copied or reported.
                    if (ret && OnTagDataReceived != null)
                    {
                        RxdTagData param = new RxdTagData();

                        param.Antenna = scanMsg.ReceivedMessage.Antenna;
                        param.EPC = scanMsg.ReceivedMessage.EPC;
                        param.TID = scanMsg.ReceivedMessage.TID;
                        param.RSSI = scanMsg.ReceivedMessage.RSSI;
                        if (OnTagDataReceived != null)
                            OnTagDataReceived(this.ReaderName, param);
                    }
                }
            }
            else
            {
                errStr = antMsg.ErrInfo;
            }
            return ret;
        }
        /// <summary>
        /// 读TID标签
         /// <param name="antenna">指定的天线端口</param>
        /// <param name="isLoop">是否连续盘点</param>
        /// <param name="maxLength">TID最大长度</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool ScanTID(uint antenna, bool isLoop, byte maxLength, out string errStr)
        {
            // Same flow as ScanEPC except that inventory is configured to include TID and the
            // single-shot TID may be shortened.
            bool ret = false;
            errStr = "";

            // The first argument is true here and false in ScanEPC, the only configuration
            // difference between the two scans.
            MsgEpcTidInventoryConfig etMsg = new MsgEpcTidInventoryConfig(true, false);
            Send(etMsg);

            MsgAntennaConfig antMsg = new MsgAntennaConfig((ushort)antenna, false);
            if (Send(antMsg))
            {
                // In continuous mode maxLength has no effect; TIDs reported through notifications
                // are passed on at full length.
                if (isLoop)
                {
                    MsgTagInventory scanMsg = new MsgTagInventory(0);
                    ret = Send(scanMsg);
                    if (!ret)
                    {
                        errStr = scanMsg.ErrInfo;
                    }
                }
                else
                {
                    MsgTagInventory_Single scanMsg = new MsgTagInventory_Single();
                    ret = Send(scanMsg);
                    if (!ret)
                    {
                        errStr = scanMsg.ErrInfo;
                    }

                    if (ret && OnTagDataReceived != null)
                    {
                        RxdTagData param = new RxdTagData();

                        param.Antenna = scanMsg.ReceivedMessage.Antenna;
                        param.EPC = scanMsg.ReceivedMessage.EPC;
                        param.TID = scanMsg.ReceivedMessage.TID;
                        // maxLength counts 2-byte units; for example maxLength 6 keeps the first
                        // 12 bytes of a 16-byte TID, and a TID of 12 bytes or fewer, or a null
                        // TID, is left unchanged.
                        if (param.TID != null && param.TID.Length > maxLength * 2)
                        {
                            byte[] tid = new byte[maxLength * 2];
                            Array.Copy(param.TID, 0, tid, 0, tid.Length);
                            param.TID = tid;
                        }
                        param.RSSI = scanMsg.ReceivedMessage.RSSI;
                        if (OnTagDataReceived != null)
                            OnTagDataReceived(this.ReaderName, param);
                    }
                }
            }
            else
            {
                errStr = antMsg.ErrInfo;
            }
            return ret;
        }

        public bool ScanUserData(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            // Answered locally with a not-supported message; nothing is sent.
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// 设置通信波特率
        ///  <param name="baudRate">波特率</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetComParameter(BaudRate baudRate, out string errStr)
        {
            // A single message; success means the reader accepted the new baud rate, and the port
            // settings on this side are not changed here.
            bool ret = true;
            errStr = "";
            MsgComParamConfig cpc = new MsgComParamConfig(baudRate);
            if (!Send(cpc))
            {
                errStr = cpc.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 设置Epc基带参数
        ///
         /// <param name="param">基带参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetEpcBasebandParameter(Dictionary<EpcBasebandParam, byte> paramList, out string errStr)
        {
            // All four keys, BasebandRate, Session, Q and Flag, must be present, or the dictionary
            // lookups throw KeyNotFoundException.
            errStr = "";
            bool ret = false;
            // The steps run in order: set the baseband rate, read the current Gen2 parameters,
            // then write them back modified; a failure at any step skips the rest and reports that
            // step's error.
            MsgRfParamConfig rfpMsg = new MsgRfParamConfig(paramList[EpcBasebandParam.BasebandRate], false);
            if (Send(rfpMsg))
            {
                // Reading first lets the write keep every Gen2 field this method does not set,
                // because only three fields are overwritten on the queried copy.
                MsgGen2ParamQuery gen2QMsg = new MsgGen2ParamQuery();
                if (Send(gen2QMsg))
                {
                    ReaderAPI.Protocol.RRP.Gen2Param gen2Param = gen2QMsg.ReceivedMessage.Gen2Param;
                    gen2Param.Query_Session = paramList[EpcBasebandParam.Session];
                    gen2Param.StartQ = paramList[EpcBasebandParam.Q];
                    gen2Param.Query_Target = paramList[EpcBasebandParam.Flag];
                    // Flag values of 2 or more are turned into 0; for example Flag 3 is written as
                    // Query_Target 0, while 0 and 1 pass through unchanged.
                    if (gen2Param.Query_Target >= 2)
                        gen2Param.Query_Target = 0;
                    MsgGen2ParamConfig gen2Msg = new MsgGen2ParamConfig(gen2Param);
                    if (Send(gen2Msg))
                    {
                        // ret becomes true only here, after all three messages succeed, though the
                        // baseband rate may already have changed on the reader before a later step
                        // fails.
                        ret = true;
                    }
                    else
                    {
                        errStr = gen2Msg.ErrInfo;
                    }
                }
                else
                {
                    errStr = gen2QMsg.ErrInfo;
                }
            }
            else
            {
                errStr = rfpMsg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// 设置网络参数
         /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetIpParameter(IpParameter ipParam, out string errStr)
        {
            // The IP and Gateway strings are parsed with IPAddress.Parse before anything is sent;
            // malformed text throws FormatException and null throws ArgumentNullException, and
            // neither is caught here.
            bool ret = true;
            errStr = "";

            // The port is fixed at 20108 and the same endpoint is passed for both endpoint
            // arguments of the message, with the reader put in TcpServer mode.
            IPEndPoint ip = new IPEndPoint(IPAddress.Parse(ipParam.IP), 20108);
            MsgIpParamConfig ipMsg = new MsgIpParamConfig(ip, ip, IPAddress.Parse(ipParam.Gateway), NetWorkMode.TcpServer);
            if (!Send(ipMsg))
            {
                errStr = ipMsg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 强制停止正在执行的指令
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool Stop(out string errStr)
        {
            // A single stop message; per its summary it stops the command the reader is running,
            // such as a continuous inventory started by ScanEPC, ScanTID or TagInventory.
            bool ret = true;
            errStr = "";
            MsgStop smsg = new MsgStop();
            if (!Send(smsg))
            {
                errStr = smsg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 盘点标签
        /// <param name="param">盘点标签参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool TagInventory(ScanTagParameter param, out string errStr)
        {
            // np copies the caller's fields, but the messages below are built from param directly.
            errStr = "";
            ReaderAPI.EntityClass.ScanTagParameter np = new ScanTagParameter();
            np.Antenna = param.Antenna;
            np.IsLoop = param.IsLoop;
            np.TidParameter = param.TidParameter;
            np.UserDataParameter = param.UserDataParameter;
            np.SelectTagParameter = param.SelectTagParameter;
            bool tid = false;
            // TID inventory is turned on only when TidParameter exists and its second byte is
            // above zero; for example {0, 4} enables it and {0, 0} or null does not. TidParameter
            // must then have at least two elements.
            if (np.TidParameter != null && np.TidParameter[1] > 0)
            {
                tid = true;
            }
            MsgEpcTidInventoryConfig etMsg = new MsgEpcTidInventoryConfig(tid, false);
            // As in the scan methods, the configuration result is ignored and the antenna step
            // decides whether inventory runs.
            Send(etMsg);

            bool ret = false;
            MsgAntennaConfig antMsg = new MsgAntennaConfig((ushort)param.Antenna, false);
            if (Send(antMsg))
            {
                // Continuous mode returns after the start message; tags then come through the
                // notification handler.
                if (param.IsLoop)
                {
                    MsgTagInventory scanMsg = new MsgTagInventory(0);
                    ret = Send(scanMsg);
                }
                else
                {
                    MsgTagInventory_Single scanMsg = new MsgTagInventory_Single();
                    ret = Send(scanMsg);
                    if (!ret)
                    {
                        errStr = scanMsg.ErrInfo;
                    }


                    // Single mode reports the one tag straight away; the TID is passed through
                    // without the length limit used in ScanTID.
                    if (ret && OnTagDataReceived != null)
                    {
                        RxdTagData rxdParam = new RxdTagData();

                        rxdParam.Antenna = scanMsg.ReceivedMessage.Antenna;
                        rxdParam.EPC = scanMsg.ReceivedMessage.EPC;
                        rxdParam.TID = scanMsg.ReceivedMessage.TID;
                        rxdParam.RSSI = scanMsg.ReceivedMessage.RSSI;
                        if (OnTagDataReceived != null)
                            OnTagDataReceived(this.ReaderName, rxdParam);
                    }
                }
            }
            else
            {
                errStr = antMsg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// iso18000-3m3的标签轮询指令
        /// 
        /// <param name="param">盘标签参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool Inventory6BTag(ScanTagParameter param, out string errStr)
        {
            errStr = "";

            return true;
        }

        /// <summary>
        /// 
        /// EPC比较指令
        /// iso18000-3m3的epc比较指令
        /// <param name="epc">epc内容</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool EpcMatch(byte[] epc, out string errStr)
        {
            errStr = "";
            return true;
        }
        
        /// <summary>
        /// 写标签
        /// <param name="param">写标签参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool WriteTag(WriteTagParameter param, out string errStr)
        {
            // Antenna first, then write; the write is skipped if the antenna cannot be configured.
            bool ret = false;
            errStr = "";
            // The antenna is cast to byte, so only its low 8 bits are kept.
            MsgAntennaConfig antMsg = new MsgAntennaConfig((byte)param.Antenna, false);
            if (Send(antMsg))
            {
                TagFilterParameter filterParam = new TagFilterParameter();

                filterParam.MB = (ReaderAPI.EntityClass.MemoryBank)param.SelectTagParameter[0];
                filterParam.Ptr = (ushort)((param.SelectTagParameter[1] << 8) + param.SelectTagParameter[2]);
                filterParam.Length = param.SelectTagParameter[3];
                filterParam.FilterData = new byte[param.SelectTagParameter.Length - 4];
                Array.Copy(param.SelectTagParameter, 4, filterParam.FilterData, 0, filterParam.FilterData.Length);

                // A new parameter object is filled so the pointer adjustment below does not change
                // the caller's instance.
                WriteTagParameter wParam = new WriteTagParameter();
                wParam.AccessPassword = param.AccessPassword;
                wParam.SelectTagParameter = param.SelectTagParameter;
                wParam.MemoryBank = param.MemoryBank;
                wParam.MemoryBankPtr = param.MemoryBankPtr;
                // Writes to EPC memory have their pointer moved by 2; for example a caller offset
                // of 0 is sent as 2 and 4 as 6. Other memory banks keep the offset unchanged.
                if (wParam.MemoryBank == MemoryBank.EPCMemory)
                {
                    wParam.MemoryBankPtr += 2;
                }

                wParam.WriteData = param.WriteData;
                MsgWriteTag writeMsg = new MsgWriteTag(wParam);
                ret = Send(writeMsg);
                if (!ret)
                {
                    errStr = writeMsg.ErrInfo;
                }
            }
            else
            {
                errStr = antMsg.ErrInfo;
            }
            return ret;
        }

        #endregion  标签指令接口3

        #region 读写器参数指令接口
        /// <summary>
        /// 获取 Epc基带参数
        ///  <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public Dictionary<EpcBasebandParam, byte> GetEpcBasebandParameter(out string errStr)
        {
            // paramList stays null when the first query fails, so null means nothing was read.
            errStr = "";
            Dictionary<EpcBasebandParam, byte> paramList = null;
            MsgRfParamQuery rfpMsg = new MsgRfParamQuery();
            if (Send(rfpMsg))
            {
                // The dictionary is created once the first query succeeds; if the Gen2 query then
                // fails, the result holds only BasebandRate and errStr is set.
                paramList = new Dictionary<EpcBasebandParam, byte>();
                paramList.Add(EpcBasebandParam.BasebandRate, rfpMsg.ReceivedMessage.RFParam);
                MsgGen2ParamQuery gen2QMsg = new MsgGen2ParamQuery();
                if (Send(gen2QMsg))
                {
                    paramList.Add(EpcBasebandParam.Session, gen2QMsg.ReceivedMessage.Gen2Param.Query_Session);
                    paramList.Add(EpcBasebandParam.Q, gen2QMsg.ReceivedMessage.Gen2Param.StartQ);
                    // The three Gen2 values are returned as read; SetEpcBasebandParameter writes
                    // Flag values of 2 or more back as 0.
                    paramList.Add(EpcBasebandParam.Flag, gen2QMsg.ReceivedMessage.Gen2Param.Query_Target);
                }
                else
                {
                    errStr = gen2QMsg.ErrInfo;
                }
            }
            else
            {
                errStr = rfpMsg.ErrInfo;
            }
            return paramList;
        }

        /// <summary>
        /// 获取网络参数
         /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public IpParameter GetIpParameter(out string errStr)
        {
            // Nothing is sent; null with a not-supported message.
            errStr = "不支持的指令";
            return null;
        }

        /// <summary>
        /// 读取读写器能力参数集
        ///  <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public RfidCapabilityQueryResponse GetRfidCapability(out string errStr)
        {
            // Nothing is sent; null with a not-supported message.
            errStr = "不支持的指令";
            return null;
        }

        /// <summary>
        /// 设置保活周期
         /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool KeepAlive(int msgSerialNumber, out string errStr)
        {
            errStr = "不支持的指令";
            return true;
        }

        /// <summary>
        /// 重启读写器
         /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool ResetReader(out string errStr)
        {
            // A single reset message; success only means the reader accepted the command.
            bool ret = true;
            errStr = "";
            MsgReaderReset smsg = new MsgReaderReset();
            if (!Send(smsg))
            {
                errStr = smsg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 设置读写器地址
        /// <param name="address">地址信息</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetReaderAddress(byte address, out string errStr)
        {
            // Answered locally with a not-supported message.
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// 读输入口的电平状态
        ///  <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public Dictionary<byte, byte> GetGpiLevel(out string errStr)
        {
            // gpiLevel stays null on failure, so null means no levels were read.
            errStr = "";
            Dictionary<byte, byte> gpiLevel = null;
            // Reader ports 5 to 8 are queried, and they are reported to callers as inputs 1 to 4.
            MsgGpioQuery gpioQMsg = new MsgGpioQuery(new byte[] { 5, 6, 7, 8 });
            if (Send(gpioQMsg))
            {
                gpiLevel = new Dictionary<byte, byte>();
                Dictionary<byte, bool> list = gpioQMsg.ReceivedMessage.GpioInfo;
                foreach (byte no in list.Keys)
                {
                    // Reply entries numbered 4 or below are skipped, so only the queried input
                    // ports remain.
                    if(no<=4)
                        continue;
                    // The port number is shifted down by 4 and true maps to 1, false to 0; for
                    // example reader port 6 reading true becomes entry (2, 1).
                    gpiLevel.Add((byte)(no-4), (byte)(list[no] == false ? 0 : 1));
                }
            }
            else
            {
                errStr = gpioQMsg.ErrInfo;
            }
            return gpiLevel;
        }

        /// <summary>
        /// 设置输出口的电平状态
         /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetGpoLevel(Dictionary<byte, byte> gpoLevel, out string errStr)
        {
            bool ret = true;
            errStr = "";
            // The caller's port numbers are passed through unchanged, with no shift like the one
            // in GetGpiLevel.
            Dictionary<byte, bool> list = new Dictionary<byte, bool>();
            foreach (byte no in gpoLevel.Keys)
            {
                // Only the value 1 means true; 0, 2 or any other byte all become false.
                list.Add(no, gpoLevel[no] == 1);
            }
            MsgGpioConfig gpioCMsg = new MsgGpioConfig(list);
            if (!Send(gpioCMsg))
            {
                errStr = gpioCMsg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 读内存
         /// <param name="param">读取标签参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public RxdTagData ReadTag(ReadTagParameter param, out string errStr)
        {
            errStr = "";

            // rsp stays null when the read fails; on success a new object is returned even if no
            // field gets filled.
            RxdTagData rsp = null;
            MsgReadTag readTagMsg = new MsgReadTag(param);
            if (Send(readTagMsg))
            {
                rsp = new RxdTagData();
                // The data is placed in the field matching the requested memory bank; any other
                // bank leaves EPC, TID and UserData all unset.
                switch (param.MemoryBank)
                {
                    case MemoryBank.EPCMemory:
                        rsp.EPC = readTagMsg.ReceivedMessage.Data;
                        break;
                    case MemoryBank.TIDMemory:
                        rsp.TID = readTagMsg.ReceivedMessage.Data;
                        break;
                    case MemoryBank.UserMemory:
                        rsp.UserData = readTagMsg.ReceivedMessage.Data;
                        break;

                }
            }
            else
            {
                errStr = readTagMsg.ErrInfo;
            }
            return rsp;
        }

        /// <summary>
        /// 读取射频频率
         /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public FrequencyParameter GetFrequency(out string errStr)
        {
            // fp stays null unless both queries succeed.
            errStr = "";
            FrequencyParameter fp = null;
            MsgFreqAreaQuery faMsg = new MsgFreqAreaQuery();

            // The band is read first because converting frequencies to indices needs it; if the
            // band query fails, the frequency list is not queried.
            if (Send(faMsg))
            {
                MsgFreqQuery fMsg = new MsgFreqQuery();
                if (Send(fMsg))
                {
                    fp = new FrequencyParameter();
                    // Always reported as not auto-set; neither reply is used to set this flag.
                    fp.IsAutoSet = false;
                    fp.FrequencyBand = faMsg.ReceivedMessage.FreqArea;
                    int[] fq = fMsg.ReceivedMessage.FreqList;
                    // A null or empty frequency list leaves FrequencyList unset while still
                    // returning fp.
                    if (fq != null && fq.Length >0)
                    {
                        fp.FrequencyList = new byte[fq.Length];
                        for (int i = 0; i < fq.Length; i++)
                        {
                            fp.FrequencyList[i] = getFreqIndex(fq[i], fp.FrequencyBand);
                        }
                    }
                }
                else
                {
                    errStr = fMsg.ErrInfo;
                }
            }
            else
            {
                errStr = faMsg.ErrInfo;
            }
            return fp;
        }

        /// <summary>
        /// Converts a frequency from the reader back into a channel index for the given band, the
        /// inverse of the formulas in SetFrequency. Example for FCC: 903750 gives (903750 - 902750)
        /// / 500 = 2. Integer division drops any remainder, a band not listed gives 0, and the byte
        /// cast keeps only the low 8 bits of larger results.
        /// </summary>
        private byte getFreqIndex(int f, FrequencyArea fa)
        {
            byte ret =0;
            switch (fa)
            {
                case FrequencyArea.CN1:
                    // Example: 921625 gives (921625 - 920625) / 250 = 4.
                    ret = (byte)((f - 920625) / 250);
                    break;
                case FrequencyArea.CN2:
                    ret = (byte)((f - 840625) / 250);
                    break;
                case FrequencyArea.ETSI:
                    // Example: 867500 gives (867500 - 866300) / 600 = 2.
                    ret = (byte)((f - 866300) / 600);
                    break;
                case FrequencyArea.FCC:
                    ret = (byte)((f - 902750) / 500);
                    break;
                case FrequencyArea.JP:
                    // Example: 952600 gives (952600 - 952200) / 200 = 2.
                    ret = (byte)((f - 952200) / 200);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 设置射频频率
        /// <param name="freqParam">射频频率参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetFrequency(FrequencyParameter freqParam, out string errStr)
        {
            // The band is set before the list, because each index is turned into a frequency by
            // band-specific arithmetic below.
            errStr = "";
            
            // If setting the band fails, no frequency list is sent and false is returned with that
            // error.
            MsgFreqAreaConfig faMsg = new MsgFreqAreaConfig(freqParam.FrequencyBand, true);
            if (Send(faMsg))
            {
                // FrequencyList must not be null; its length fixes how many frequencies are sent.
                int[] fList = new int[freqParam.FrequencyList.Length];
                for (int i = 0; i < freqParam.FrequencyList.Length; i++)
                {
                    // Each index is turned into a frequency by base plus index times step for the
                    // band; for example CN1 index 4 gives 920625 + 4 * 250 = 921625 and FCC index
                    // 2 gives 902750 + 2 * 500 = 903750.
                    switch (freqParam.FrequencyBand)
                    {
                        case FrequencyArea.CN1:
                            fList[i] = 920625 + freqParam.FrequencyList[i] * 250;
                            break;
                        case FrequencyArea.CN2:
                            fList[i] = 840625 + freqParam.FrequencyList[i] * 250;
                            break;
                        case FrequencyArea.ETSI:
                            fList[i] = 866300 + freqParam.FrequencyList[i] * 600;
                            break;
                        case FrequencyArea.FCC:
                            fList[i] = 902750 + freqParam.FrequencyList[i] * 500;
                            break;
                        case FrequencyArea.JP:
                            fList[i] = 952200 + freqParam.FrequencyList[i] * 200;
                            break;
                        // For a band not listed the entry is skipped and stays 0 in fList, and it
                        // is still sent.
                        default:
                            continue;
                    }
                }
                // All converted frequencies go in one message, so the reader receives the whole
                // list at once.
                MsgFreqConfig fMsg = new MsgFreqConfig(fList);
                bool ret = true;
                if (!Send(fMsg))
                {
                    ret = false;
                    errStr = fMsg.ErrInfo;
                }

                return ret;
            }
            else
            {
                errStr = faMsg.ErrInfo;
                return false;
            }
        }

        /// <summary>
        /// 设置射频频段
        /// <param name="freqParam">射频频率参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetFrequencyBand(FrequencyParameter freqParam, out string errStr)
        {
            // Sends only the band, the same first step as SetFrequency, without touching the
            // frequency list.
            errStr = "";
            MsgFreqAreaConfig faMsg = new MsgFreqAreaConfig(freqParam.FrequencyBand, true);
            if (Send(faMsg))
            {
                return true;
            }
            else
            {
                errStr = faMsg.ErrInfo;
                return false;
            }
        }

        #endregion  读写器参数指令接口2

        #region 特殊指令接口
        /// <summary>
        /// 设备固件更新
         /// <param name="package">包内容</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            // Answered locally with a not-supported message; the package is not used.
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// 设备Rfid芯片固件更新
         /// <param name="package">包内容</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            // Answered locally with a not-supported message; the package is not used.
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// 读取设备RS485通信参数
         /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public RS485Parameter GetRS485Parameter(out string errStr)
        {
            // Nothing is sent; null with a not-supported message.
            errStr = "不支持的指令";
            return null;
        }

        /// <summary>
        /// 设置设备RS485通信参数
        ///  <param name="param">射频参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetRS485Parameter(RS485Parameter param, out string errStr)
        {
            // Nothing is sent; false with a not-supported message.
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// 设置韦根协议参数
        ///  <param name="param">射频参数</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetWGParameter(Gate_WGParameter param, out string errStr)
        {
            // Returns false with a not-supported message and sends nothing.
            bool ret = false;
            errStr = "不支持该指令";
            return ret;
        }

        /// <summary>
        /// 读取韦根协议参数
         /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public Gate_WGParameter GetWGParameter(out string errStr)
        {
            // Returns null with a not-supported message and sends nothing.
            errStr = "不支持该指令";
            return null;
        }

        /// <summary>
        /// 设置标签上报模式
         /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetTagReportParamter(ushort repeatTime, byte rssi, out string errStr)
        {
            // The repeat time and RSSI arguments are ignored; false with a not-supported message.
            errStr = "不支持的消息";
            return false;
         }

        /// <summary>
        /// 读取标签的上报模式
         /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public TagReportParameter GetTagReportParamter(out string errStr)
        {
            // Returns null with a not-supported message and sends nothing.
            errStr = "不支持的消息";
            return null;
        }

        /// <summary>
        /// 获取 设置模块盘存模式
        /// </summary>
        /// <param name="param">盘存模式</param>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public bool SetInventoryMode(GateInventoryModeParameter param, out string errStr)
        {
            errStr = "";
            return false;
        }

        /// <summary>
        /// 获取模块盘存模式
        /// </summary>
        /// <param name="errStr"> 出错时返回错误信息</param>
        /// <returns></returns>
        public GateInventoryModeParameter GetInventoryMode(out string errStr)
        {
            errStr = "";
            return null;
        }

        //gpi触发读卡相关指令
        public bool GpiTriggerConfig(Gate_GpiTriggerParameter param, out string errStr)
        {
            errStr = "";
            return false;
        }

        /// <summary>
        /// 读取Gpi触发参数
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public Gate_GpiTriggerParameter GpiTriggerQuery( byte port,out string errStr)
        {
            errStr = "";
            return null;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message.
        /// </summary>
        public bool Gate_SetTriggerFrame(Gate_TriggerFrameParameter param, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Answered locally: null with a not-supported message, whatever protocol is passed.
        /// </summary>
        public Gate_TriggerFrameParameter Gate_GetTriggerFrame(byte protocol, out string errStr)
        {
            errStr = "不支持的指令";
            return null;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message; the group byte is ignored.
        /// </summary>
        public bool SwitchModuleGroup(byte group, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Returns 0 with a not-supported message, matching the 0 reported by the IReader.Group
        /// property.
        /// </summary>
        public int GetModuleGroup(out string errStr)
        {
            errStr = "不支持的指令";
            return 0;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message; antenna and frequency are ignored.
        /// </summary>
        public bool SetRFCarrier(uint ant, byte freq, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Answered locally: null with a not-supported message.
        /// </summary>
        public SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr)
        {
            errStr = "不支持的指令";
            return null;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message.
        /// </summary>
        public bool SetReaderPortNum(byte portnum, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message; speed and angle are ignored.
        /// </summary>
        public bool SetRotateParam(byte speed, int angle, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message; all four adjustment bytes are
        /// ignored.
        /// </summary>
        public bool SetPowerAjustParam(byte subfreq, byte power, byte offset, byte state, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Returns 0 with a not-supported message, so callers must check errStr to tell it from a
        /// real value.
        /// </summary>
        public byte GetPowerAjustParam(byte subfreq, byte power, out string errStr)
        {
            errStr = "不支持的指令";
            return 0;
        }

        /// <summary>
        /// Answered locally: null with a not-supported message.
        /// </summary>
        public RFSignalTest RFSignalTest(uint ant, byte freq, out string errStr)
        {
            errStr = "不支持的指令";
            return null;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message; the frequency range and loop flag
        /// are ignored.
        /// </summary>
        public bool RFSignalAutoTest(uint ant, ushort startfreq, ushort endfreq, bool loop, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message.
        /// </summary>
        public bool SetRSSIAjustParam(ushort rssi, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Returns 0 with a not-supported message; errStr is the only way to tell it from a real
        /// setting.
        /// </summary>
        public ushort GetRSSIAjustParam(out string errStr)
        {
            errStr = "不支持的指令";
            return 0;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message.
        /// </summary>
        public bool SetIdelModeParam(IdelModeParam param, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Answered locally: null with a not-supported message.
        /// </summary>
        public IdelModeParam GetIdelModeParam(out string errStr)
        {
            errStr = "不支持的指令";
            return null;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message.
        /// </summary>
        public bool SetKeepTimeParam(KeepTimeParam param, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Answered locally: null with a not-supported message.
        /// </summary>
        public KeepTimeParam GetKeepTimeParam(out string errStr)
        {
            errStr = "不支持的指令";
            return null;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message; the code string is ignored.
        /// </summary>
        public bool SetDeviceCode(string devicecode, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Returns an empty string rather than null, together with a not-supported message.
        /// </summary>
        public string GetDeviceCode(out string errStr)
        {
            errStr = "不支持的指令";
            return "";
        }

        /// <summary>
        /// Answered locally: false with a not-supported message.
        /// </summary>
        public bool SetBuzzerMode(byte mode, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message; state and mode are ignored.
        /// </summary>
        public bool SetBuzzer(byte state, byte mode, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Answered locally: false with a not-supported message; ProtocolVer is not changed here.
        /// </summary>
        public bool SetProtocolType(ProtocolVersion protocol, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Returns ProtocolVersion.Unknown with a not-supported message rather than the current
        /// ProtocolVer property.
        /// </summary>
        public ProtocolVersion GetProtocolType(out string errStr)
        {
            errStr = "不支持的指令";
            return ProtocolVersion.Unknown;
        }

        #endregion 特殊指令接口
    }
    #endregion 
}
