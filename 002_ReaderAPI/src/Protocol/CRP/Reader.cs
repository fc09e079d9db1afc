/*
 * Implements the IReader operations for readers that use the CRP message protocol. Each public
 * method builds a request message, sends it through the Send override, and turns the reply or its
 * error information into a return value and errStr. Send stamps frames with the RS485 address when
 * the port is RS485. Reader_OnMessageNotificationReceived, attached by the named constructors,
 * drops frames meant for other addresses, answers keep-alives and turns tag reports into
 * RxdTagData. Tag reports go to OnTagDataReceived, except while ReadTag holds lockStInventory and
 * has set stInventory; then they are handed to that waiting call. Several interface members return
 * fixed results without any exchange with the device.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;
using System.Runtime.CompilerServices;
using System.Threading;
namespace ReaderAPI.Protocol.CRP
{
    partial class Reader : BaseReader, IReader
    {
        /// <summary>
        /// Carries the hand-off between ReadTag and the notification handler. While an instance is
        /// set in stInventory, incoming tag reports are stored here and signalled through ev
        /// instead of being raised as OnTagDataReceived.
        /// </summary>
        public class SingleTagInventoryInfo
        {
            /// <summary>
            /// ReadTag waits on this event, and the handler sets it after filling TagData. Once
            /// ReadTag sets it to null, the handler drops further reports instead of signalling
            /// them.
            /// </summary>
            public AutoResetEvent ev;
            /// <summary>
            /// Holds the most recent tag report captured by the handler. ReadTag reads it only
            /// after ev has been signalled.
            /// </summary>
            public RxdTagData TagData;
        }
        /// <summary>
        /// Non-null only inside ReadTag's locked section. The handler checks it on every tag report
        /// to choose between the waiting ReadTag call and the public event.
        /// </summary>
        private SingleTagInventoryInfo stInventory;
        /// <summary>
        /// When true, KillTag, LockTag, WriteTag and ReadTag pass the bits above the antenna's low
        /// byte to the message constructor as a separate extended-antenna word.
        /// </summary>
        private bool is16Port;
        private byte group;
        /// <summary>
        /// Serialises ReadTag calls, so only one single-tag wait owns stInventory at a time.
        /// </summary>
        private object lockStInventory = new object();
        private InventoryParam inventoryparam = new InventoryParam();
        public InventoryParam inventoryParam { get { return inventoryparam; } set { inventoryparam = value; } }

        public byte Group
        {
            get
            {
                return group;
            }
            set
            {
            }
        }

        /// <summary>
        /// Raised with the reader name and the tag data for reports that arrive while no ReadTag
        /// call is waiting.
        /// </summary>
        public event TagDataReceivedHandle OnTagDataReceived;
        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;
        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;
        public event RxdRFSignalTestHandle OnRFSignalAdjust;
        /// <summary>
        /// Explicit interface event: subscriptions made through IReader are forwarded to
        /// OnBrokenConnectReceived, so both names share one invocation list.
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

        public Reader() { }
        /// <summary>
        /// Both named constructors attach the notification handler. The parameterless constructor
        /// attaches nothing, so an instance built with it gets no keep-alive replies or tag events
        /// from this handler.
        /// </summary>
        public Reader(string readerName, IPort commPort)
            : base(readerName, commPort)
        {
            OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }
        public Reader(string readerName)
            : base(readerName)
        {
            OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegate equality compares target and
        /// method. This detaches the handler subscribed in the constructor.
        /// </summary>
        ~Reader()
        {
            OnMessageNotificationReceived -= new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        /// <summary>
        /// Receives every notification and runs three stages: address filter, keep-alive reply,
        /// then tag-data routing. The type checks are independent ifs, so each message is tested
        /// against all of them.
        /// </summary>
        void Reader_OnMessageNotificationReceived(BaseReader reader, IMessageNotification msg)
        {
            // On an RS485 bus several readers share one line. A frame whose address differs from
            // this port's address belongs to another reader and is ignored before any other
            // handling.
            if (reader.CommPort is Rs485Port && msg is MessageFrame)
            {
                byte address = ((Rs485Port)reader.CommPort).Address;
                byte msgaddr = ((MessageFrame)msg).address;
                if (address != msgaddr)
                {
                    return;
                }
            }

            if (msg is MsgRxdKeepAlive)
            {
                // Replies with the reader's own serial number. The reply goes through base.Send,
                // so the RS485 flag and address set by this class's Send override are not applied
                // to it.
                MsgKeepAlive send = new MsgKeepAlive(((MsgRxdKeepAlive)(msg)).ReceivedMessage.MsgSerialNumber);
                base.Send(send);
            }
            if (msg is MsgRxdTagData)
            {
                // Copies the five tag fields into a new RxdTagData, so the value passed on is a
                // separate object from the received message.
                RxdTagData data = new RxdTagData();
                MsgRxdTagData rxd = msg as MsgRxdTagData;
                data.Antenna = rxd.ReceivedMessage.Antenna;
                data.EPC = rxd.ReceivedMessage.EPC;
                data.RSSI = rxd.ReceivedMessage.RSSI;
                data.TID = rxd.ReceivedMessage.TID;
                data.UserData = rxd.ReceivedMessage.UserData;
                // A pending ReadTag takes priority: the report goes to it and the public event is
                // not raised. If ev is already null, because ReadTag is in its 200 ms pause, the
                // report is discarded.
                if (stInventory != null)
                {
                    if (stInventory.ev != null)
                    {
                        stInventory.TagData = data;
                        stInventory.ev.Set();
                    }
                    return;
                }
                // The null check avoids invoking an event that has no subscribers.
                if (OnTagDataReceived != null)
                {
                    OnTagDataReceived(reader.ReaderName, data);
                }
            }
            // 6B tag reports take the same route as EPC reports and produce the same RxdTagData
            // shape, including the ReadTag hand-off.
            if (msg is MsgRxd6BTagData)
            {
                RxdTagData data = new RxdTagData();
                MsgRxd6BTagData rxd = msg as MsgRxd6BTagData;
                data.Antenna = rxd.ReceivedMessage.Antenna;
                data.EPC = rxd.ReceivedMessage.EPC;
                data.RSSI = rxd.ReceivedMessage.RSSI;
                data.TID = rxd.ReceivedMessage.TID;
                data.UserData = rxd.ReceivedMessage.UserData;
                if (stInventory != null)
                {
                    if (stInventory.ev != null)
                    {
                        stInventory.TagData = data;
                        stInventory.ev.Set();
                    }
                    return;
                }
                if (OnTagDataReceived != null)
                {
                    OnTagDataReceived(reader.ReaderName, data);
                }
            }
        }

        #region Reader 成员

        /// <summary>
        /// The explicit IReader members here forward to the inherited BaseReader members of the
        /// same name.
        /// </summary>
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

        bool IReader.IsConnected
        {
            get
            {
                return IsConnected;
            }

        }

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

        string IReader.ReaderName
        {
            get
            {
                return ReaderName;
            }
            set
            {
                ReaderName = value;
            }
        }

        /// <summary>
        /// Turns any exception from the base Connect into errStr. The return value is IsConnected
        /// read afterwards, so it reports the connection state, not whether an exception was
        /// caught.
        /// </summary>
        public bool Connect(out string errStr)
        {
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

        /// <summary>
        /// Uses the same exception-to-errStr conversion as Connect but returns nothing, so callers
        /// learn of failure only through errStr.
        /// </summary>
        public void Disconnect(out string errStr)
        {
            errStr = "";
            try
            {
                Disconnect();
            }
            catch (Exception ex)
            {
                errStr = ex.Message;
            }
        }

        /// <summary>
        /// Query methods share one pattern: create the request, Send it, read ReceivedMessage on
        /// success, otherwise copy ErrInfo. On failure this method returns a new ReaderInfo with
        /// default values rather than null.
        /// </summary>
        public ReaderInfo ReaderInfoQuery(out string errStr)
        {
            ReaderInfo ret = new ReaderInfo();
            MsgBaseBandVersionQuery msg = new MsgBaseBandVersionQuery();
            errStr = "";
            if (Send(msg))
            {
                ret.Version = msg.ReceivedMessage.Version;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return ret;
        }

        public BaudRate GetComParameter(out string errStr)
        {
            errStr = "";
            // R115200 is also the result when the query fails, so only errStr tells a real 115200
            // setting apart from a failure.
            BaudRate ret = BaudRate.R115200;
            MsgComParamQuery msg = new MsgComParamQuery();
            if (Send(msg))
            {
                ret = msg.ReceivedMessage.BaudRate;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// Returns an empty dictionary rather than null when the query fails.
        /// </summary>
        public Dictionary<byte, byte> GetPowerList(out string errStr)
        {
            errStr = "";
            Dictionary<byte, byte> ret = new Dictionary<byte, byte>();
            MsgPowerQuery msg = new MsgPowerQuery();
            if (Send(msg))
            {
                ret = msg.ReceivedMessage.PowerList;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return ret;
        }


        /// <summary>
        /// Config methods share one pattern. When Send fails and a reply did arrive, the reply's
        /// result code is first passed to getErrInfo; then ErrInfo is copied to errStr and false is
        /// returned.
        /// </summary>
        public bool SetPowerList(Dictionary<byte, byte> powerList, out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgPowerConfig msg = new MsgPowerConfig(powerList);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    // The result code is formatted as two upper-case hex digits before getErrInfo
                    // is called; for example, code 10 becomes "0A".
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Builds a copy of the caller's parameters, narrowing the antenna to its low byte; for
        /// example, 0x0301 becomes 0x01.
        /// </summary>
        public bool KillTag(KillTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            KillTagParameter kt_param = new KillTagParameter();
            kt_param.Antenna = (byte)param.Antenna;
            kt_param.KillPassword = param.KillPassword;
            kt_param.SelectTagParameter = param.SelectTagParameter;
            MsgKillTag msg;
            if (is16Port)
            {
                // Shift binds tighter than &, so this evaluates (Antenna >> 8) & 0xFFFF. For
                // 0x0301 the extended word is 0x0003; with the low byte kept in kt_param, the pair
                // identifies antennas above 255.
                ushort exant = (ushort)(param.Antenna >> 8 & 0xFFFF);
                msg = new MsgKillTag(kt_param, exant);
            }
            else
                msg = new MsgKillTag(kt_param);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    // Kill replies carry KillResult instead of ConfigResult, so that code feeds
                    // the error text.
                    msg.getErrInfo(((int)msg.ReceivedMessage.KillResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Works like KillTag: the copied parameters keep only the antenna's low byte, the extended
        /// word is added when is16Port is set, and the reply's WriteResult supplies the error text.
        /// </summary>
        public bool LockTag(LockTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            LockTagParameter lk_param = new LockTagParameter();
            lk_param.Antenna = (byte)param.Antenna;
            lk_param.LockMemory = param.LockMemory;
            lk_param.LockType = param.LockType;
            lk_param.SelectTagParameter = param.SelectTagParameter;
            lk_param.AccessPassword = param.AccessPassword;
            MsgLockTag msg;
            if (is16Port)
            {
                ushort exant = (ushort)(param.Antenna >> 8 & 0xFFFF);
                msg = new MsgLockTag(lk_param, exant);
            }
            else
                msg = new MsgLockTag(lk_param);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.WriteResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// The scan methods choose the extended-antenna constructor by the antenna value, not by
        /// is16Port. Any antenna above 0xFF, such as 0x0102, adds exant 0x0001, and param.Antenna
        /// keeps the full value.
        /// </summary>
        public bool ScanEPC(uint antenna, bool isLoop, out string errStr)
        {
            bool ret = true;
            errStr = "";
            ScanTagParameter param = new ScanTagParameter();
            param.Antenna = antenna;
            param.IsLoop = isLoop;
            MsgTagInventory msg;
            if (antenna > (uint)0xFF)
            {
                ushort exant = (ushort)(antenna >> 8 & 0xFFFF);
                msg = new MsgTagInventory(param, exant);
            }
            else
            {
                msg = new MsgTagInventory(param);
            }
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;

        }

        /// <summary>
        /// TidParameter is two bytes, 0x00 followed by maxLenght; for example, maxLenght 6 gives
        /// {0x00, 0x06}. The rest follows ScanEPC.
        /// </summary>
        public bool ScanTID(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            bool ret = true;
            errStr = "";
            ScanTagParameter param = new ScanTagParameter();
            param.Antenna = antenna;
            param.IsLoop = isLoop;
            param.TidParameter = new byte[] { 0x00, maxLenght };
            MsgTagInventory msg;
            if (antenna > (uint)0xFF)
            {
                ushort exant = (ushort)(antenna >> 8 & 0xFFFF);
                msg = new MsgTagInventory(param, exant);
            }
            else
            {
                msg = new MsgTagInventory(param);
            }
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Follows the same flow as ScanEPC, with a three-byte user-data parameter instead of a TID
        /// parameter.
        /// </summary>
        public bool ScanUserData(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            bool ret = true;
            errStr = "";
            ScanTagParameter param = new ScanTagParameter();
            param.Antenna = antenna;
            param.IsLoop = isLoop;
            // The user bank is read from word address 0 (two bytes), then the requested maximum length.
            param.UserDataParameter = new byte[] { 0x00, 0x00, maxLenght };
            MsgTagInventory msg;
            if (antenna > (uint)0xFF)
            {
                ushort exant = (ushort)(antenna >> 8 & 0xFFFF);
                msg = new MsgTagInventory(param, exant);
            }
            else
            {
                msg = new MsgTagInventory(param);
            }
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Sends the new baud rate as a config message; errors follow the shared config pattern.
        /// </summary>
        public bool SetComParameter(BaudRate baudRate, out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgComParamConfig msg = new MsgComParamConfig(baudRate);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Every message sent by this class's methods passes through here. A null message is
        /// rejected with false before it reaches the base sender.
        /// </summary>
        public override bool Send(IMessage msg)
        {
            if (msg == null)
                return false;
            // On an RS485 port the frame is marked as RS485 and stamped with this port's address.
            // The notification handler filters incoming frames on that same address.
            if (msg is MessageFrame && (CommPort != null && CommPort is Rs485Port))
            {
                ((MessageFrame)msg).IsRS485 = true;
                ((MessageFrame)msg).address = ((Rs485Port)CommPort).Address;
            }
            return base.Send(msg);
        }

        /// <summary>
        /// Only keys from DR through TREXT, by enum order, are forwarded; other keys are dropped
        /// without error. An empty or fully filtered dictionary still produces and sends a config
        /// message.
        /// </summary>
        public bool SetEpcBasebandParameter(Dictionary<EpcBasebandParam, byte> paramList, out string errStr)
        {
            bool ret = true;
            errStr = "";
            Dictionary<EpcBasebandParam, byte> t_param = new Dictionary<EpcBasebandParam, byte>();
            foreach (EpcBasebandParam item in paramList.Keys)
            {
                if (item >= EpcBasebandParam.DR && item <= EpcBasebandParam.TREXT)
                    t_param.Add(item, paramList[item]);
            }
            MsgEpcBasebandParameterConfig msg = new MsgEpcBasebandParameterConfig(t_param);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Only IP, Subnet and Gateway are copied into the new IpParameter given to the message.
        /// </summary>
        public bool SetIpParameter(IpParameter ipParam, out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgIpParamConfig msg = new MsgIpParamConfig(new IpParameter()
            {
                IP = ipParam.IP,
                Subnet = ipParam.Subnet,
                Gateway = ipParam.Gateway
            });
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Stop uses the shared config pattern; a reply's ConfigResult feeds the error text.
        /// </summary>
        public bool Stop(out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgStop msg = new MsgStop();
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// The message gets a new ScanTagParameter, but its array and selection fields still refer
        /// to the caller's objects, because they are assigned, not cloned.
        /// </summary>
        public bool TagInventory(ScanTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            if (ret)
            {
                ScanTagParameter t_Param = new ScanTagParameter();
                t_Param.Antenna = param.Antenna;
                t_Param.IsLoop = param.IsLoop;
                t_Param.TidParameter = param.TidParameter;
                t_Param.UserDataParameter = param.UserDataParameter;
                t_Param.SelectTagParameter = param.SelectTagParameter;
                t_Param.ReserveParameter = param.ReserveParameter;
                MsgTagInventory msg;
                if (param.Antenna > (uint)0xFF)
                {
                    ushort exant = (ushort)(param.Antenna >> 8 & 0xFFFF);
                    // Extended-antenna inventories are written to the error log with the raw
                    // antenna and the derived word; for example, antenna 258 logs "ant:258,
                    // exant:1".
                    Log.Error("ant:" + param.Antenna.ToString() + ", exant:" + exant.ToString());
                    msg = new MsgTagInventory(t_Param, exant);
                }
                else
                {
                    msg = new MsgTagInventory(t_Param);
                }
                if (!Send(msg))
                {
                    if (msg.ReceivedMessage != null)
                    {
                        msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                    }
                    errStr = msg.ErrInfo;
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// The 6B inventory does no extended-antenna split and does not pass ReserveParameter,
        /// unlike TagInventory.
        /// </summary>
        public bool Inventory6BTag(ScanTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";

            if (ret)
            {
                Msg6BTagInventory msg = new Msg6BTagInventory(new ScanTagParameter()
                {
                    Antenna = param.Antenna,
                    IsLoop = param.IsLoop,
                    TidParameter = param.TidParameter,
                    UserDataParameter = param.UserDataParameter,
                    SelectTagParameter = param.SelectTagParameter
                });
                if (!Send(msg))
                {
                    if (msg.ReceivedMessage != null)
                    {
                        msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                    }
                    errStr = msg.ErrInfo;
                    ret = false;
                }
            }
            return ret;
        }

        public bool EpcMatch(byte[] epc, out string errStr)
        {
            errStr = "";
            return true;
        }

        /// <summary>
        /// Copies all seven write fields and keeps the full antenna value in t_param. The extended
        /// word is added only when is16Port is set, as in KillTag.
        /// </summary>
        public bool WriteTag(WriteTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            WriteTagParameter t_param = new WriteTagParameter();
            t_param.Antenna = param.Antenna;
            t_param.MemoryBank = param.MemoryBank;
            t_param.MemoryBankPtr = param.MemoryBankPtr;
            t_param.WriteData = param.WriteData;
            t_param.SelectTagParameter = param.SelectTagParameter;
            t_param.AccessPassword = param.AccessPassword;
            t_param.BlockWriteParameter = param.BlockWriteParameter;
            MsgWriteTag msg;
            if (is16Port)
            {
                ushort exant = (ushort)(param.Antenna >> 8 & 0xFFFF);
                msg = new MsgWriteTag(t_param, exant);
            }
            else
                msg = new MsgWriteTag(t_param);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.WriteResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Copies each entry of the reply into a new dictionary; returns an empty dictionary when
        /// the query fails.
        /// </summary>
        public Dictionary<EpcBasebandParam, byte> GetEpcBasebandParameter(out string errStr)
        {
            errStr = "";
            Dictionary<EpcBasebandParam, byte> ret = new Dictionary<EpcBasebandParam, byte>();
            MsgEpcBasebandParameterQuery msg = new MsgEpcBasebandParameterQuery();
            if (Send(msg))
            {
                Dictionary<EpcBasebandParam, byte> temp = msg.ReceivedMessage.ParamList;
                foreach (EpcBasebandParam item in temp.Keys)
                {
                    ret.Add(item, temp[item]);
                }
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// Returns a new IpParameter. It is filled from the reply on success and left at default
        /// values on failure.
        /// </summary>
        public ReaderAPI.EntityClass.IpParameter GetIpParameter(out string errStr)
        {
            errStr = "";
            IpParameter ip_param = new IpParameter();
            MsgIpParamQuery msg = new MsgIpParamQuery();
            if (Send(msg))
            {
                ReaderAPI.EntityClass.IpParameter param = msg.ReceivedMessage.IpParam;
                ip_param.IP = param.IP;
                ip_param.Subnet = param.Subnet;
                ip_param.Gateway = param.Gateway;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return ip_param;
        }

        /// <summary>
        /// Copies antenna count, frequency list, power range and protocol list from the reply. On
        /// failure the response object keeps its default values.
        /// </summary>
        public RfidCapabilityQueryResponse GetRfidCapability(out string errStr)
        {
            errStr = "";
            RfidCapabilityQueryResponse ret = new RfidCapabilityQueryResponse();
            MsgRfidCapabilityQuery msg = new MsgRfidCapabilityQuery();
            if (Send(msg))
            {
                ret.AntennaCount = msg.ReceivedMessage.AntennaCount;
                ret.FreqList = msg.ReceivedMessage.FreqList;
                ret.MaxPower = msg.ReceivedMessage.MaxPower;
                ret.MinPower = msg.ReceivedMessage.MinPower;
                ret.RfidProtocolList = msg.ReceivedMessage.RfidProtocolList;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// Returns true only when the serial number echoed in the reply equals the one sent.
        /// </summary>
        public bool KeepAlive(int msgSerialNumber, out string errStr)
        {
            errStr = "";
            int id = 0;
            MsgKeepAlive msg = new MsgKeepAlive(msgSerialNumber);
            if (Send(msg))
            {
                id = msg.ReceivedMessage.MsgSerialNumber;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return (msgSerialNumber == id);
        }

        /// <summary>
        /// A failed reset reports ErrInfo directly, without looking up a result code.
        /// </summary>
        public bool ResetReader(out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgReaderReset msg = new MsgReaderReset();
            if (!Send(msg))
            {
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Commands that this reader type does not support return false or a default value, with a
        /// fixed unsupported-command message in errStr.
        /// </summary>
        public bool SetReaderAddress(byte address, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Converts the GPI reply into a map from 1-based port number to level: 1 for High, 0 for
        /// any other level. Ports beyond Port4 are skipped, and Dictionary.Add throws if the reply
        /// lists the same port twice.
        /// </summary>
        public Dictionary<byte, byte> GetGpiLevel(out string errStr)
        {
            errStr = "";
            Dictionary<byte, byte> result = new Dictionary<byte, byte>();
            MsgGpiQuery msg = new MsgGpiQuery();
            if (Send(msg))
            {
                foreach (GpioParameter item in msg.ReceivedMessage.GpiParams)
                {
                    switch (item.Port)
                    {
                        case GpioParameter.GpioPort.Port1:
                            result.Add(1, (byte)(item.Level == GpioParameter.GpioLevel.High ? 1 : 0));
                            break;
                        case GpioParameter.GpioPort.Port2:
                            result.Add(2, (byte)(item.Level == GpioParameter.GpioLevel.High ? 1 : 0));
                            break;
                        case GpioParameter.GpioPort.Port3:
                            result.Add(3, (byte)(item.Level == GpioParameter.GpioLevel.High ? 1 : 0));
                            break;
                        case GpioParameter.GpioPort.Port4:
                            result.Add(4, (byte)(item.Level == GpioParameter.GpioLevel.High ? 1 : 0));
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return result;
        }

        /// <summary>
        /// Reverses GetGpiLevel's numbering: key 1 becomes port enum value 0 and key 2 becomes
        /// value 1. Each level byte is cast to the level enum by its numeric value.
        /// </summary>
        public bool SetGpoLevel(Dictionary<byte, byte> gpoLevel, out string errStr)
        {
            bool ret = false;
            errStr = "";
            List<GpioParameter> t_param = new List<GpioParameter>();
            foreach (byte item in gpoLevel.Keys)
            {
                GpioParameter g = new GpioParameter();
                g.Port = (GpioParameter.GpioPort)(item - 1);
                g.Level = (GpioParameter.GpioLevel)gpoLevel[item];
                t_param.Add(g);
            }
            MsgGpoConfig msg = new MsgGpoConfig(t_param);
            if (Send(msg))
            {
                ret = true;
            }
            else
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Reads a single tag by way of inventory. It sends a one-shot inventory and returns the
        /// first tag report the notification handler delivers, or null if none arrives within 1000
        /// ms.
        /// </summary>
        public ReaderAPI.EntityClass.RxdTagData ReadTag(ReadTagParameter param, out string errStr)
        {
            errStr = "";
            RxdTagData data = null;
            ScanTagParameter stParam = new ScanTagParameter();
            stParam.Antenna = param.Antenna;
            stParam.IsLoop = false;
            stParam.SelectTagParameter = param.SelectTagParameter;
            MsgTagInventory msg;
            switch (param.MemoryBank)
            {
                // EPC reads add no bank parameters; the EPC arrives in the normal tag report.
                case MemoryBank.EPCMemory:
                    break;
                case MemoryBank.TIDMemory:
                    stParam.TidParameter = new byte[] { 0x00, param.MemoryBankLen };
                    break;
                case MemoryBank.UserMemory:
                    // The 16-bit pointer is split high byte first; pointer 0x0102 with length 4
                    // gives {0x01, 0x02, 0x04}.
                    stParam.UserDataParameter = new byte[] { (byte)(param.MemoryBankPtr >> 8), (byte)(param.MemoryBankPtr & 0xFF), param.MemoryBankLen };
                    break;
                default:
                    break;
            }
            if (is16Port)
            {
                ushort exant = (ushort)(param.Antenna >> 8 & 0xFFFF);
                msg = new MsgTagInventory(stParam, exant);
            }
            else
                msg = new MsgTagInventory(stParam);
            // The lock covers creating the wait state, the send and the whole wait. Concurrent
            // ReadTag calls therefore run one after another, and the handler only ever sees one
            // waiter.
            lock (lockStInventory)
            {
                // stInventory must be set before Send; otherwise a fast reply could be raised as
                // OnTagDataReceived instead of reaching this call.
                stInventory = new SingleTagInventoryInfo();
                stInventory.ev = new AutoResetEvent(false);
                // The Send result is not checked here; a failed send shows up as the wait timing
                // out.
                Send(msg);
                if (stInventory.ev.WaitOne(1000, true))
                {
                    data = stInventory.TagData;
                    // ev is cleared while stInventory stays set, so reports arriving during the
                    // 200 ms pause are discarded instead of being raised as events.
                    stInventory.ev = null;
                    Thread.Sleep(200);
                    stInventory = null;
                }
                else
                {
                    if (msg.ReceivedMessage != null)
                    {
                        msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                    }
                    errStr = msg.ErrInfo;
                    // On timeout, errStr is taken from the message, stInventory is released and
                    // null is returned.
                    stInventory = null;
                }
            }

            return data;
        }

        /// <summary>
        /// Reads the band and the frequency list with two separate queries. If only the band query
        /// fails, the band stays FCC and errStr stays empty.
        /// </summary>
        public ReaderAPI.EntityClass.FrequencyParameter GetFrequency(out string errStr)
        {

            errStr = "";
            FrequencyArea band = FrequencyArea.FCC;
            MsgFrequencyBandQuery msgBand = new MsgFrequencyBandQuery();
            if (Send(msgBand))
            {
                band = msgBand.ReceivedMessage.FrequencyBand;
            }
            // Stays null, and is returned as null, when the frequency query fails.
            FrequencyParameter ret = null;
            MsgFrequencyQuery msg = new MsgFrequencyQuery();
            if (Send(msg))
            {
                ret = msg.ReceivedMessage.FrequencyParam;
                // The band from the first query replaces whatever FrequencyBand the frequency
                // reply carried.
                ret.FrequencyBand = band;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// The band is configured first, and the frequency list is sent only if that succeeds.
        /// errStr comes from whichever message failed.
        /// </summary>
        public bool SetFrequency(FrequencyParameter freqParam, out string errStr)
        {

            bool ret = false;
            errStr = "";
            MsgFrequencyBandConfig msgBand = new MsgFrequencyBandConfig(freqParam.FrequencyBand);
            if (Send(msgBand))
            {
                MsgFrequencyConfig msg = new MsgFrequencyConfig(freqParam);
                if (Send(msg))
                {
                    ret = true;
                }
                else
                {
                    if (msg.ReceivedMessage != null)
                    {
                        msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                    }
                    errStr = msg.ErrInfo;
                }
            }
            else
            {
                if (msgBand.ReceivedMessage != null)
                {
                    msgBand.getErrInfo(((int)msgBand.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msgBand.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// Sends only freqParam.FrequencyBand; the object's other fields are not used.
        /// </summary>
        public bool SetFrequencyBand(FrequencyParameter freqParam, out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgFrequencyBandConfig msg = new MsgFrequencyBandConfig(freqParam.FrequencyBand);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// The firmware package is sent with the message's own timeout settings; errors follow the
        /// shared config pattern.
        /// </summary>
        public bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {

            bool ret = true;
            errStr = "";
            MsgFirmwareUpgrade msg = new MsgFirmwareUpgrade(package);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        public bool BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {

            bool ret = true;
            errStr = "";
            MsgBasebandUpgrade msg = new MsgBasebandUpgrade(package);
            // The baseband upgrade sets the message's Timeout to 1000 and IsReturn to true before
            // sending.
            msg.Timeout = 1000;
            msg.IsReturn = true;
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the query fails.
        /// </summary>
        public RS485Parameter GetRS485Parameter(out string errStr)
        {
            errStr = "";
            RS485Parameter param = null;
            MsgRS485ParamQuery msg = new MsgRS485ParamQuery();
            if (Send(msg))
            {
                param = msg.ReceivedMessage.RS485Param;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return param;
        }

        public bool SetRS485Parameter(RS485Parameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgRS485ParamConfig msg = new MsgRS485ParamConfig(param);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// The gate-side enum values are cast by number into WGParameter's enums, so both enum sets
        /// must keep the same numbering.
        /// </summary>
        public bool SetWGParameter(Gate_WGParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            WGParameter p = new WGParameter()
            {
                isenable = (WGParameter.WGEnable)param.isenable,
                format = (WGParameter.WGConnFormat)param.format,
                transcontent = (WGParameter.TransContent)param.transcontent
            };
            MsgWGParamConfig msg = new MsgWGParamConfig(p);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Casts the reply's enums back to the gate-side enums by number. On failure the returned
        /// object keeps its default values.
        /// </summary>
        public Gate_WGParameter GetWGParameter(out string errStr)
        {
            errStr = "";
            Gate_WGParameter param = new Gate_WGParameter();
            MsgWGParamQuery msg = new MsgWGParamQuery();
            if (Send(msg))
            {
                WGParameter wgparam = msg.ReceivedMessage.wgparam;
                param.isenable = (Gate_WGParameter.WGEnable)wgparam.isenable;
                param.format = (Gate_WGParameter.WGConnFormat)wgparam.format;
                param.transcontent = (Gate_WGParameter.TransContent)wgparam.transcontent;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return param;
        }

        /// <summary>
        /// Sends the repeat time and RSSI threshold together in one config message.
        /// </summary>
        public bool SetTagReportParamter(ushort repeatTime, byte rssi, out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgTagReportParamConfig msg = new MsgTagReportParamConfig(repeatTime, rssi);
            if (!Send(msg))
            {
                if (msg.ReceivedMessage != null)
                {
                    msg.getErrInfo(((int)msg.ReceivedMessage.ConfigResult).ToString("X2"));
                }
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        public TagReportParameter GetTagReportParamter(out string errStr)
        {
            TagReportParameter param = new TagReportParameter();
            errStr = "";
            MsgTagReportParamQuery msg = new MsgTagReportParamQuery();
            if (Send(msg))
            {
                param.repeatTime = msg.ReceivedMessage.repeatTime;
                param.rssi = msg.ReceivedMessage.rssi;
                // Filtering counts as enabled when either threshold is non-zero. repeatTime 0 with
                // rssi 5 gives true; both 0 gives false.
                param.FilterEnable = (param.rssi > 0 || param.repeatTime > 0) ? true : false;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return param;
        }


        public bool SwitchModuleGroup(byte group, out string errStr)
        {
            errStr = "";
            return true;//单天线设备不需要切换模块
        }

        public int GetModuleGroup(out string errStr)
        {
            errStr = "";
            return 0;
        }

        public ReaderInfo FirmwareVersionQuery(out string errStr)
        {
            errStr = "";
            return null;
        }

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
        /// Returns true only when Send succeeds, StatusCode is 0 and the reply's Result is 0x00. A
        /// non-zero StatusCode returns false with errStr left empty.
        /// </summary>
        public bool SetRFCarrier(uint ant, byte freq, out string errStr)
        {
            errStr = "";
            MsgCarrierWave msg = new MsgCarrierWave(ant, freq);
            if (Send(msg))
            {
                if (msg.StatusCode == 0)
                {
                    return (msg.ReceivedMessage.Result == 0x00);
                }
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return false;
        }

        /// <summary>
        /// On a successful query with StatusCode 0, derives return loss and standing-wave ratio
        /// from the forward and backward readings.
        /// </summary>
        public SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr)
        {
            SWRParameter param = new SWRParameter();
            errStr = "";
            MsgSWRQuery msg = new MsgSWRQuery();
            if (Send(msg))
            {
                if (msg.StatusCode == 0)
                {
                    param.Forward = msg.ReceivedMessage.Forward;
                    param.Backward = msg.ReceivedMessage.BackWord;
                    // Return loss is the forward-minus-backward difference divided by 4.4; a
                    // difference of 44 gives 10.
                    param.ReturnLoss = (param.Forward - param.Backward) / 4.4;
                    // t is 10 raised to the power -ReturnLoss/20; ReturnLoss 10 gives about 0.316.
                    double t = Math.Pow(10, param.ReturnLoss / -20);
                    // SWR is (1+t)/(1-t); t of 0.316 gives about 1.92. Equal forward and backward
                    // readings make t equal 1, so the double division yields positive infinity.
                    param.SWR = (1 + t) / (1 - t);
                }
                else
                {
                    errStr = msg.ErrInfo;
                }
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return param;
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

        /// <summary>
        /// A failed trigger-frame set reports ErrInfo directly, without looking up a result code.
        /// </summary>
        public bool Gate_SetTriggerFrame(Gate_TriggerFrameParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgSetTriggerFrame msg = new MsgSetTriggerFrame(param);
            if (!Send(msg))
            {
                errStr = msg.ErrInfo;
                return false;
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the query fails.
        /// </summary>
        public Gate_TriggerFrameParameter Gate_GetTriggerFrame(byte protocol, out string errStr)
        {
            errStr = "";
            Gate_TriggerFrameParameter param = null;
            MsgGetTriggerFrame msg = new MsgGetTriggerFrame();
            if (Send(msg))
            {
                param = msg.ReceivedMessage.Gate_TriggerFrameParam;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return param;
        }

        /// <summary>
        /// A successful Send is not enough: the reply's ConfigResult must also be 0x00. Otherwise
        /// errStr takes ErrInfo without looking up a result code.
        /// </summary>
        public bool SetIdelModeParam(IdelModeParam param, out string errStr)
        {
            bool ret = false;
            errStr = "";
            MsgIdelModeConfig msg = new MsgIdelModeConfig(param.IdelMode, param.IdelTime);
            if (Send(msg))
            {
                if (msg.ReceivedMessage.ConfigResult == 0x00)
                    ret = true;
                else
                    errStr = msg.ErrInfo;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// Returns null when Send fails or when StatusCode is non-zero; errStr is set in both
        /// cases.
        /// </summary>
        public IdelModeParam GetIdelModeParam(out string errStr)
        {
            errStr = "";
            MsgIdelModeQuery msg = new MsgIdelModeQuery();
            if (Send(msg))
            {
                if (msg.StatusCode == 0x00)
                {
                    return new IdelModeParam()
                    {
                        IdelMode = msg.ReceivedMessage.IdelMode,
                        IdelTime = msg.ReceivedMessage.IdelTime
                    };
                }
                else
                    errStr = msg.ErrInfo; ;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return null;
        }

        /// <summary>
        /// Follows the same success rule as SetIdelModeParam: Send must succeed and ConfigResult
        /// must be 0x00.
        /// </summary>
        public bool SetKeepTimeParam(KeepTimeParam param, out string errStr)
        {
            bool ret = false;
            errStr = "";
            MsgKeepTimeConfig msg = new MsgKeepTimeConfig(param.AntKeepTime, param.FreqKeepTime);
            if (Send(msg))
            {
                if (msg.ReceivedMessage.ConfigResult == 0x00)
                    ret = true;
                else
                    errStr = msg.ErrInfo;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return ret;
        }

        public KeepTimeParam GetKeepTimeParam(out string errStr)
        {
            errStr = "";
            MsgKeepTimeQuery msg = new MsgKeepTimeQuery();
            if (Send(msg))
            {
                if (msg.StatusCode == 0x00)
                {
                    // Only AntKeepTime is filled, from the reply's KeepTime; FreqKeepTime keeps
                    // its default value.
                    return new KeepTimeParam()
                    {
                        AntKeepTime = msg.ReceivedMessage.KeepTime
                    };
                }
                else
                    errStr = msg.ErrInfo; ;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return null;
        }

        /// <summary>
        /// A failed protocol change reports ErrInfo directly, without looking up a result code.
        /// </summary>
        public bool SetProtocolType(ProtocolVersion protocol, out string errStr)
        {
            bool ret = true;
            errStr = "";
            MsgProtocolTypeConfig msg = new MsgProtocolTypeConfig(protocol);
            if (!Send(msg))
            {
                errStr = msg.ErrInfo;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Any exception thrown while building or sending the query is swallowed and Unknown is
        /// returned. errStr is set only when Send returns false.
        /// </summary>
        public ProtocolVersion GetProtocolType(out string errStr)
        {
            errStr = "";
            ProtocolVersion ret = ProtocolVersion.Unknown;

            try
            {
                MsgProtocolTypeQuery msg = new MsgProtocolTypeQuery();
                if (Send(msg))
                {
                    ret = msg.ReceivedMessage.Protocol;
                }
                else
                {
                    errStr = msg.ErrInfo;
                }
            }
            catch (Exception)
            {
                
            }
            return ret;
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

        public byte GetPowerAjustParam(byte subfreq, byte power, out string errStr)
        {
            errStr = "不支持的指令";
            return 0;
        }

        /// <summary>
        /// Returns null together with the unsupported-command message.
        /// </summary>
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

        public bool SetDeviceCode(string devicecode, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Returns an empty string, not null, together with the unsupported-command message.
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

        #endregion
    }
}
