/*
 * Drives a gate controller that carries an inner reader module, exposing the IReader operations in
 * one of two ways: by sending gate frames directly, or by wrapping LRP, CRP or GXP module commands
 * in Gate_PassingMessages, chosen per call by SubProtocolVer. Replies are read from the same
 * message objects after Send returns. Unsolicited frames flow through
 * Reader_OnMessageNotificationReceived, which filters by RS-485 address, unwraps pass-through
 * frames by their module type and raises the public tag and IO events. Shared fields link the
 * calls: GetRfidCapability and GetPowerList set is16Port and isLrp8, which later tag commands and
 * power queries consult. scanTag ties the scan methods and the scanTid worker thread to Stop, and
 * ReadTag parks a SingleTagInventoryInfo that the notification handler fills. SubProtocolVer must
 * match the module before other calls, and a capability or power query should come before
 * antenna-addressed tag commands so the port flags are set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using ReaderAPI.Protocol.CRP;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// Inherits connection handling, framing and the Send round trip from BaseReader; the explicit
    /// IReader members further down forward to those base members.
    /// </summary>
    internal class Reader : BaseReader, IReader
    {
        /// <summary>
        /// Set to true by GetRfidCapability when an LRP module answers the 8-antenna power query
        /// with 1 or 8 values, or when a CRP or GXP module reports 8 to 15 antennas. GetPowerList
        /// then uses the 8-antenna LRP query. Nothing in this class sets it back to false.
        /// </summary>
        private bool isLrp8;
        /// <summary>
        /// Set to true when a module reports 16 or more antennas or power entries. Tag commands
        /// then split the caller's antenna value into a low-byte antenna and a port number taken
        /// from the bits above it. It is only ever set, so it persists even if the module type
        /// changes later.
        /// </summary>
        private bool is16Port;
        /// <summary>
        /// Run flag shared by ScanEPC, ScanTID, the scanTid worker thread and Stop: the scan
        /// methods set it, Stop clears it, and the worker loop and its event raise check it on
        /// every pass.
        /// </summary>
        private bool scanTag;
        private object lockEvent = new object();
        private object lockinfo = new object();
        /// <summary>
        /// Cache of the last GRP inventory-mode reply, refreshed by GetEpcBasebandParameter and
        /// GetInventoryMode and exposed through the inventoryParam property.
        /// </summary>
        private InventoryParam inventoryparam = new InventoryParam();
        /// <summary>
        /// Memory bank that the notification handler writes into unsolicited LRP ReadTag replies.
        /// It starts as EPC, and scanTid sets it to TID before each of its reads, so it always
        /// holds the bank last requested.
        /// </summary>
        private MemoryBank memBank = MemoryBank.EPCMemory;
        /// <summary>
        /// Set by ReadTag through a CRP or GXP module while it waits; the pass-through handler
        /// hands it the module's tag report instead of raising OnTagDataReceived.
        /// </summary>
        private ReaderAPI.Protocol.CRP.Reader.SingleTagInventoryInfo singleTagInventoryInfo;

        /// <summary>
        /// Hooks no handlers, so an instance built this way never raises the tag, IO or
        /// broken-connection events.
        /// </summary>
        public Reader() { }

        /// <summary>
        /// Subscribes the notification and broken-connection handlers to the base events, so frames
        /// the base reader receives reach this class's public events.
        /// </summary>
        public Reader(string readerName)
            : base(readerName)
        {
            OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
            OnBrokenConnectReceived += new BrokenConnetHandle(Reader_OnBrokenConnectReceived);
        }
      
        /// <summary>
        /// Relays the base broken-connection notification to OnBrokenConnect; with no subscriber
        /// the notification is dropped.
        /// </summary>
        void Reader_OnBrokenConnectReceived(IMessageNotification e)
        {
            if (OnBrokenConnect != null)
                OnBrokenConnect(e);
        }

        /// <summary>
        /// Same event wiring as the name-only constructor, for an explicit connection string and
        /// port.
        /// </summary>
        public Reader(string connStr, IPort commPort)
            : base(connStr, commPort)
        {
            OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
            OnBrokenConnectReceived += new BrokenConnetHandle(Reader_OnBrokenConnectReceived);
        }
        /// <summary>
        /// Folds any exception from base.Connect into errStr and then reports IsConnected. The
        /// result therefore reflects the base connection state after the attempt, not whether an
        /// exception occurred.
        /// </summary>
        public bool Connect(out string errStr)
        {
            errStr = "";
            try
            {
                base.Connect();
            }
            catch (Exception ex)
            {
                errStr = ex.Message;
            }
            return IsConnected;
        }
        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="errStr"></param>
        public void Disconnect(out string errStr)
        {
            // Exceptions from base.Disconnect end up only in errStr. The method has no return
            // value, so an empty errStr is the caller's only sign that the disconnect went
            // through.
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

        /// <summary>
        /// Runs for every notification from the base reader. It keeps only frames meant for this
        /// RS-485 address and turns real-time and gate tag frames into RxdTagData. It raises the IO
        /// events for trigger and signal frames. For pass-through frames it parses the wrapped
        /// module frame and reports its tag data, first offering CRP and GXP tags to a waiting
        /// ReadTag.
        /// </summary>
        private void Reader_OnMessageNotificationReceived(BaseReader reader, IMessageNotification msg)
        {
            // On an RS-485 bus every reader hears every frame. A frame is kept when it carries the
            // broadcast Overall address or this port's own address; with port address 3, a frame
            // for address 5 is dropped and one for Overall is kept.
            if (reader.CommPort is Rs485Port && msg is MessageFrame)
            {
                byte commPortAddress = ((Rs485Port)reader.CommPort).Address;
                byte address = ((MessageFrame)msg).address;
                if (address != (byte)Address.Overall && commPortAddress != address)
                    return;
            }

            if (msg is RxdRealTimeInventory)
            {
                RxdTagData tag = new RxdTagData();
                RxdRealTimeInventory rfid = msg as RxdRealTimeInventory;
                // The module counts antennas from 0; adding 1 gives the 1-based number callers
                // see, so antenna 0 is reported as 1.
                tag.Antenna = (byte)(rfid.ReceivedMessage.Antenna+1);
                tag.EPC = rfid.ReceivedMessage.EPC;
                tag.RSSI = rfid.ReceivedMessage.RSSI;
                if (OnTagDataReceived != null)
                    OnTagDataReceived(reader.ReaderName, tag);
            }
            else if (msg is Gate_RxdTagData)
            {
                Gate_RxdTagData rfid = msg as Gate_RxdTagData;
                // Gate tag frames already carry a finished RxdTagData, which is passed on
                // unchanged.
                if (OnTagDataReceived != null)
                    OnTagDataReceived(reader.ReaderName, rfid.ReceivedMessage.TagData);
            }

            #region IO
            // IO states are forwarded as the raw values from the gate frame. Each event fires only
            // when it has a subscriber, otherwise the frame is dropped.
            if (msg is Gate_RxdGpiTriggerState)
            {
                Gate_RxdGpiTriggerState rfid_state = msg as Gate_RxdGpiTriggerState;
                if (OnRxdGpiTriggerState != null)
                    OnRxdGpiTriggerState(reader.ReaderName, rfid_state.ReceivedMessage.GpiState);
            }
            else if (msg is Gate_RxdIrTriggerState)
            {
                Gate_RxdIrTriggerState rfid_state = msg as Gate_RxdIrTriggerState;
                if (OnRxdIrTriggerState != null)
                    OnRxdIrTriggerState(reader.ReaderName, rfid_state.ReceivedMessage.IrState);
            }
            else if (msg is Gate_TriggerRxdDataState)
            {
                Gate_TriggerRxdDataState rfid_state = msg as Gate_TriggerRxdDataState;
                if (OnTriggerRxdDataState != null)
                    OnTriggerRxdDataState(reader.ReaderName, rfid_state.ReceivedMessage.TriggerState);
            }
            else if (msg is MsgRxdRFSignalAjust)
            {
                MsgRxdRFSignalAjust rfid_state = msg as MsgRxdRFSignalAjust;
                if (OnRFSignalAdjust != null)
                    OnRFSignalAdjust(reader.ReaderName, rfid_state.ReceivedMessage.RFSignalAdjust);
            }
            #endregion

            else if (msg is Gate_PassingMessages)
            {
                Gate_PassingMessages mm = msg as Gate_PassingMessages;

                // The wrapped frame is parsed with the module type named in the envelope, so a
                // single gate connection can carry GXP, CRP, LRP or RRP replies.
                IMessageNotification message = Decode.ParseSubMessageNotification(mm.ReceivedMessage.MessageFrame, mm.ReceivedMessage.MType);

                // Each recognised module tag type is copied into an RxdTagData; a parsed
                // sub-message of any other type raises nothing.
                if (message is ReaderAPI.Protocol.CRP.MsgRxdTagData)
                {
                    RxdTagData tagdata = new RxdTagData();
                    ReaderAPI.Protocol.CRP.MsgRxdTagData msg_tag = (ReaderAPI.Protocol.CRP.MsgRxdTagData)message;
                    tagdata.Antenna = msg_tag.ReceivedMessage.Antenna;
                    tagdata.EPC = msg_tag.ReceivedMessage.EPC;
                    tagdata.RSSI = msg_tag.ReceivedMessage.RSSI;
                    tagdata.TID = msg_tag.ReceivedMessage.TID;
                    tagdata.UserData = msg_tag.ReceivedMessage.UserData;
                    // A CRP tag is first offered to a waiting ReadTag. Only when no ReadTag is
                    // waiting does it go to OnTagDataReceived, so single reads and continuous
                    // reporting never both receive the same report.
                    if (!TakeSingleTag(tagdata) && OnTagDataReceived != null)
                        OnTagDataReceived(reader.ReaderName, tagdata);
                }
                else if (message is ReaderAPI.Protocol.GXP.MsgRxdTagData)
                {
                    ReaderAPI.Protocol.GXP.MsgRxdTagData msg_tag = (ReaderAPI.Protocol.GXP.MsgRxdTagData)message;
                    RxdTagData tagdata = new RxdTagData { Antenna = msg_tag.ReceivedMessage.Antenna, EPC = msg_tag.ReceivedMessage.EPC,
                        RSSI = msg_tag.ReceivedMessage.RSSI, TID = msg_tag.ReceivedMessage.TID, UserData = msg_tag.ReceivedMessage.UserData };
                    // GXP tags take the same route as CRP tags: to a waiting ReadTag first, to the
                    // event otherwise.
                    if (!TakeSingleTag(tagdata) && OnTagDataReceived != null)
                        OnTagDataReceived(reader.ReaderName, tagdata);
                }
                else if (message is ReaderAPI.Protocol.CRP.MsgRxd6BTagData)
                {
                    RxdTagData tagdata = new RxdTagData();
                    ReaderAPI.Protocol.CRP.MsgRxd6BTagData msg_tag = (ReaderAPI.Protocol.CRP.MsgRxd6BTagData)message;
                    tagdata.Antenna = msg_tag.ReceivedMessage.Antenna;
                    tagdata.EPC = msg_tag.ReceivedMessage.EPC;
                    tagdata.RSSI = msg_tag.ReceivedMessage.RSSI;
                    tagdata.TID = msg_tag.ReceivedMessage.TID;
                    tagdata.UserData = msg_tag.ReceivedMessage.UserData;
                    // 6B tag data is never offered to ReadTag; it goes straight to the event when
                    // someone subscribes.
                    if (OnTagDataReceived != null)
                        OnTagDataReceived(reader.ReaderName, tagdata);
                }
                else if (message is ReaderAPI.Protocol.LRP.RxdRealTimeInventory)
                {
                    RxdTagData tagdata = new RxdTagData();
                    ReaderAPI.Protocol.LRP.RxdRealTimeInventory msg_tag = (ReaderAPI.Protocol.LRP.RxdRealTimeInventory)message;
                    // As with direct real-time frames, the 0-based LRP antenna is shifted to
                    // 1-based.
                    tagdata.Antenna = (byte)(msg_tag.ReceivedMessage.Antenna + 1);
                    tagdata.EPC = msg_tag.ReceivedMessage.EPC;
                    tagdata.RSSI = msg_tag.ReceivedMessage.RSSI;
                    if (OnTagDataReceived != null)
                        OnTagDataReceived(reader.ReaderName, tagdata);
                }
                else if (message is ReaderAPI.Protocol.LRP.ReadTag)
                {
                    RxdTagData tagdata = new RxdTagData();
                    ReaderAPI.Protocol.LRP.ReadTag msg_tag = (ReaderAPI.Protocol.LRP.ReadTag)message;
                    // The wrapped ReadTag carries no request of its own. readParam is therefore
                    // given a fresh ReadTagParameter holding memBank, the bank last requested (EPC
                    // by default, TID while scanTid runs), before any TagData field is read.
                    msg_tag.readParam = new ReadTagParameter();
                    msg_tag.readParam.MemoryBank = memBank;
                    tagdata.Antenna = (byte)(msg_tag.ReceivedMessage.TagData.Antenna+1);
                    tagdata.EPC = msg_tag.ReceivedMessage.TagData.EPC;
                    tagdata.TID = msg_tag.ReceivedMessage.TagData.TID;
                    tagdata.RSSI = msg_tag.ReceivedMessage.TagData.RSSI;
                    tagdata.UserData = msg_tag.ReceivedMessage.TagData.UserData;
                    if (OnTagDataReceived != null)
                        OnTagDataReceived(reader.ReaderName, tagdata);
                }
                else if (message is ReaderAPI.Protocol.RRP.MsgTagInventory)
                {
                    if (message.ReceivedData.Length <= 8)
                        return;
                    RxdTagData tagdata = new RxdTagData();
                    ReaderAPI.Protocol.RRP.MsgTagInventory msg_tag = (ReaderAPI.Protocol.RRP.MsgTagInventory)message;
                    
                    tagdata.Antenna = msg_tag.ReceivedMessage.Antenna;
                    tagdata.EPC = msg_tag.ReceivedMessage.EPC;
                    tagdata.RSSI = msg_tag.ReceivedMessage.RSSI;
                    tagdata.TID = msg_tag.ReceivedMessage.TID;
                }
            }
        }

        /// <summary>
        /// A waiting ReadTag takes the tag; once it has one, later reports are dropped until it
        /// returns. False when no ReadTag waits.
        /// </summary>
        private bool TakeSingleTag(RxdTagData tagdata)
        {
            // The field is read once into a local so that ReadTag clearing it from another thread
            // cannot null it between the check and the use.
            ReaderAPI.Protocol.CRP.Reader.SingleTagInventoryInfo slot = singleTagInventoryInfo;
            if (slot == null)
                return false;
            // While ReadTag is still waiting, ev is non-null: the tag is stored and the waiter
            // woken. After the wait, ReadTag sets ev to null but keeps the slot for its 200 ms
            // pause; reports arriving then return true without being stored.
            if (slot.ev != null)
            {
                slot.TagData = tagdata;
                slot.ev.Set();
            }
            return true;
        }

        /// <summary>
        /// RS-485 frames get the port's address stamped in before the base Send, replacing any
        /// address the caller set on the frame. A null message returns false without touching the
        /// port.
        /// </summary>
        public override bool Send(IMessage msg)
        {
            if (msg == null)
                return false;
            else if (CommPort != null && CommPort is Rs485Port && msg is MessageFrame)
            {
                ((MessageFrame)msg).address = ((Rs485Port)CommPort).Address;
            }

            return base.Send(msg);
        }

        /// <summary>
        /// Detaches the handler when the object is collected. Removing a freshly built delegate
        /// works because delegates compare equal by target and method.
        /// </summary>
        ~Reader()
        {
            OnMessageNotificationReceived -= new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        /// <summary>
        /// The explicit IReader members map straight onto the BaseReader members of the same name.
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

        bool IReader.IsConnected { get { return IsConnected; } }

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
        /// Module protocol behind the gate, LRP until SetProtocolType or the setter changes it.
        /// Most methods branch on it and send nothing for a value they have no branch for.
        /// </summary>
        private ProtocolVersion subprotocolver = ProtocolVersion.LRP;

        /// <summary>
        /// Plain accessor: changing it here tells the device nothing, unlike SetProtocolType, which
        /// also sends the module-type command.
        /// </summary>
        public ProtocolVersion SubProtocolVer
        {
            get { return subprotocolver; }
            set { subprotocolver = value; }
        }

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
        /// The getter returns the cached object itself, so a reference fetched earlier sees later
        /// GRP query updates; the setter replaces the cache outright.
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
        /// The gate has no module groups: Group always reads 0 and ignores writes.
        /// </summary>
        byte IReader.Group { get { return 0; } set { } }

        /// <summary>
        /// Tag reports can come from real-time, gate and pass-through frames and from the scanTid
        /// worker thread. Handlers may therefore run on that worker thread as well as on whichever
        /// thread delivers base notifications.
        /// </summary>
        public event TagDataReceivedHandle OnTagDataReceived;
        public event RxdGpiTriggerStateHandle OnRxdGpiTriggerState;
        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;
        /// <summary>
        /// Raised from the base broken-connection event through Reader_OnBrokenConnectReceived.
        /// </summary>
        public event BrokenConnetHandle OnBrokenConnect;
        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;
        public event RxdRFSignalTestHandle OnRFSignalAdjust;
        /// <summary>
        /// Queries the baseband version with a direct gate frame. Only a failed Send fills errStr;
        /// a reply with a status other than Success returns null and leaves errStr empty.
        /// </summary>
        public ReaderAPI.EntityClass.ReaderInfo ReaderInfoQuery(out string errStr)
        {
            errStr = "";
            ReaderAPI.EntityClass.ReaderInfo reader = new ReaderAPI.EntityClass.ReaderInfo();
            Gate_GetBaseBandVersion msg = new Gate_GetBaseBandVersion();
            if (this.Send(msg))
            {
                if (msg.StatusCode == MsgStatusCode.Success)
                {
                    reader.Version = msg.ReceivedMessage.Version;
                    return reader;
                }
            }
            else
                errStr = msg.ErrInfo;
            return null;
        }

        /// <summary>
        /// Same pattern as ReaderInfoQuery, using the controller-board version query instead of the
        /// baseband one.
        /// </summary>
        public ReaderAPI.EntityClass.ReaderInfo FirmwareVersionQuery(out string errStr)
        {
            errStr = "";
            ReaderAPI.EntityClass.ReaderInfo reader = new ReaderAPI.EntityClass.ReaderInfo();
            Gate_CtrbVersionQuery msg = new Gate_CtrbVersionQuery();
            if (this.Send(msg))
            {
                if (msg.StatusCode == MsgStatusCode.Success)
                {
                    reader.Version = msg.ReceivedMessage.Version;
                    return reader;
                }
            }
            else
                errStr = msg.ErrInfo;
            return null;
        }

        /// <summary>
        /// Answers from the local connection string, not from the device. For an RS232 port, the
        /// second comma-separated field names the rate, and "R" is prefixed to form the enum name:
        /// a field of 9600 gives BaudRate.R9600. Other port types report R115200. A string without
        /// a second field, or a rate with no enum member, throws.
        /// </summary>
        public BaudRate GetComParameter(out string errStr)
        {
            errStr = "";
            BaudRate baudRate = BaudRate.R115200;
            if (CommPort.Port == PortType.RS232)
            {
                string[] conn = CommPort.ConnStr.Split(',');
                baudRate = (BaudRate)Enum.Parse(typeof(BaudRate), "R" + conn[1]);
            }
            return baudRate;
        }

        private messageInfo info;
        /// <summary>
        /// Returns antenna number (counted from 1) mapped to power. The query follows
        /// SubProtocolVer: LRP wraps a 4- or 8-antenna query depending on isLrp8, CRP and GXP
        /// return the module's own map, and GRP numbers the gate's list. A failed Send leaves the
        /// dictionary empty with errStr set. An unhandled protocol returns it empty with errStr
        /// empty.
        /// </summary>
        public Dictionary<byte, byte> GetPowerList(out string errStr)
        {
            errStr = "";
            Dictionary<byte, byte> powerList = new Dictionary<byte, byte>();
            if (SubProtocolVer == ProtocolVersion.LRP)
            {
                // isLrp8 is set by GetRfidCapability, so until that call an 8-antenna LRP module
                // is queried with the 4-antenna command.
                if (isLrp8)
                {
                    ReaderAPI.Protocol.LRP.PowerQuery8Ant powerQuery = new ReaderAPI.Protocol.LRP.PowerQuery8Ant();
                    Gate_PassingMessages msg = new Gate_PassingMessages(ProtocolVersion.LRP, 1, powerQuery);
                    if (Send(msg))
                    {
                        // A reply whose sub-message is of another type leaves both the dictionary
                        // and errStr empty; only a failed Send copies the wrapper's ErrInfo.
                        if (msg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.PowerQuery8Ant)
                        {
                            // A single value means one power shared by all antennas, so it is
                            // copied to antennas 1 to 8: a reply of [20] gives {1:20, 2:20, …,
                            // 8:20}.
                            if (((ReaderAPI.Protocol.LRP.PowerQuery8Ant)msg.ReceivedMessage.SubMessage).ReceivedMessage.Power.Length == 1)
                            {
                                for (int i = 8, j = 1; j <= i; j++)
                                {
                                    powerList.Add((byte)j, ((ReaderAPI.Protocol.LRP.PowerQuery8Ant)msg.ReceivedMessage.SubMessage).ReceivedMessage.Power[0]);
                                }
                            }
                            else
                            {
                                // Otherwise each value is numbered in reply order from 1: [20, 25]
                                // gives {1:20, 2:25}.
                                byte index = 1;
                                foreach (byte power in ((ReaderAPI.Protocol.LRP.PowerQuery8Ant)msg.ReceivedMessage.SubMessage).ReceivedMessage.Power)
                                {
                                    powerList.Add(index, power);
                                    index++;
                                }
                            }
                        }
                    }
                    else
                    {
                        errStr = msg.ErrInfo;
                    }
                }
                else
                {
                    ReaderAPI.Protocol.LRP.PowerQuery powerQuery = new ReaderAPI.Protocol.LRP.PowerQuery();
                    Gate_PassingMessages msg = new Gate_PassingMessages(ProtocolVersion.LRP, 1, powerQuery);
                    if (Send(msg))
                    {
                        if (msg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.PowerQuery)
                        {
                            // The 4-antenna variant copies a single shared value to antennas 1 to
                            // 4 only.
                            if (((ReaderAPI.Protocol.LRP.PowerQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.Power.Length == 1)
                            {
                                for (int i = 4, j = 1; j <= i; j++)
                                {
                                    powerList.Add((byte)j, ((ReaderAPI.Protocol.LRP.PowerQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.Power[0]);
                                }
                            }
                            else
                            {
                                byte index = 1;
                                foreach (byte power in ((ReaderAPI.Protocol.LRP.PowerQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.Power)
                                {
                                    powerList.Add(index, power);
                                    index++;
                                }
                            }
                        }
                    }
                    else
                    {
                        errStr = msg.ErrInfo;
                    }
                }
            }
            else if (SubProtocolVer == ProtocolVersion.CRP)
            {
                ReaderAPI.Protocol.CRP.MsgPowerQuery powerQuery = new ReaderAPI.Protocol.CRP.MsgPowerQuery();
                Gate_PassingMessages msg = new Gate_PassingMessages(ProtocolVersion.CRP, 1, powerQuery);
                if (Send(msg))
                {
                    // The module's own dictionary is returned as is, keyed the way the module keys
                    // it.
                    powerList = ((ReaderAPI.Protocol.CRP.MsgPowerQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.PowerList;
                    // 16 or more entries marks the module as 16-port for the tag commands that
                    // follow; fewer entries do not clear an earlier mark.
                    if (powerList.Count >= 16)
                        is16Port = true;
                }
                else
                {
                    errStr = msg.ErrInfo;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GXP)
            {
                ReaderAPI.Protocol.GXP.MsgPowerQuery powerQuery = new ReaderAPI.Protocol.GXP.MsgPowerQuery();
                Gate_PassingMessages msg = new Gate_PassingMessages(ProtocolVersion.GXP, 1, powerQuery);
                if (Send(msg))
                {
                    powerList = ((ReaderAPI.Protocol.GXP.MsgPowerQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.PowerList;
                    if (powerList.Count >= 16)
                        is16Port = true;
                }
                else
                {
                    errStr = msg.ErrInfo;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GRP)
            {
                Gate_PowerListQuery powerQuery = new Gate_PowerListQuery();
                // A null reply after a successful Send also counts as failure and copies ErrInfo
                // into errStr.
                if (this.Send(powerQuery) && powerQuery.ReceivedMessage != null)
                {
                    // Gate values are numbered from 1 in list order, as in the LRP branch.
                    byte index = 1;
                    foreach (byte power in powerQuery.ReceivedMessage.PowerList)
                    {
                        powerList.Add(index, power);
                        index++;
                    }
                    if (powerList.Count >= 16)
                        is16Port = true;
                }
                else
                {
                    errStr = powerQuery.ErrInfo;
                }
            }
            return powerList;
        }

        /// <summary>
        /// Kills a tag through the current module. LRP takes the caller's parameters unchanged. CRP
        /// and GXP rebuild them with the antenna cut to its low byte and, on 16-port modules, add a
        /// port number from the higher bits. GRP sends a gate frame and also checks the kill result
        /// byte. An unhandled protocol returns true without sending.
        /// </summary>
        public bool KillTag(KillTagParameter param, out string errStr)
        {
            bool returnValue = true;

            errStr = "";

            if (SubProtocolVer == ProtocolVersion.LRP)
            {
                ReaderAPI.Protocol.LRP.KillTag msg = new ReaderAPI.Protocol.LRP.KillTag(param);
                Gate_PassingMessages killtag = new Gate_PassingMessages(ProtocolVersion.LRP, 1, msg);
                if (!Send(killtag))
                {
                    errStr = killtag.ErrInfo;
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.CRP)
            {
                KillTagParameter msgParam = new KillTagParameter();
                // Only the low byte of Antenna goes into the parameter: 0x0203 gives antenna 0x03.
                msgParam.Antenna = (byte)param.Antenna;
                msgParam.KillPassword = param.KillPassword;
                msgParam.SelectTagParameter = param.SelectTagParameter;
                ReaderAPI.Protocol.CRP.MsgKillTag msg;
                if (is16Port)
                {
                    // The port comes from bits 8 to 23 of the caller's value, so 0x0203 gives port
                    // 0x02. It is taken from param, not msgParam, because msgParam.Antenna has
                    // already lost those bits.
                    ushort PortNum = (ushort)((param.Antenna >> 8) & 0xFFFF);
                    msg = new ReaderAPI.Protocol.CRP.MsgKillTag(msgParam, PortNum);
                }
                else
                {
                    msg = new ReaderAPI.Protocol.CRP.MsgKillTag(msgParam);
                }
                // For CRP and GXP only Send's result decides success; no result byte from the
                // module is checked.
                Gate_PassingMessages killtag = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (!Send(killtag))
                {
                    errStr = killtag.ErrInfo;
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GXP)
            {
                KillTagParameter msgParam = new KillTagParameter();
                msgParam.Antenna = (byte)param.Antenna;
                msgParam.KillPassword = param.KillPassword;
                msgParam.SelectTagParameter = param.SelectTagParameter;
                ReaderAPI.Protocol.GXP.MsgKillTag msg;
                if (is16Port)
                {
                    ushort PortNum = (ushort)((param.Antenna >> 8) & 0xFFFF);
                    msg = new ReaderAPI.Protocol.GXP.MsgKillTag(msgParam, PortNum);
                }
                else
                {
                    msg = new ReaderAPI.Protocol.GXP.MsgKillTag(msgParam);
                }
                Gate_PassingMessages killtag = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (!Send(killtag))
                {
                    errStr = killtag.ErrInfo;
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GRP)
            {
                MsgKillTag killtag = new MsgKillTag(new KillTagParameter()
                {
                    Antenna = param.Antenna,
                    KillPassword = param.KillPassword,
                    SelectTagParameter = param.SelectTagParameter,
                }
                );
                if (this.Send(killtag))
                {
                    // A successful Send with no reply leaves returnValue at true. With a reply,
                    // any KillResult other than Success fails and copies the frame's ErrInfo.
                    if (killtag.ReceivedMessage != null)
                    {
                        if (killtag.ReceivedMessage.KillResult != (byte)MsgStatusCode.Success)
                        {
                            errStr = killtag.ErrInfo;
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                }
                else
                {
                    errStr = killtag.ErrInfo;
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same routing as KillTag, carrying access password, memory area and lock type. LRP gets
        /// the caller's parameters as they are, CRP and GXP a rebuilt copy, and GRP a gate frame
        /// whose LockResult is checked.
        /// </summary>
        public bool LockTag(LockTagParameter param, out string errStr)
        {
            bool returnValue = true;

            errStr = "";
            if (SubProtocolVer == ProtocolVersion.LRP)
            {
                ReaderAPI.Protocol.LRP.LockTag msg = new ReaderAPI.Protocol.LRP.LockTag(param);
                Gate_PassingMessages lockTag = new Gate_PassingMessages(ProtocolVersion.LRP, 1, msg);
                if (!Send(lockTag))
                {
                    errStr = lockTag.ErrInfo;
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.CRP)
            {
                LockTagParameter msgParam = new LockTagParameter();
                msgParam.AccessPassword = param.AccessPassword;
                // Antenna is cut to its low byte, and on 16-port modules the port is taken from
                // bits 8 to 23 of the caller's value, exactly as in KillTag.
                msgParam.Antenna = (byte)param.Antenna;
                msgParam.LockMemory = param.LockMemory;
                msgParam.LockType = param.LockType;
                msgParam.SelectTagParameter = param.SelectTagParameter;
                ReaderAPI.Protocol.CRP.MsgLockTag msg;
                if (is16Port)
                {
                    ushort PortNum = (ushort)((param.Antenna >> 8) & 0xFFFF);
                    msg = new ReaderAPI.Protocol.CRP.MsgLockTag(msgParam, PortNum);
                }
                else
                {
                    msg = new ReaderAPI.Protocol.CRP.MsgLockTag(msgParam);
                }
                Gate_PassingMessages lockTag = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (!Send(lockTag))
                {
                    errStr = lockTag.ErrInfo;
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GXP)
            {
                LockTagParameter msgParam = new LockTagParameter();
                msgParam.AccessPassword = param.AccessPassword;
                msgParam.Antenna = (byte)param.Antenna;
                msgParam.LockMemory = param.LockMemory;
                msgParam.LockType = param.LockType;
                msgParam.SelectTagParameter = param.SelectTagParameter;
                ReaderAPI.Protocol.GXP.MsgLockTag msg;
                if (is16Port)
                {
                    ushort PortNum = (ushort)((param.Antenna >> 8) & 0xFFFF);
                    msg = new ReaderAPI.Protocol.GXP.MsgLockTag(msgParam, PortNum);
                }
                else
                {
                    msg = new ReaderAPI.Protocol.GXP.MsgLockTag(msgParam);
                }
                Gate_PassingMessages lockTag = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (!Send(lockTag))
                {
                    errStr = lockTag.ErrInfo;
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GRP)
            {
                MsgLockTag lockTag = new MsgLockTag(new LockTagParameter()
                {
                    Antenna = param.Antenna,
                    LockMemory = param.LockMemory,
                    LockType = param.LockType,
                    AccessPassword = param.AccessPassword,
                    SelectTagParameter = param.SelectTagParameter,
                }
                );

                if (this.Send(lockTag))
                {
                    if (lockTag.ReceivedMessage != null)
                    {
                        // As in KillTag, a missing GRP reply after a successful Send still returns
                        // true; only a LockResult other than Success fails.
                        if (lockTag.ReceivedMessage.LockResult != (byte)MsgStatusCode.Success)
                        {
                            errStr = lockTag.ErrInfo;
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                }
                else
                {
                    errStr = lockTag.ErrInfo;
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Starts EPC inventory. LRP and GRP raise scanTag and send the gate manual-inventory
        /// start. CRP and GXP wrap the module's inventory command with the antenna's low byte and
        /// isLoop. An unhandled protocol returns true without sending anything.
        /// </summary>
        public bool ScanEPC(uint antenna, bool isLoop, out string errStr)
        {
            bool returnValue = true;

            errStr = "";

            if (SubProtocolVer == ProtocolVersion.LRP)
            {
                scanTag = true;
                // The LRP path ignores both antenna and isLoop: the gate start frame is built
                // without scan parameters.
                Gate_ManualInventory msgt = new Gate_ManualInventory(true);
                if (!Send(msgt))
                {
                    errStr = msgt.ErrInfo;
                    returnValue = false;
                }
                else
                {
                    returnValue = true;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GRP)
            {
                scanTag = true;
                ScanTagParameter scanParam = new ScanTagParameter();
                scanParam.Antenna = antenna;
                // GRP passes the full antenna value, but isLoop is not copied into scanParam here.
                Gate_ManualInventory msgt = new Gate_ManualInventory(true, scanParam);
                if (!Send(msgt))
                {
                    errStr = msgt.ErrInfo;
                    returnValue = false;
                }
                else
                {
                    returnValue = true;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.CRP)
            {
                ScanTagParameter scanParam = new ScanTagParameter();
                scanParam.Antenna = (byte)antenna;
                scanParam.IsLoop = isLoop;
                ReaderAPI.Protocol.CRP.MsgTagInventory msg;
                if (is16Port)
                {
                    ushort PortNum = (ushort)((scanParam.Antenna >> 8) & 0xFFFF);

                    msg = new ReaderAPI.Protocol.CRP.MsgTagInventory(scanParam, PortNum);
                }
                else
                {
                    msg = new ReaderAPI.Protocol.CRP.MsgTagInventory(scanParam);
                }
                Gate_PassingMessages ScanEPC = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (!Send(ScanEPC))
                {
                    // On failure, the reply's ConfigResult is formatted as two hex digits and
                    // given to getErrInfo, which fills the sub-message's ErrInfo for errStr. When
                    // there is no reply or sub-message, the property access throws, the catch
                    // swallows it, and errStr stays empty.
                    try
                    {
                        if (ScanEPC.ReceivedMessage.SubMessage != null)
                            ((ReaderAPI.Protocol.CRP.MsgTagInventory)ScanEPC.ReceivedMessage.SubMessage).getErrInfo(((ReaderAPI.Protocol.CRP.MsgTagInventory)ScanEPC.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult.ToString("X2"));

                        errStr = ScanEPC.ReceivedMessage.SubMessage.ErrInfo;
                    }
                    catch (Exception) { }
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GXP)
            {
                ScanTagParameter scanParam = new ScanTagParameter();
                scanParam.Antenna = (byte)antenna;
                scanParam.IsLoop = isLoop;
                ReaderAPI.Protocol.GXP.MsgTagInventory msg;
                if (is16Port)
                {
                    ushort PortNum = (ushort)((scanParam.Antenna >> 8) & 0xFFFF);
                    msg = new ReaderAPI.Protocol.GXP.MsgTagInventory(scanParam, PortNum);
                }
                else
                {
                    msg = new ReaderAPI.Protocol.GXP.MsgTagInventory(scanParam);
                }
                Gate_PassingMessages ScanEPC = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (!Send(ScanEPC))
                {
                    try
                    {
                        // Same error recovery as the CRP branch, using the GXP inventory type for
                        // the cast.
                        if (ScanEPC.ReceivedMessage.SubMessage != null)
                            ((ReaderAPI.Protocol.GXP.MsgTagInventory)ScanEPC.ReceivedMessage.SubMessage).getErrInfo(((ReaderAPI.Protocol.GXP.MsgTagInventory)ScanEPC.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult.ToString("X2"));
                        errStr = ScanEPC.ReceivedMessage.SubMessage.ErrInfo;
                    }
                    catch (Exception) { }
                    returnValue = false;
                }
            }
            return returnValue;
        }

        private void scanEPC(object obj)
        {
            uint antenna = Convert.ToUInt32(obj);
            List<byte> ants = new List<byte>();
            if ((antenna & 0x0001) > 0) ants.Add(0);
            if ((antenna & 0x0002) > 0) ants.Add(1);
            if ((antenna & 0x0004) > 0) ants.Add(2);
            if ((antenna & 0x0008) > 0) ants.Add(3);
            if ((antenna & 0x0010) > 0) ants.Add(4);
            if ((antenna & 0x0020) > 0) ants.Add(5);
            if ((antenna & 0x0040) > 0) ants.Add(6);
            if ((antenna & 0x0080) > 0) ants.Add(7);
            if ((antenna & 0x0100) > 0) ants.Add(8);
            if ((antenna & 0x0200) > 0) ants.Add(9);
            if ((antenna & 0x0400) > 0) ants.Add(10);
            if ((antenna & 0x0800) > 0) ants.Add(11);
            if ((antenna & 0x1000) > 0) ants.Add(12);
            if ((antenna & 0x2000) > 0) ants.Add(13);
            if ((antenna & 0x4000) > 0) ants.Add(14);
            if ((antenna & 0x8000) > 0) ants.Add(15);
            int num = 0;
            byte ant = ants[num];

            do
            {
                if (scanTag)
                    break;

                ant = (ant >= 8 ? (byte)(ant - 8) : ant);

                ReaderAPI.Protocol.LRP.WorkAntennaConfig AntennaConfig = new ReaderAPI.Protocol.LRP.WorkAntennaConfig(ant);
                Gate_PassingMessages WorkAntennaConfig = new Gate_PassingMessages(ProtocolVersion.LRP, 1, AntennaConfig);

                if (Send(WorkAntennaConfig))
                {
                    ReadTagParameter readtagparam = new ReadTagParameter();
                    readtagparam.MemoryBank = MemoryBank.EPCMemory;
                    memBank = readtagparam.MemoryBank;
                    readtagparam.MemoryBankPtr = 0;
                    readtagparam.MemoryBankLen = 6;
                    ReaderAPI.Protocol.LRP.ReadTag ReadTag = new ReaderAPI.Protocol.LRP.ReadTag(readtagparam);
                    Gate_PassingMessages ReadEPC = new Gate_PassingMessages(ProtocolVersion.LRP, 1, ReadTag);
                    if (Send(ReadEPC) && ReadEPC.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.ReadTag)
                    {
                        try
                        {
                            int epcLength = ((ReaderAPI.Protocol.LRP.ReadTag)ReadEPC.ReceivedMessage.SubMessage).ReceivedMessage.TagData.EPC.Length;
                            if (scanTag && OnTagDataReceived != null)
                                OnTagDataReceived(ReaderName, ((ReaderAPI.Protocol.LRP.ReadTag)ReadEPC.ReceivedMessage.SubMessage).ReceivedMessage.TagData);
                        }
                        catch
                        {
                            ;
                        }
                    }
                }
                num++;
                num %= ants.Count;
                ant = ants[num];
            } while (!scanTag);
        }

        /// <summary>
        /// Starts TID inventory. LRP is served by a worker thread running scanTid, which polls the
        /// masked antennas until Stop. GRP sends the gate manual-inventory start with a TID
        /// parameter. CRP and GXP wrap the module's inventory command with the same two-byte TID
        /// parameter.
        /// </summary>
        public bool ScanTID(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            bool returnValue = true;

            errStr = "";

            if (SubProtocolVer == ProtocolVersion.LRP)
            {
                scanTag = true;
                try
                {
                    // The thread is created as a foreground thread by default, so a scan that is
                    // never stopped keeps the process alive. antenna is passed boxed and converted
                    // back inside scanTid.
                    System.Threading.Thread th = new System.Threading.Thread(scanTid);
                    th.Start(antenna);
                    returnValue = true;
                }
                catch (Exception ex)
                {
                    // Only failures to create or start the thread land here; errors inside the
                    // polling loop never reach the caller.
                    Log.Error(ex.Message);
                    errStr = ex.Message;
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GRP)
            {
                scanTag = true;
                ScanTagParameter scanParam = new ScanTagParameter();
                scanParam.Antenna = antenna;
                scanParam.IsLoop = isLoop;
                // Two bytes, the first 0x00 and the second 0x06. ReadTag puts MemoryBankLen in
                // this second position, and 6 is also the length scanTid uses for its LRP reads.
                scanParam.TidParameter = new byte[] { 0x00, 0x06 };
                Gate_ManualInventory msgt = new Gate_ManualInventory(true, scanParam);
                if (!Send(msgt))
                {
                    errStr = msgt.ErrInfo;
                    returnValue = false;
                }
                else
                {
                    returnValue = true;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.CRP)
            {
                List<byte> ants = new List<byte>();
                if ((antenna & 0x0001) > 0) ants.Add(0);
                if ((antenna & 0x0002) > 0) ants.Add(1);
                if ((antenna & 0x0004) > 0) ants.Add(2);
                if ((antenna & 0x0008) > 0) ants.Add(3);
                ScanTagParameter scanParam = new ScanTagParameter();
                scanParam.Antenna = (byte)antenna;
                scanParam.IsLoop = isLoop;
                scanParam.TidParameter = new byte[2];
                // Same two-byte TidParameter as the GRP path, with 0x06 in the slot where ReadTag
                // places the length.
                scanParam.TidParameter[1] = 0x06;
                ReaderAPI.Protocol.CRP.MsgTagInventory msg;
                if (is16Port)
                {
                    ushort PortNum = (ushort)((scanParam.Antenna >> 8) & 0xFFFF);
                    msg = new ReaderAPI.Protocol.CRP.MsgTagInventory(scanParam, PortNum);
                }
                else
                {
                    msg = new ReaderAPI.Protocol.CRP.MsgTagInventory(scanParam);
                }
                Gate_PassingMessages ScanTID = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (!Send(ScanTID))
                {
                    try
                    {
                        // Error text is recovered as in ScanEPC; a missing reply or sub-message
                        // leaves errStr empty.
                        if (ScanTID.ReceivedMessage.SubMessage != null)
                            ((ReaderAPI.Protocol.CRP.MsgTagInventory)ScanTID.ReceivedMessage.SubMessage).getErrInfo(((ReaderAPI.Protocol.CRP.MsgTagInventory)ScanTID.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult.ToString("X2"));

                        errStr = ScanTID.ReceivedMessage.SubMessage.ErrInfo;
                    }
                    catch (Exception) { }
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GXP)
            {
                List<byte> ants = new List<byte>();
                if ((antenna & 0x0001) > 0) ants.Add(0);
                if ((antenna & 0x0002) > 0) ants.Add(1);
                if ((antenna & 0x0004) > 0) ants.Add(2);
                if ((antenna & 0x0008) > 0) ants.Add(3);
                ScanTagParameter scanParam = new ScanTagParameter();
                scanParam.Antenna = (byte)antenna;
                scanParam.IsLoop = isLoop;
                scanParam.TidParameter = new byte[2];
                scanParam.TidParameter[1] = 0x06;
                ReaderAPI.Protocol.GXP.MsgTagInventory msg;
                if (is16Port)
                {
                    ushort PortNum = (ushort)((scanParam.Antenna >> 8) & 0xFFFF);
                    msg = new ReaderAPI.Protocol.GXP.MsgTagInventory(scanParam, PortNum);
                }
                else
                {
                    msg = new ReaderAPI.Protocol.GXP.MsgTagInventory(scanParam);
                }
                Gate_PassingMessages ScanTID = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (!Send(ScanTID))
                {
                    try
                    {
                        if (ScanTID.ReceivedMessage.SubMessage != null)
                            ((ReaderAPI.Protocol.GXP.MsgTagInventory)ScanTID.ReceivedMessage.SubMessage).getErrInfo(((ReaderAPI.Protocol.GXP.MsgTagInventory)ScanTID.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult.ToString("X2"));

                        errStr = ScanTID.ReceivedMessage.SubMessage.ErrInfo;
                    }
                    catch (Exception) { }
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Background loop for LRP TID scanning. It keeps selecting the next antenna in turn and
        /// issuing a TID read, raising OnTagDataReceived for each reply, until scanTag is cleared.
        /// memBank tells the pass-through handler to decode the replies as TID data.
        /// </summary>
        private void scanTid(object obj)
        {
            uint antenna = Convert.ToUInt32(obj);
            List<byte> ants = new List<byte>();
            // Each set bit n among the low 16 bits adds antenna n, in ascending order: a mask of
            // 0x0005 gives [0, 2]. A mask with none of these bits set leaves the list empty, and
            // ants[0] then throws on the worker thread.
            if ((antenna & 0x0001) > 0) ants.Add(0);
            if ((antenna & 0x0002) > 0) ants.Add(1);
            if ((antenna & 0x0004) > 0) ants.Add(2);
            if ((antenna & 0x0008) > 0) ants.Add(3);
            if ((antenna & 0x0010) > 0) ants.Add(4);
            if ((antenna & 0x0020) > 0) ants.Add(5);
            if ((antenna & 0x0040) > 0) ants.Add(6);
            if ((antenna & 0x0080) > 0) ants.Add(7);
            if ((antenna & 0x0100) > 0) ants.Add(8);
            if ((antenna & 0x0200) > 0) ants.Add(9);
            if ((antenna & 0x0400) > 0) ants.Add(10);
            if ((antenna & 0x0800) > 0) ants.Add(11);
            if ((antenna & 0x1000) > 0) ants.Add(12);
            if ((antenna & 0x2000) > 0) ants.Add(13);
            if ((antenna & 0x4000) > 0) ants.Add(14);
            if ((antenna & 0x8000) > 0) ants.Add(15);
            int num = 0;
            byte ant = ants[num];
            // Being a do-while, the loop makes at least one pass even if Stop cleared scanTag
            // before the thread started.
            do
            {
                // The ReadTagParameter used below carries no antenna, so the antenna is selected
                // by its own command first. A failed selection skips the read but still advances
                // to the next antenna.
                ReaderAPI.Protocol.LRP.WorkAntennaConfig AntennaConfig = new ReaderAPI.Protocol.LRP.WorkAntennaConfig(ant);
                Gate_PassingMessages WorkAntennaConfig = new Gate_PassingMessages(ProtocolVersion.LRP, 1, AntennaConfig);

                if (Send(WorkAntennaConfig))
                {
                    ReadTagParameter readtagparam = new ReadTagParameter();
                    readtagparam.MemoryBank = MemoryBank.TIDMemory;
                    // memBank is set before the read so that the handler, if this reply also
                    // arrives as a notification, stamps it with the TID bank.
                    memBank = readtagparam.MemoryBank;
                    readtagparam.MemoryBankPtr = 0;
                    // Each read asks for the TID bank from pointer 0 with length 6.
                    readtagparam.MemoryBankLen = 6;
                    ReaderAPI.Protocol.LRP.ReadTag ReadTag = new ReaderAPI.Protocol.LRP.ReadTag(readtagparam);
                    Gate_PassingMessages ReadTID = new Gate_PassingMessages(ProtocolVersion.LRP, 1, ReadTag);
                    if (Send(ReadTID) && ReadTID.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.ReadTag)
                    {
                        try
                        {
                            // scanTag is checked again so a reply that completes after Stop is not
                            // reported.
                            if (scanTag && OnTagDataReceived != null)
                                OnTagDataReceived(ReaderName, ((ReaderAPI.Protocol.LRP.ReadTag)ReadTID.ReceivedMessage.SubMessage).ReceivedMessage.TagData);
                        }
                        catch
                        {
                            ;
                        }
                    }
                }
                // Round-robin over the selected antennas: num wraps with the list size, so [0, 2]
                // is visited as 0, 2, 0, 2 until scanTag is cleared.
                num++;
                num %= ants.Count;
                ant = ants[num];
            } while (scanTag);
        }

        public bool ScanUserData(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            // User-data scanning is not offered here: the method always returns false with a fixed
            // error text, whatever the protocol.
            errStr = "不支持此功能";

            return false;
        }

        /// <summary>
        /// Sent as a direct gate frame whatever SubProtocolVer is. Nothing here updates the
        /// connection string, so GetComParameter keeps reporting the string's rate.
        /// </summary>
        public bool SetComParameter(BaudRate baudRate, out string errStr)
        {
            bool returnValue = false;
            errStr = "";

            ComBaudrateConfig comBaudrateConfig = new ComBaudrateConfig(baudRate);
            if (Send(comBaudrateConfig))
            {
                returnValue = true;
            }
            else
                errStr = comBaudrateConfig.ErrInfo;
            return returnValue;
        }

        /// <summary>
        /// Only GRP is handled. The supplied keys fill a GateInventoryModeParameter with address 1,
        /// and keys not listed below, such as ParamType, are ignored. Fields with no key keep
        /// whatever a new GateInventoryModeParameter holds. Other protocols return true without
        /// sending.
        /// </summary>
        public bool SetEpcBasebandParameter(Dictionary<EpcBasebandParam, byte> paramList, out string errStr)
        {
            bool returnValue = true;
            errStr = "";
            Dictionary<EpcBasebandParam, byte> newparamList = new Dictionary<EpcBasebandParam, byte>();
            if (SubProtocolVer == ProtocolVersion.GRP)
            {
                GateInventoryModeParameter inventoryPram = new GateInventoryModeParameter();
                inventoryPram.Address = 1;
                foreach (EpcBasebandParam key in paramList.Keys)
                {
                    // Flag maps to Target and BasebandRate to BandRate; each value is copied as
                    // the raw byte from the dictionary.
                    if (key == EpcBasebandParam.BasebandRate)
                    {
                        inventoryPram.BandRate = paramList[EpcBasebandParam.BasebandRate];
                    }
                    else if (key == EpcBasebandParam.Session)
                    {
                        inventoryPram.Session = paramList[EpcBasebandParam.Session];
                    }
                    else if (key == EpcBasebandParam.Flag)
                    {
                        inventoryPram.Target = paramList[EpcBasebandParam.Flag];
                    }
                    else if (key == EpcBasebandParam.Q)
                    {
                        inventoryPram.Q = paramList[EpcBasebandParam.Q];
                    }
                    else if (key == EpcBasebandParam.Mode)
                    {
                        inventoryPram.Mode = paramList[EpcBasebandParam.Mode];
                    }
                    else if (key == EpcBasebandParam.Repeat)
                    {
                        inventoryPram.Repeat = paramList[EpcBasebandParam.Repeat];
                    }
                }

                // Success is only that the gate frame was sent; the reply's content is not
                // checked.
                Gate_InventoryModeConfig epcReaderMsg = new Gate_InventoryModeConfig(inventoryPram);
                if (Send(epcReaderMsg))
                {
                    returnValue = true;
                }
                else
                {
                    errStr = epcReaderMsg.ErrInfo;
                    returnValue = false;
                }
            }
            return returnValue;
        }


        /// <summary>
        /// Sends IP, gateway and subnet to the controller board; the port field is fixed at 9090
        /// for every call.
        /// </summary>
        public bool SetIpParameter(IpParameter ipParam, out string errStr)
        {
            bool returnValue = false;
            errStr = "";
            ReaderAPI.EntityClass.Gate_IpParameter gateIpParam = new Gate_IpParameter();
            gateIpParam.IP = ipParam.IP;
            gateIpParam.Gateway = ipParam.Gateway;
            gateIpParam.Subnet = ipParam.Subnet;
            gateIpParam.Port = 9090;

            Gate_CtrbIPConfig msgIpAddr = new Gate_CtrbIPConfig(gateIpParam);
            if (Send(msgIpAddr))
            {
                returnValue = true;
            }
            else
                errStr = msgIpAddr.ErrInfo;
            return returnValue;
        }

        /// <summary>
        /// Builds two things from powerList: the power values to send, and a 19-byte state array
        /// for the LRP gate follow-up. Exactly 8 entries are taken as a full set. Any other count
        /// is merged over the current GetPowerList result, so antennas left out keep their present
        /// power.
        /// </summary>
        public bool SetPowerList(Dictionary<byte, byte> powerList, out string errStr)
        {
            bool returnValue = false;
            errStr = "";

            byte[] PowerConfigState = new byte[19];
            Dictionary<byte, byte> PowerConfigValue = new Dictionary<byte, byte>();
            // Merging reuses errStr, so a failed GetPowerList leaves its message there even when
            // the later send succeeds.
            if (powerList.Count != 8)
            {
                PowerConfigValue = GetPowerList(out errStr);
                foreach (byte key in powerList.Keys)
                {
                    // Keys 1 to 8 also mark state[key + 2], so key 3 sets index 5; keys above 8
                    // change only the power values.
                    PowerConfigValue[key] = powerList[key];
                    if (key <= 8)
                        PowerConfigState[key + 2] = 1;
                }
            }
            else
            {
                foreach (byte key in powerList.Keys)
                {
                    PowerConfigValue.Add(key, powerList[key]);
                    // In the full-set case, keys 1 to 4 mark state[key + 2] (indexes 3 to 6) and
                    // keys above 4 mark state[key + 6], so key 5 gives index 11. Keys must stay at
                    // or below 12 for that index to fit the 19-byte array.
                    if (key > 4)
                    {
                        PowerConfigState[key + 6] = 1;
                    }
                    else
                    {
                        PowerConfigState[key + 2] = 1;
                    }
                }
            }

            byte[] ppowerList = new byte[PowerConfigValue.Count];
            int i = 0;
            // Indexes 1 and 2 are set on every call, in addition to the per-antenna marks.
            PowerConfigState[1] = 1;
            PowerConfigState[2] = 1;
            // Values are packed in the dictionary's enumeration order and the keys dropped, so for
            // LRP and GRP a value's position in ppowerList is all that carries its antenna.
            foreach (byte key in PowerConfigValue.Keys)
            {
                ppowerList[i++] = PowerConfigValue[key];
            }
            if (SubProtocolVer == ProtocolVersion.LRP)
            {
                ReaderAPI.Protocol.LRP.PowerConfig powerConfig = new ReaderAPI.Protocol.LRP.PowerConfig(ppowerList);
                Gate_PassingMessages powerChanger = new Gate_PassingMessages(ProtocolVersion.LRP, 1, powerConfig);
                if (Send(powerChanger))
                {
                    // The state array goes to the gate only after the module accepts the powers,
                    // and the result of that second Send does not change the return value.
                    Gate_WorkReaderConfig workReaderConfig = new Gate_WorkReaderConfig(PowerConfigState);
                    Send(workReaderConfig);
                    returnValue = true;
                }
                else
                {
                    errStr = powerChanger.ErrInfo;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.CRP)
            {
                // CRP and GXP take the keyed dictionary directly, so the state array is not used
                // on these paths.
                ReaderAPI.Protocol.CRP.MsgPowerConfig powerConfig = new ReaderAPI.Protocol.CRP.MsgPowerConfig(PowerConfigValue);
                Gate_PassingMessages powerChanger = new Gate_PassingMessages(ProtocolVersion.CRP, 1, powerConfig);
                if (Send(powerChanger))
                {
                    returnValue = true;
                }
                else
                {
                    errStr = powerChanger.ErrInfo;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GXP)
            {
                ReaderAPI.Protocol.GXP.MsgPowerConfig powerConfig = new ReaderAPI.Protocol.GXP.MsgPowerConfig(PowerConfigValue);
                Gate_PassingMessages powerChanger = new Gate_PassingMessages(ProtocolVersion.GXP, 1, powerConfig);
                if (Send(powerChanger))
                {
                    returnValue = true;
                }
                else
                {
                    errStr = powerChanger.ErrInfo;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GRP)
            {
                // GRP sends the packed value list as a direct gate frame.
                Gate_PowerListConfig powerConfig = new Gate_PowerListConfig(ppowerList);
                if (this.Send(powerConfig))
                {
                    returnValue = true;
                }
                else
                {
                    errStr = powerConfig.ErrInfo;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// LRP and GRP share the gate stop frame, and true needs both a successful Send and a
        /// Success status. CRP and GXP wrap the module's stop command and treat a successful Send
        /// as success. Any other protocol returns false with errStr empty.
        /// </summary>
        public bool Stop(out string errStr)
        {
            bool returnValue = false;
            errStr = "";
            if (SubProtocolVer == ProtocolVersion.LRP
                || SubProtocolVer == ProtocolVersion.GRP)
            {
                // Clearing scanTag first ends the scanTid loop after its current pass, even if the
                // stop frame then fails.
                scanTag = false;
                Gate_ManualInventory msgt = new Gate_ManualInventory(false);
                msgt.IsReturn = true;
                if (!Send(msgt))
                {
                    errStr = msgt.ErrInfo;
                    returnValue = false;
                }
                else if (msgt.StatusCode == MsgStatusCode.Success)
                {
                    returnValue = true;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.CRP)
            {
                ReaderAPI.Protocol.CRP.MsgStop CRPStop = new ReaderAPI.Protocol.CRP.MsgStop();
                Gate_PassingMessages Stop = new Gate_PassingMessages(ProtocolVersion.CRP, 1, CRPStop);
                if (!Send(Stop))
                {
                    try
                    {
                        // Error text is recovered the same way as in ScanEPC; a missing reply
                        // leaves errStr empty.
                        if (Stop.ReceivedMessage.SubMessage != null)
                            ((ReaderAPI.Protocol.CRP.MsgStop)Stop.ReceivedMessage.SubMessage).getErrInfo(((ReaderAPI.Protocol.CRP.MsgStop)Stop.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult.ToString("X2"));

                        errStr = Stop.ReceivedMessage.SubMessage.ErrInfo;
                    }
                    catch (Exception) { }
                    returnValue = false;
                }
                else
                {
                    returnValue = true;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GXP)
            {
                ReaderAPI.Protocol.GXP.MsgStop CRPStop = new ReaderAPI.Protocol.GXP.MsgStop();
                Gate_PassingMessages Stop = new Gate_PassingMessages(ProtocolVersion.GXP, 1, CRPStop);
                if (!Send(Stop))
                {
                    try
                    {
                        // The GXP branch also checks ReceivedMessage for null, but a null
                        // SubMessage still ends in the caught exception with errStr empty.
                        if (Stop.ReceivedMessage != null)
                        {
                            if (Stop.ReceivedMessage.SubMessage != null)
                                ((ReaderAPI.Protocol.GXP.MsgStop)Stop.ReceivedMessage.SubMessage).getErrInfo(((ReaderAPI.Protocol.GXP.MsgStop)Stop.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult.ToString("X2"));

                            errStr = Stop.ReceivedMessage.SubMessage.ErrInfo;
                        }
                    }
                    catch (Exception) { }
                    returnValue = false;
                }
                else
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Starts an inventory with caller-supplied parameters. flag records how far the call got
        /// (3 entered, 4 module branch, 5 16-port split, 6 send failed) and is the only thing
        /// logged if something throws. After an exception, returnValue keeps whatever it held at
        /// that point.
        /// </summary>
        public bool TagInventory(ScanTagParameter param, out string errStr)
        {
            bool returnValue = true;
            int flag = 0;

            errStr = "";
            try
            {
                flag = 3;
                if (SubProtocolVer == ProtocolVersion.LRP || SubProtocolVer == ProtocolVersion.GRP)
                {
                    Gate_ManualInventory msgt;
                    // For LRP and GRP a null param is accepted and starts an inventory with no
                    // parameters.
                    if (param != null)
                        msgt = new Gate_ManualInventory(true, param);
                    else
                        msgt = new Gate_ManualInventory(true);
                    msgt.Timeout = 300;
                    if (!Send(msgt))
                    {
                        errStr = msgt.ErrInfo;
                        returnValue = false;
                    }
                    else
                    {
                        returnValue = true;
                    }
                }
                else if (SubProtocolVer == ProtocolVersion.CRP)
                {
                    flag = 4;
                    // The CRP antenna is the caller's low byte; on 16-port modules the port is
                    // taken from bits 8 to 23, as in KillTag. TID, user-data and reserve
                    // parameters are copied through unchanged.
                    byte antenna = (byte)(param.Antenna & 0xff);
                    ScanTagParameter scanParam = new ScanTagParameter();
                    scanParam.Antenna = antenna;
                    scanParam.IsLoop = param.IsLoop;
                    scanParam.TidParameter = param.TidParameter;
                    scanParam.UserDataParameter = param.UserDataParameter;
                    scanParam.ReserveParameter = param.ReserveParameter;
                    ReaderAPI.Protocol.CRP.MsgTagInventory msg;
                    if (is16Port)
                    {
                        flag = 5;
                        ushort PortNum = (ushort)((param.Antenna >> 8) & 0xFFFF);
                        msg = new ReaderAPI.Protocol.CRP.MsgTagInventory(scanParam, PortNum);
                    }
                    else
                    {
                        msg = new ReaderAPI.Protocol.CRP.MsgTagInventory(scanParam);
                    }
                    Gate_PassingMessages ScanEPC = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                    if (!Send(ScanEPC))
                    {
                        flag = 6;
                        try
                        {
                            if (ScanEPC.ReceivedMessage.SubMessage != null)
                                ((ReaderAPI.Protocol.CRP.MsgTagInventory)ScanEPC.ReceivedMessage.SubMessage).getErrInfo(((ReaderAPI.Protocol.CRP.MsgTagInventory)ScanEPC.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult.ToString("X2"));

                            errStr = ScanEPC.ReceivedMessage.SubMessage.ErrInfo;
                        }
                        catch (Exception) { }
                        returnValue = false;
                    }
                }
                else if (SubProtocolVer == ProtocolVersion.GXP)
                {
                    flag = 4;
                    // GXP passes the full antenna value in one piece; is16Port is not consulted on
                    // this path.
                    ReaderAPI.Protocol.GXP.MsgTagInventory msg = new ReaderAPI.Protocol.GXP.MsgTagInventory(
                        new ReaderAPI.EntityClass.ScanTagParameter()
                        {
                            Antenna = param.Antenna,
                            IsLoop = param.IsLoop,
                            TidParameter = param.TidParameter,
                            UserDataParameter = param.UserDataParameter,
                            ReserveParameter = param.ReserveParameter
                        }
                        );
                    Gate_PassingMessages ScanEPC = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                    if (!Send(ScanEPC))
                    {
                        flag = 6;
                        try
                        {
                            if (ScanEPC.ReceivedMessage.SubMessage != null)
                                ((ReaderAPI.Protocol.GXP.MsgTagInventory)ScanEPC.ReceivedMessage.SubMessage).getErrInfo(((ReaderAPI.Protocol.GXP.MsgTagInventory)ScanEPC.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult.ToString("X2"));
                            errStr = ScanEPC.ReceivedMessage.SubMessage.ErrInfo;
                        }
                        catch (Exception) { }
                        returnValue = false;
                    }
                }
            }
            catch (Exception)
            {
                // Only the progress marker is logged; the exception message itself is not
                // recorded, and errStr is not set from it.
                Log.Error("flag:" + flag);
            }
            return returnValue;
        }

        public bool Inventory6BTag(ScanTagParameter param, out string errStr)
        {
            errStr = "";
            return true;
        }

        /// <summary>
        /// Only LRP sends a match filter, and its Send result is the return value. errStr stays
        /// empty even when that Send fails. Other protocols return true without sending.
        /// </summary>
        public bool EpcMatch(byte[] epc, out string errStr)
        {
            errStr = "";
            if (SubProtocolVer == ProtocolVersion.LRP)
            {
                ReaderAPI.Protocol.LRP.EpcMatchConfig match = new ReaderAPI.Protocol.LRP.EpcMatchConfig(0, epc);
                Gate_PassingMessages matchMsg = new Gate_PassingMessages(ProtocolVersion.LRP, 1, match);
                return Send(matchMsg);
            }
            return true;
        }

        /// <summary>
        /// Writes tag memory through the current module, and each protocol judges success
        /// differently. LRP needs ConfigResult 0x10, CRP and GXP need WriteResult 0x00, and GRP
        /// needs WriteResult equal to Success. A reply of an unexpected type, or a GRP Send with no
        /// reply, keeps the initial false with errStr empty.
        /// </summary>
        public bool WriteTag(WriteTagParameter param, out string errStr)
        {
            bool returnValue = false;
            errStr = "";

            if (SubProtocolVer == ProtocolVersion.LRP)
            {
                ReaderAPI.Protocol.LRP.WriteTagBlock writeTagParameter = new ReaderAPI.Protocol.LRP.WriteTagBlock(param);
                Gate_PassingMessages writeTag = new Gate_PassingMessages(ProtocolVersion.LRP, 1, writeTagParameter);
                if (Send(writeTag))
                {
                    if (writeTag.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.WriteTagBlock)
                    {
                        // In the LRP reply, ConfigResult 0x10 is the only value treated as
                        // success; any other value copies the sub-message's ErrInfo.
                        if (((ReaderAPI.Protocol.LRP.WriteTagBlock)writeTag.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult != 0x10)
                        {
                            errStr = ((ReaderAPI.Protocol.LRP.WriteTagBlock)writeTag.ReceivedMessage.SubMessage).ErrInfo;
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                }
                else
                {
                    errStr = writeTag.ErrInfo;
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.CRP)
            {
                WriteTagParameter msgParam = new WriteTagParameter();
                // CRP and GXP copy the parameters but keep the full antenna value. On 16-port
                // modules the port from bits 8 to 23 is passed in addition.
                msgParam.Antenna = param.Antenna;
                msgParam.MemoryBank = param.MemoryBank;
                msgParam.MemoryBankPtr = param.MemoryBankPtr;
                msgParam.WriteData = param.WriteData;
                msgParam.SelectTagParameter = param.SelectTagParameter;
                msgParam.AccessPassword = param.AccessPassword;
                msgParam.BlockWriteParameter = param.BlockWriteParameter;
                ReaderAPI.Protocol.CRP.MsgWriteTag msg;
                if (is16Port)
                {
                    ushort PortNum = (ushort)((param.Antenna >> 8) & 0xFFFF);
                    msg = new ReaderAPI.Protocol.CRP.MsgWriteTag(msgParam, PortNum);
                }
                else
                {
                    msg = new ReaderAPI.Protocol.CRP.MsgWriteTag(msgParam);
                }
                Gate_PassingMessages writeTag = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (Send(writeTag))
                {
                    if (writeTag.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgWriteTag)
                    {
                        if (((ReaderAPI.Protocol.CRP.MsgWriteTag)writeTag.ReceivedMessage.SubMessage).ReceivedMessage.WriteResult != 0x00)
                        {
                            errStr = ((ReaderAPI.Protocol.CRP.MsgWriteTag)writeTag.ReceivedMessage.SubMessage).ErrInfo;
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                }
                else
                {
                    errStr = writeTag.ErrInfo;
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GXP)
            {
                WriteTagParameter msgParam = new WriteTagParameter();
                msgParam.Antenna = param.Antenna;
                msgParam.MemoryBank = param.MemoryBank;
                msgParam.MemoryBankPtr = param.MemoryBankPtr;
                msgParam.WriteData = param.WriteData;
                msgParam.SelectTagParameter = param.SelectTagParameter;
                msgParam.AccessPassword = param.AccessPassword;
                msgParam.BlockWriteParameter = param.BlockWriteParameter;
                ReaderAPI.Protocol.GXP.MsgWriteTag msg;
                if (is16Port)
                {
                    ushort PortNum = (ushort)((param.Antenna >> 8) & 0xFFFF);
                    msg = new ReaderAPI.Protocol.GXP.MsgWriteTag(msgParam, PortNum);
                }
                else
                {
                    msg = new ReaderAPI.Protocol.GXP.MsgWriteTag(msgParam);
                }
                Gate_PassingMessages writeTag = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (Send(writeTag))
                {
                    if (writeTag.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgWriteTag)
                    {
                        if (((ReaderAPI.Protocol.GXP.MsgWriteTag)writeTag.ReceivedMessage.SubMessage).ReceivedMessage.WriteResult != 0x00)
                        {
                            errStr = ((ReaderAPI.Protocol.GXP.MsgWriteTag)writeTag.ReceivedMessage.SubMessage).ErrInfo;
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                }
                else
                {
                    errStr = writeTag.ErrInfo;
                    returnValue = false;
                }
            }
            else if (SubProtocolVer == ProtocolVersion.GRP)
            {
                MsgWriteTag writeTag = new MsgWriteTag(new WriteTagParameter()
                {
                    Antenna = param.Antenna,
                    MemoryBank = param.MemoryBank,
                    MemoryBankPtr = param.MemoryBankPtr,
                    WriteData = param.WriteData,
                    SelectTagParameter = param.SelectTagParameter,
                    AccessPassword = param.AccessPassword,
                    BlockWriteParameter = param.BlockWriteParameter,
                }
                );

                if (this.Send(writeTag))
                {
                    // A successful GRP Send without a reply leaves returnValue false with errStr
                    // empty, unlike KillTag and LockTag, which start from true.
                    if (writeTag.ReceivedMessage != null)
                    {
                        if (writeTag.ReceivedMessage.WriteResult != (byte)MsgStatusCode.Success)
                        {
                            errStr = writeTag.ErrInfo;
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                }
                else
                {
                    errStr = writeTag.ErrInfo;
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// GRP only. Queries the inventory mode, refreshes the cached inventoryParam, and returns
        /// it as an EpcBasebandParam dictionary keyed like SetEpcBasebandParameter. Returns null on
        /// other protocols, on a failed Send, or on a non-Success status; in that last case errStr
        /// stays empty.
        /// </summary>
        Dictionary<EpcBasebandParam, byte> IReader.GetEpcBasebandParameter(out string errStr)
        {
            GateInventoryModeParameter inventoryMode = new GateInventoryModeParameter();
            errStr = "";
            if (SubProtocolVer == ProtocolVersion.GRP)
            {
                Gate_InventoryModeQuery inventoryModeQuery = new Gate_InventoryModeQuery();
                if (this.Send(inventoryModeQuery))
                {
                    if (inventoryModeQuery.StatusCode == MsgStatusCode.Success)
                    {
                        // The reply's Address is stored as ParamType and comes back under
                        // EpcBasebandParam.ParamType.
                        inventoryParam.ParamType = inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.Address;
                        inventoryParam.inventoryMode = inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.Mode;
                        inventoryParam.q = inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.Q;
                        inventoryParam.sessionMode = (SessionMode)inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.Session;
                        inventoryParam.targetSide = (TargetSide)inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.Target;
                        inventoryParam.repeatTimes = inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.Repeat;
                        inventoryParam.bandRate = inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.BandRate;

                        // Session and target are cast back from their enum types to raw bytes so
                        // every value fits the byte dictionary.
                        Dictionary<EpcBasebandParam, byte> inventoryMetoParam = new Dictionary<EpcBasebandParam, byte>()
                        {
                            {EpcBasebandParam.ParamType, inventoryParam.ParamType},
                            {EpcBasebandParam.BasebandRate, inventoryParam.bandRate},
                            {EpcBasebandParam.Flag, (byte)inventoryParam.targetSide},
                            {EpcBasebandParam.Session, (byte)inventoryParam.sessionMode},
                            {EpcBasebandParam.Q, inventoryParam.q},
                            {EpcBasebandParam.Mode, inventoryParam.inventoryMode},
                            {EpcBasebandParam.Repeat, inventoryParam.repeatTimes},
                        };
                        return inventoryMetoParam;
                    }
                }
                else
                {
                    errStr = inventoryModeQuery.ErrInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null with errStr set when the query fails. Only IP, subnet and gateway are
        /// copied, so the port the board holds is not returned.
        /// </summary>
        IpParameter IReader.GetIpParameter(out string errStr)
        {
            errStr = "";
            IpParameter ipParam = null;
            Gate_CtrbIPQuery ipQuery = new Gate_CtrbIPQuery();
            if (Send(ipQuery))
            {
                ipParam = new IpParameter();
                ipParam.IP = ipQuery.ReceivedMessage.IPParam.IP;
                ipParam.Subnet = ipQuery.ReceivedMessage.IPParam.Subnet;
                ipParam.Gateway = ipQuery.ReceivedMessage.IPParam.Gateway;
            }
            else
                errStr = ipQuery.ErrInfo;
            return ipParam;
        }

        /// <summary>
        /// Probes the module and records its size in isLrp8 and is16Port. For LRP, the 8-antenna
        /// power query is used, and a reply of 1 or 8 values is taken as an 8-antenna module. CRP
        /// and GXP use the module's capability query and copy its full response. GRP, and any
        /// failure, return null with errStr empty.
        /// </summary>
        ReaderAPI.EntityClass.RfidCapabilityQueryResponse IReader.GetRfidCapability(out string errStr)
        {
            errStr = "";
            ReaderAPI.EntityClass.RfidCapabilityQueryResponse response = new RfidCapabilityQueryResponse();

            switch (this.SubProtocolVer)
            {
                case ProtocolVersion.LRP:
                    ReaderAPI.Protocol.LRP.PowerQuery8Ant msgPowerQeury = new ReaderAPI.Protocol.LRP.PowerQuery8Ant();
                    Gate_PassingMessages msgPowerList = new Gate_PassingMessages(ProtocolVersion.LRP, 1, msgPowerQeury);
                    if (Send(msgPowerList))
                    {
                        // A sub-message status other than Success, or a power count other than 1
                        // or 8, falls through to null without setting isLrp8.
                        if (msgPowerList.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                        {
                            int powerCount = ((ReaderAPI.Protocol.LRP.PowerQuery8Ant)msgPowerList.ReceivedMessage.SubMessage).ReceivedMessage.Power.Length;
                            if (powerCount == 1 || powerCount == 8)
                            {
                                isLrp8 = true;
                                response.AntennaCount = 8;
                                return response;
                            }
                        }
                    }
                    break;

                case ProtocolVersion.CRP:

                    ReaderAPI.Protocol.CRP.MsgRfidCapabilityQuery msgRfidCapability = new ReaderAPI.Protocol.CRP.MsgRfidCapabilityQuery();
                    Gate_PassingMessages msg = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msgRfidCapability);
                    msg.IsReturn = true;
                    if (Send(msg) && msg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                    {
                        ReaderAPI.Protocol.CRP.MsgRfidCapabilityQuery capability = msg.ReceivedMessage.SubMessage as ReaderAPI.Protocol.CRP.MsgRfidCapabilityQuery;
                        int antCount = capability.ReceivedMessage.AntennaCount;
                        // 16 or more antennas sets is16Port, 8 to 15 sets isLrp8, and fewer sets
                        // neither: 12 antennas marks only isLrp8. A smaller count never clears an
                        // earlier mark.
                        if (antCount >= 16)
                            is16Port = true;
                        else if (antCount >= 8)
                            isLrp8 = true;
                        response.AntennaCount = capability.ReceivedMessage.AntennaCount;
                        response.FreqList = capability.ReceivedMessage.FreqList;
                        response.MaxPower = capability.ReceivedMessage.MaxPower;
                        response.MinPower = capability.ReceivedMessage.MinPower;
                        response.RfidProtocolList = capability.ReceivedMessage.RfidProtocolList;
                        return response;
                    }
                    break;
                case ProtocolVersion.GXP:

                    ReaderAPI.Protocol.GXP.MsgRfidCapabilityQuery gxpMsgRfidCapability = new ReaderAPI.Protocol.GXP.MsgRfidCapabilityQuery();
                    Gate_PassingMessages gxpMsg = new Gate_PassingMessages(ProtocolVersion.GXP, 1, gxpMsgRfidCapability);
                    gxpMsg.IsReturn = true;
                    if (Send(gxpMsg) && gxpMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                    {
                        ReaderAPI.Protocol.GXP.MsgRfidCapabilityQuery capability = gxpMsg.ReceivedMessage.SubMessage as ReaderAPI.Protocol.GXP.MsgRfidCapabilityQuery;
                        int antCount = capability.ReceivedMessage.AntennaCount;
                        if (antCount >= 16)
                            is16Port = true;
                        else if (antCount >= 8)
                            isLrp8 = true;
                        response.AntennaCount = capability.ReceivedMessage.AntennaCount;
                        response.FreqList = capability.ReceivedMessage.FreqList;
                        response.MaxPower = capability.ReceivedMessage.MaxPower;
                        response.MinPower = capability.ReceivedMessage.MinPower;
                        response.RfidProtocolList = capability.ReceivedMessage.RfidProtocolList;
                        return response;
                    }
                    break;
            }
            return null;
        }

        bool IReader.KeepAlive(int msgSerialNumber, out string errStr)
        {
            errStr = "不支持的指令";

            return true;
        }

        /// <summary>
        /// Sends a controller-board restart; true only means Send succeeded, with no reply content
        /// checked.
        /// </summary>
        public bool ResetReader(out string errStr)
        {
            bool returnValue = false;
            errStr = "";
            Gate_CtrbRestart gateRestart = new Gate_CtrbRestart();
            if (Send(gateRestart))
            {
                returnValue = true;
                return returnValue;
            }
            returnValue = false;
            errStr = gateRestart.ErrInfo;
            return returnValue;
        }

        /// <summary>
        /// The new address travels in the payload while the frame header is set to Overall. On an
        /// RS-485 port, the overridden Send replaces that header with the port's own address.
        /// </summary>
        public bool SetReaderAddress(byte address, out string errStr)
        {
            bool returnValue = false;
            errStr = "";
            ReaderAddressConfig readerAddr = new ReaderAddressConfig(address);
            readerAddr.address = (byte)ReaderAPI.Core.Address.Overall;
            if (Send(readerAddr))
            {
                returnValue = true;
            }
            else
                errStr = readerAddr.ErrInfo;
            return returnValue;
        }

        /// <summary>
        /// Queries GPI ports 1 and 2 one at a time. A failed port is left out of the dictionary and
        /// its error overwrites errStr, so if both fail only the second message remains.
        /// </summary>
        public Dictionary<byte, byte> GetGpiLevel(out string errStr)
        {
            errStr = "";
            Dictionary<byte, byte> gpiLevel = new Dictionary<byte, byte>();
            for (int i = 1; i <= 2; i++)
            {
                Gate_GpiQuery gpiQuery = new Gate_GpiQuery((byte)i);
                if (Send(gpiQuery))
                {
                    gpiLevel.Add((byte)i, gpiQuery.ReceivedMessage.Level);
                }
                else
                {
                    errStr = gpiQuery.ErrInfo;
                }
            }
            return gpiLevel;
        }

        /// <summary>
        /// Sends one frame per entry and keeps going after failures. The result is false if any
        /// send failed, and errStr holds the text of the last failure. An empty dictionary sends
        /// nothing and returns true.
        /// </summary>
        public bool SetGpoLevel(Dictionary<byte, byte> gpoLevel, out string errStr)
        {
            bool returnValue = true;
            errStr = "";

            foreach (byte key in gpoLevel.Keys)
            {
                Gate_GpoConfig gpoConfig = new Gate_GpoConfig((byte)key, gpoLevel[key]);
                if (!Send(gpoConfig))
                {
                    returnValue = false;
                    errStr = gpoConfig.ErrInfo;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// GRP only; for other protocols nothing is sent and true is returned.
        /// </summary>
        public bool GpiTriggerConfig(Gate_GpiTriggerParameter param, out string errStr)
        {
            bool result = true;

            errStr = "";

            if (SubProtocolVer == ProtocolVersion.GRP)
            {
                Gate_GpiTriggerConfig msgConfig = new Gate_GpiTriggerConfig(param);

                if (!Send(msgConfig))
                {
                    result = false;
                    errStr = msgConfig.ErrInfo;
                }
            }
            return result;
        }
        /// <summary>
        /// GRP only. Returns the reply's trigger parameter on Success, and null otherwise, with
        /// errStr set from the query for both a failed Send and a non-Success status.
        /// </summary>
        public Gate_GpiTriggerParameter GpiTriggerQuery(byte port, out string errStr)
        {
            errStr = "";
            if (SubProtocolVer == ProtocolVersion.GRP)
            {
                Gate_GpiTriggerParameter triggerParam = new Gate_GpiTriggerParameter();

                Gate_GpiTriggerQuery msgQuery = new Gate_GpiTriggerQuery(port);

                if (this.Send(msgQuery))
                {
                    if (msgQuery.StatusCode == MsgStatusCode.Success)
                    {
                        return msgQuery.ReceivedMessage.Gate_GpoTriggerParam;
                    }
                    else
                        errStr = msgQuery.ErrInfo;
                }
                else
                {
                    errStr = msgQuery.ErrInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Sent as a direct gate frame whatever SubProtocolVer is; only Send's result decides
        /// success.
        /// </summary>
        public bool Gate_SetTriggerFrame(Gate_TriggerFrameParameter param, out string errStr)
        {
            bool result = true;
            errStr = "";

            Gate_TriggerFrameConfig msg = new Gate_TriggerFrameConfig(param);

            if (!Send(msg))
            {
                errStr = msg.ErrInfo;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// On success the reply's parameter object is returned directly; a failed query returns
        /// null with errStr set.
        /// </summary>
        public Gate_TriggerFrameParameter Gate_GetTriggerFrame(byte protocol, out string errStr)
        {
            errStr = "";
            Gate_TriggerFrameParameter result = null;

            Gate_TriggerFrameQuery msg = new Gate_TriggerFrameQuery(protocol);
            if (this.Send(msg))
            {
                result = msg.ReceivedMessage.Gate_TriggerFrameParam;
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return result;
        }

        /// <summary>
        /// Reads one tag. LRP uses a direct read command whose reply carries the tag data. CRP and
        /// GXP instead issue a single non-looping inventory with the requested bank, and the tag
        /// arrives as a notification that TakeSingleTag hands over through singleTagInventoryInfo.
        /// Any failure returns null; GRP and unhandled protocols return null without sending.
        /// </summary>
        public RxdTagData ReadTag(ReadTagParameter param, out string errStr)
        {
            errStr = "";
            RxdTagData tagData = null;
            if (SubProtocolVer == ProtocolVersion.LRP)
            {
                ReaderAPI.Protocol.LRP.ReadTag readTagMsg = new ReaderAPI.Protocol.LRP.ReadTag(param);

                Gate_PassingMessages msg = new Gate_PassingMessages(ProtocolVersion.LRP, 1, readTagMsg);

                if (Send(msg))
                {
                    // A reply whose sub-message is not an LRP ReadTag returns null with errStr
                    // empty.
                    if (msg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.ReadTag)
                    {
                        tagData = ((ReaderAPI.Protocol.LRP.ReadTag)msg.ReceivedMessage.SubMessage).ReceivedMessage.TagData;
                    }
                }
                else
                {
                    errStr = msg.ErrInfo;
                }
            }
            else
            {
                if (SubProtocolVer == ProtocolVersion.CRP)
                {
                    ScanTagParameter scanParam = new ScanTagParameter();
                    scanParam.Antenna = param.Antenna;
                    scanParam.IsLoop = false;
                    scanParam.SelectTagParameter = param.SelectTagParameter;
                    // TID puts MemoryBankLen in the second TidParameter byte. User memory sends
                    // the 16-bit pointer high byte first, then the length: pointer 0x0102 and
                    // length 4 give {0x01, 0x02, 0x04}. Any other bank adds no extra parameter to
                    // the inventory.
                    switch (param.MemoryBank)
                    {
                        case MemoryBank.TIDMemory:
                            scanParam.TidParameter = new byte[2];
                            scanParam.TidParameter[1] = param.MemoryBankLen;
                            break;
                        case MemoryBank.UserMemory:
                            scanParam.UserDataParameter = new byte[3];
                            scanParam.UserDataParameter[0] = (byte)((ushort)(param.MemoryBankPtr) >> 8);
                            scanParam.UserDataParameter[1] = (byte)((ushort)(param.MemoryBankPtr) & 0x00FF);
                            scanParam.UserDataParameter[2] = param.MemoryBankLen;
                            break;
                        default:
                            break;
                    }
                    ReaderAPI.Protocol.CRP.MsgTagInventory msg = new ReaderAPI.Protocol.CRP.MsgTagInventory(scanParam);
                    Gate_PassingMessages msgScan = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                    // The slot and its event are created before Send, so a tag report that arrives
                    // while Send is still running is not missed.
                    singleTagInventoryInfo = new ReaderAPI.Protocol.CRP.Reader.SingleTagInventoryInfo();
                    singleTagInventoryInfo.ev = new AutoResetEvent(false);
                    Send(msgScan);
                    // Waits up to 1000 ms for TakeSingleTag to signal that a tag has been stored;
                    // Send's own result is not checked.
                    if (singleTagInventoryInfo.ev.WaitOne(1000, true))
                    {
                        tagData = singleTagInventoryInfo.TagData;
                        // ev is cleared first, then the slot stays in place for 200 ms. Further
                        // reports from this inventory are consumed by TakeSingleTag during that
                        // time instead of reaching OnTagDataReceived; only then is the slot
                        // released.
                        singleTagInventoryInfo.ev = null;
                        Thread.Sleep(200);
                        singleTagInventoryInfo = null;
                    }
                    else
                    {
                        // On timeout the slot is released at once, error text is recovered as in
                        // ScanEPC, and tagData stays null.
                        singleTagInventoryInfo = null;
                        try
                        {
                            if (msgScan.ReceivedMessage.SubMessage != null)
                                ((ReaderAPI.Protocol.CRP.MsgTagInventory)msgScan.ReceivedMessage.SubMessage).getErrInfo(((ReaderAPI.Protocol.CRP.MsgTagInventory)msgScan.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult.ToString("X2"));
                            errStr = msgScan.ReceivedMessage.SubMessage.ErrInfo;
                        }
                        catch (Exception) { }
                    }
                }
                else if (SubProtocolVer == ProtocolVersion.GXP)
                {
                    ScanTagParameter scanParam = new ScanTagParameter();
                    scanParam.Antenna = param.Antenna;
                    scanParam.IsLoop = false;
                    scanParam.SelectTagParameter = param.SelectTagParameter;
                    switch (param.MemoryBank)
                    {
                        case MemoryBank.TIDMemory:
                            scanParam.TidParameter = new byte[2];
                            scanParam.TidParameter[1] = param.MemoryBankLen;
                            break;
                        case MemoryBank.UserMemory:
                            scanParam.UserDataParameter = new byte[3];
                            scanParam.UserDataParameter[0] = (byte)((ushort)(param.MemoryBankPtr) >> 8);
                            scanParam.UserDataParameter[1] = (byte)((ushort)(param.MemoryBankPtr) & 0x00FF);
                            scanParam.UserDataParameter[2] = param.MemoryBankLen;
                            break;
                        default:
                            break;
                    }
                    ReaderAPI.Protocol.GXP.MsgTagInventory msg = new ReaderAPI.Protocol.GXP.MsgTagInventory(scanParam);
                    Gate_PassingMessages msgScan = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                    singleTagInventoryInfo = new ReaderAPI.Protocol.CRP.Reader.SingleTagInventoryInfo();
                    singleTagInventoryInfo.ev = new AutoResetEvent(false);
                    Send(msgScan);
                    if (singleTagInventoryInfo.ev.WaitOne(1000, true))
                    {
                        tagData = singleTagInventoryInfo.TagData;
                        singleTagInventoryInfo.ev = null;
                        Thread.Sleep(200);
                        singleTagInventoryInfo = null;
                    }
                    else
                    {
                        singleTagInventoryInfo = null;
                        try
                        {
                            if (msgScan.ReceivedMessage.SubMessage != null)
                                ((ReaderAPI.Protocol.GXP.MsgTagInventory)msgScan.ReceivedMessage.SubMessage).getErrInfo(((ReaderAPI.Protocol.GXP.MsgTagInventory)msgScan.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult.ToString("X2"));
                            errStr = msgScan.ReceivedMessage.SubMessage.ErrInfo;
                        }
                        catch (Exception) { }
                    }
                }
            }
            return tagData;
        }

        /// <summary>
        /// Reads the frequency setup of the current module into a FrequencyParameter. Failures
        /// return the empty object created up front, and an LRP custom band returns null. Band
        /// indexes are turned into list values by subtracting a per-band offset, the inverse of
        /// what SetFrequencyBand adds.
        /// </summary>
        public ReaderAPI.EntityClass.FrequencyParameter GetFrequency(out string errStr)
        {
            errStr = "";
            ReaderAPI.EntityClass.FrequencyParameter freqPram = new FrequencyParameter();
            if (subprotocolver == ProtocolVersion.LRP)
            {
                ReaderAPI.Protocol.LRP.FrequencyQuery freqQuery = new ReaderAPI.Protocol.LRP.FrequencyQuery();
                Gate_PassingMessages msg = new Gate_PassingMessages(ProtocolVersion.LRP, 1, freqQuery);
                if (Send(msg))
                {
                    if (msg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.FrequencyQuery)
                    {
                        // The LRP reply gives a band code and a start and end index; bands 1 to 3
                        // expand into a list of consecutive values.
                        byte freqBand = ((ReaderAPI.Protocol.LRP.FrequencyQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.FrequencyBand;
                        switch (freqBand)
                        {
                            case 0x01:
                                freqPram.FrequencyBand = FrequencyArea.FCC;
                                // FCC indexes are offset by 7: a start of 10 and an end of 12
                                // yield the list [3, 4, 5].
                                byte start1 = (byte)(((ReaderAPI.Protocol.LRP.FrequencyQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.StartFreqIndex - 7);
                                byte end1 = (byte)(((ReaderAPI.Protocol.LRP.FrequencyQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.EndFreqIndex - 7);
                                freqPram.FrequencyList = new byte[end1 - start1 + 1];
                                int index1 = 0;
                                for (byte i = start1; i <= end1; i++)
                                {
                                    freqPram.FrequencyList[index1++] = i;
                                }
                                break;
                            case 0x02:
                                freqPram.FrequencyBand = FrequencyArea.ETSI;
                                // ETSI indexes are used as they are, so 2 to 4 yields [2, 3, 4].
                                byte start2 = (byte)(((ReaderAPI.Protocol.LRP.FrequencyQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.StartFreqIndex);
                                byte end2 = (byte)(((ReaderAPI.Protocol.LRP.FrequencyQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.EndFreqIndex);
                                freqPram.FrequencyList = new byte[end2 - start2 + 1];
                                int index2 = 0;
                                for (byte i = start2; i <= end2; i++)
                                {
                                    freqPram.FrequencyList[index2++] = i;
                                }
                                break;
                            case 0x03:
                                freqPram.FrequencyBand = FrequencyArea.CN1;
                                // CN1 indexes are offset by 43: 50 to 52 yield [7, 8, 9].
                                byte start3 = (byte)(((ReaderAPI.Protocol.LRP.FrequencyQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.StartFreqIndex - 43);
                                byte end3 = (byte)(((ReaderAPI.Protocol.LRP.FrequencyQuery)msg.ReceivedMessage.SubMessage).ReceivedMessage.EndFreqIndex - 43);
                                freqPram.FrequencyList = new byte[end3 - start3 + 1];
                                int index3 = 0;
                                for (byte i = start3; i <= end3; i++)
                                {
                                    freqPram.FrequencyList[index3++] = i;
                                }
                                break;
                            case 0x04:
                                freqPram = null;
                                // A custom band has no index range to expand, so null is returned
                                // with a fixed error text.
                                errStr = "无法获取自定义频点";
                                break;
                        }
                    }
                }
                else
                {
                    errStr = msg.ErrInfo;
                }
            }
            else if (subprotocolver == ProtocolVersion.CRP)
            {
                // FCC is the fallback band when the band query fails or returns an unexpected
                // type.
                FrequencyArea freqBand = FrequencyArea.FCC;
                ReaderAPI.Protocol.CRP.MsgFrequencyBandQuery freqBandQuery = new ReaderAPI.Protocol.CRP.MsgFrequencyBandQuery();
                Gate_PassingMessages freqMsg = new Gate_PassingMessages(ProtocolVersion.CRP, 1, freqBandQuery);
                if (Send(freqMsg))
                {
                    if (freqMsg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgFrequencyBandQuery)
                    {
                        freqBand = ((ReaderAPI.Protocol.CRP.MsgFrequencyBandQuery)freqMsg.ReceivedMessage.SubMessage).ReceivedMessage.FrequencyBand;
                        // The TEST band returns the parameters carried by the band reply itself
                        // and skips the frequency query.
                        if (freqBand == FrequencyArea.TEST)
                        {
                            freqPram = ((ReaderAPI.Protocol.CRP.MsgFrequencyBandQuery)freqMsg.ReceivedMessage.SubMessage).ReceivedMessage.freqParam;
                            freqPram.FrequencyBand = freqBand;
                            return freqPram;
                        }
                    }
                }
                ReaderAPI.Protocol.CRP.MsgFrequencyQuery msg = new ReaderAPI.Protocol.CRP.MsgFrequencyQuery();
                Gate_PassingMessages freq = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (Send(freq))
                {
                    if (freq.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgFrequencyQuery)
                    {
                        // The module's frequency parameter is stamped with the band from the
                        // separate band query.
                        freqPram = ((ReaderAPI.Protocol.CRP.MsgFrequencyQuery)freq.ReceivedMessage.SubMessage).ReceivedMessage.FrequencyParam;
                        freqPram.FrequencyBand = freqBand;
                    }
                }
                else
                {
                    errStr = freq.ErrInfo;
                }
            }
            else if (subprotocolver == ProtocolVersion.GXP)
            {
                // GXP has no TEST shortcut: the band query is always followed by the frequency
                // query.
                FrequencyArea freqBand = FrequencyArea.FCC;
                ReaderAPI.Protocol.GXP.MsgFrequencyBandQuery freqBandQuery = new ReaderAPI.Protocol.GXP.MsgFrequencyBandQuery();
                Gate_PassingMessages freqMsg = new Gate_PassingMessages(ProtocolVersion.GXP, 1, freqBandQuery);
                if (Send(freqMsg))
                {
                    if (freqMsg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgFrequencyBandQuery)
                    {
                        freqBand = ((ReaderAPI.Protocol.GXP.MsgFrequencyBandQuery)freqMsg.ReceivedMessage.SubMessage).ReceivedMessage.FrequencyBand;
                    }
                }
                ReaderAPI.Protocol.GXP.MsgFrequencyQuery msg = new ReaderAPI.Protocol.GXP.MsgFrequencyQuery();
                Gate_PassingMessages freq = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (Send(freq))
                {
                    if (freq.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgFrequencyQuery)
                    {
                        freqPram = ((ReaderAPI.Protocol.GXP.MsgFrequencyQuery)freq.ReceivedMessage.SubMessage).ReceivedMessage.FrequencyParam;
                        freqPram.FrequencyBand = freqBand;
                    }
                }
                else
                {
                    errStr = freq.ErrInfo;
                }
            }
            else if (subprotocolver == ProtocolVersion.GRP)
            {
                Gate_FrequencyQuery freqquery = new Gate_FrequencyQuery();
                if (Send(freqquery))
                {//获取配置类型
                    // The GRP reply first states how the frequencies are configured, and the
                    // fields read next depend on that type. A failed Send leaves the empty object
                    // and errStr empty.
                    freqPram.FreqType = freqquery.ReceivedMessage.FrequencyType;

                    switch (freqPram.FreqType)
                    {
                        // A custom-type reply fills only FreqType.
                        case (byte)FrequencyConfigType.FreqCustom:
                            break;
                        case (byte)FrequencyConfigType.FreqArea:
                            freqPram.FrequencyBand = (FrequencyArea)freqquery.ReceivedMessage.FrequencyBand;
                            // Within an area setup, the TEST band carries start frequency, spacing
                            // and count, while other bands carry an auto flag and an explicit
                            // list.
                            if (freqPram.FrequencyBand == FrequencyArea.TEST)
                            {
                                freqPram.FreqCount = freqquery.ReceivedMessage.FreqQuantity;

                                freqPram.FreqSpace = freqquery.ReceivedMessage.FreqSpace;

                                freqPram.StartFreq = freqquery.ReceivedMessage.StartFreq;
                            }
                            else
                            {
                                freqPram.IsAutoSet = freqquery.ReceivedMessage.isAuto;
                                freqPram.FrequencyList = freqquery.ReceivedMessage.FreqList.ToArray();
                            }
                            break;
                        case (byte)FrequencyConfigType.FreqIndex://频率索引
                            // Index setups decode like the LRP reply (offset 7 for FCC, 43 for
                            // CN1) but also keep the raw indexes, which SetFrequency sends back
                            // unchanged.
                            byte freqBand = freqquery.ReceivedMessage.FrequencyBand;
                            switch (freqBand)
                            {
                                case 0x01:
                                    freqPram.FrequencyBand = FrequencyArea.FCC;
                                    byte start1 = (byte)(freqquery.ReceivedMessage.StartFreqIndex - 7);
                                    byte end1 = (byte)(freqquery.ReceivedMessage.EndFreqIndex - 7);
                                    freqPram.FrequencyList = new byte[end1 - start1 + 1];
                                    int index1 = 0;
                                    for (byte i = start1; i <= end1; i++)
                                    {
                                        freqPram.FrequencyList[index1++] = i;
                                    }
                                    freqPram.StartFreqIndex = freqquery.ReceivedMessage.StartFreqIndex;
                                    freqPram.EndFreqIndex = freqquery.ReceivedMessage.EndFreqIndex;
                                    break;
                                case 0x02:
                                    freqPram.FrequencyBand = FrequencyArea.ETSI;
                                    byte start2 = (byte)(freqquery.ReceivedMessage.StartFreqIndex);
                                    byte end2 = (byte)(freqquery.ReceivedMessage.EndFreqIndex);
                                    freqPram.FrequencyList = new byte[end2 - start2 + 1];
                                    int index2 = 0;
                                    for (byte i = start2; i <= end2; i++)
                                    {
                                        freqPram.FrequencyList[index2++] = i;
                                    }
                                    freqPram.StartFreqIndex = freqquery.ReceivedMessage.StartFreqIndex;
                                    freqPram.EndFreqIndex = freqquery.ReceivedMessage.EndFreqIndex;
                                    break;
                                case 0x03:
                                    freqPram.FrequencyBand = FrequencyArea.CN1;
                                    byte start3 = (byte)(freqquery.ReceivedMessage.StartFreqIndex - 43);
                                    byte end3 = (byte)(freqquery.ReceivedMessage.EndFreqIndex - 43);
                                    freqPram.FrequencyList = new byte[end3 - start3 + 1];
                                    int index3 = 0;
                                    for (byte i = start3; i <= end3; i++)
                                    {
                                        freqPram.FrequencyList[index3++] = i;
                                    }
                                    freqPram.StartFreqIndex = freqquery.ReceivedMessage.StartFreqIndex;
                                    freqPram.EndFreqIndex = freqquery.ReceivedMessage.EndFreqIndex;
                                    break;
                                case 0x04:
                                    // Band 0x04 carries start, spacing and count instead of an
                                    // index range.
                                    freqPram.FrequencyBand = FrequencyArea.CUSTOM;
                                    freqPram.StartFreq = freqquery.ReceivedMessage.StartFreq;
                                    freqPram.FreqSpace = freqquery.ReceivedMessage.FreqSpace;
                                    freqPram.FreqCount = freqquery.ReceivedMessage.FreqQuantity;
                                    freqPram.StartFreq = freqquery.ReceivedMessage.StartFreq;
                                    break;
                            }
                            break;
                    }
                }
            }
            return freqPram;
        }

        /// <summary>
        /// Turns the list into a min/max index pair before branching, so FrequencyList must be
        /// non-null on every protocol. For FCC and CN1 the offsets that GetFrequency removes are
        /// added back: FCC [3, 4, 5] becomes indexes 10 to 12. LRP sends band and range, CRP and
        /// GXP set the band and then the full parameter, and GRP chooses by FreqType.
        /// </summary>
        public bool SetFrequencyBand(ReaderAPI.EntityClass.FrequencyParameter freqParam, out string errStr)
        {
            bool returnValue = false;

            errStr = "";

            // An empty list leaves min at 0xFF and max at 0. For FCC these then wrap as bytes,
            // 0xFF + 7 giving 6.
            byte minfreq = 0xFF;
            byte maxfreq = 0x00;
            for (int i = 0; i < freqParam.FrequencyList.Length; i++)
            {
                if (freqParam.FrequencyList[i] < minfreq)
                {
                    minfreq = freqParam.FrequencyList[i];
                }
                if (freqParam.FrequencyList[i] > maxfreq)
                {
                    maxfreq = freqParam.FrequencyList[i];
                }
            }
            // Bands other than FCC, ETSI and CN1 keep Band 1 and an unshifted range.
            int Band = 1;
            switch (freqParam.FrequencyBand)
            {
                case FrequencyArea.FCC:
                    Band = 1;
                    minfreq = (byte)(minfreq + 7);
                    maxfreq = (byte)(maxfreq + 7);
                    break;
                case FrequencyArea.ETSI:
                    Band = 2;
                    break;
                case FrequencyArea.CN1:
                    Band = 3;
                    minfreq = (byte)(minfreq + 43);
                    maxfreq = (byte)(maxfreq + 43);
                    break;
            }
            if (subprotocolver == ProtocolVersion.LRP)
            {
                ReaderAPI.Protocol.LRP.FrequencyConfig msg = new ReaderAPI.Protocol.LRP.FrequencyConfig((byte)Band, (byte)minfreq, (byte)maxfreq);
                Gate_PassingMessages freq = new Gate_PassingMessages(ProtocolVersion.LRP, 1, msg);

                if (Send(freq))
                {
                    if (freq.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.FrequencyConfig)
                    {
                        // A reply of another type leaves false with errStr empty; only
                        // ConfigResult 0x10 counts as success.
                        if (((ReaderAPI.Protocol.LRP.FrequencyConfig)freq.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult != 0x10)
                        {
                            errStr = ((ReaderAPI.Protocol.LRP.FrequencyConfig)freq.ReceivedMessage.SubMessage).ErrInfo;
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                }
                else
                {
                    errStr = freq.ErrInfo;
                    returnValue = false;
                }
            }
            else if (subprotocolver == ProtocolVersion.CRP)
            {
                ReaderAPI.Protocol.CRP.MsgFrequencyBandConfig freqBand = new ReaderAPI.Protocol.CRP.MsgFrequencyBandConfig(freqParam.FrequencyBand);
                Gate_PassingMessages freqMsg = new Gate_PassingMessages(ProtocolVersion.CRP, 1, freqBand);
                // The frequency parameter is sent only after the band reply comes back with the
                // expected type. A failed band Send leaves errStr empty.
                if (Send(freqMsg))
                {
                    if (freqMsg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgFrequencyBandConfig)
                    {
                        ReaderAPI.Protocol.CRP.MsgFrequencyConfig msg = new ReaderAPI.Protocol.CRP.MsgFrequencyConfig(freqParam);
                        Gate_PassingMessages freq = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                        if (Send(freq))
                        {
                            returnValue = true;
                        }
                        else
                        {
                            errStr = freq.ErrInfo;
                        }
                    }
                    else
                    {
                        errStr = freqMsg.ErrInfo;
                    }
                }
            }
            else if (subprotocolver == ProtocolVersion.GXP)
            {
                ReaderAPI.Protocol.GXP.MsgFrequencyBandConfig freqBand = new ReaderAPI.Protocol.GXP.MsgFrequencyBandConfig(freqParam.FrequencyBand);
                Gate_PassingMessages freqMsg = new Gate_PassingMessages(ProtocolVersion.GXP, 1, freqBand);
                if (Send(freqMsg))
                {
                    if (freqMsg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgFrequencyBandConfig)
                    {
                        ReaderAPI.Protocol.GXP.MsgFrequencyConfig msg = new ReaderAPI.Protocol.GXP.MsgFrequencyConfig(freqParam);
                        Gate_PassingMessages freq = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                        if (Send(freq))
                        {
                            returnValue = true;
                        }
                        else
                        {
                            errStr = freq.ErrInfo;
                        }
                    }
                    else
                    {
                        errStr = freqMsg.ErrInfo;
                    }
                }
            }
            else if (subprotocolver == ProtocolVersion.GRP)
            {
                // An unknown FreqType matches no case, sends nothing and returns false. In every
                // case below, a failed Send leaves errStr empty.
                byte freqConfigType = freqParam.FreqType;
                switch (freqConfigType)
                {
                    case (byte)FrequencyConfigType.FreqArea:
                        // Area setups send the band, the auto flag and the explicit list.
                        Gate_FrequencyConfig gate_freqByStr = new Gate_FrequencyConfig(1, (byte)freqParam.FrequencyBand, freqParam.IsAutoSet, freqParam.FrequencyList);
                        if (this.Send(gate_freqByStr))
                        {
                            if (gate_freqByStr.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                            {
                                returnValue = true;
                            }
                            else
                                errStr = gate_freqByStr.ErrInfo;
                        }
                        break;
                    case (byte)FrequencyConfigType.FreqIndex:
                        // Index setups send the converted min/max pair, unlike SetFrequency, which
                        // sends StartFreqIndex and EndFreqIndex as stored.
                        Gate_FrequencyConfig gate_freqByIndex = new Gate_FrequencyConfig((byte)freqParam.FrequencyBand, minfreq, maxfreq);
                        if (this.Send(gate_freqByIndex))
                        {
                            if (gate_freqByIndex.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                            {
                                returnValue = true;
                            }
                            else
                                errStr = gate_freqByIndex.ErrInfo;
                        }
                        break;
                    case (byte)FrequencyConfigType.FreqCustom:
                        // Custom setups send start frequency, spacing and count; FreqSpace is cut
                        // to a byte.
                        Gate_FrequencyConfig gate_freqCustomer = new Gate_FrequencyConfig(freqParam.StartFreq, (byte)freqParam.FreqSpace, freqParam.FreqCount);
                        if (Send(gate_freqCustomer))
                        {
                            if (gate_freqCustomer.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                            {
                                returnValue = true;
                            }
                            else
                            {
                                errStr = gate_freqCustomer.ErrInfo;
                            }
                        }
                        break;
                }


            }
            return returnValue;
        }

        /// <summary>
        /// Matches SetFrequencyBand for LRP, CRP and GXP, but computes the min/max range only on
        /// the LRP path, so the other protocols do not need FrequencyList. The GRP constructors
        /// take an extra leading 1, and index setups send the stored StartFreqIndex and
        /// EndFreqIndex directly.
        /// </summary>
        public bool SetFrequency(ReaderAPI.EntityClass.FrequencyParameter freqParam, out string errStr)
        {
            bool returnValue = false;

            errStr = "";
            if (subprotocolver == ProtocolVersion.LRP)
            {
                byte minfreq = 0xFF;
                byte maxfreq = 0x00;
                for (int i = 0; i < freqParam.FrequencyList.Length; i++)
                {
                    if (freqParam.FrequencyList[i] < minfreq)
                    {
                        minfreq = freqParam.FrequencyList[i];
                    }
                    if (freqParam.FrequencyList[i] > maxfreq)
                    {
                        maxfreq = freqParam.FrequencyList[i];
                    }
                }
                int Band = 1;
                switch (freqParam.FrequencyBand)
                {
                    case FrequencyArea.FCC:
                        Band = 1;
                        minfreq = (byte)(minfreq + 7);
                        maxfreq = (byte)(maxfreq + 7);
                        break;
                    case FrequencyArea.ETSI:
                        Band = 2;
                        break;
                    case FrequencyArea.CN1:
                        Band = 3;
                        minfreq = (byte)(minfreq + 43);
                        maxfreq = (byte)(maxfreq + 43);
                        break;
                }
                ReaderAPI.Protocol.LRP.FrequencyConfig msg = new ReaderAPI.Protocol.LRP.FrequencyConfig((byte)Band, (byte)minfreq, (byte)maxfreq);
                Gate_PassingMessages freq = new Gate_PassingMessages(ProtocolVersion.LRP, 1, msg);

                if (Send(freq))
                {
                    if (freq.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.FrequencyConfig)
                    {
                        if (((ReaderAPI.Protocol.LRP.FrequencyConfig)freq.ReceivedMessage.SubMessage).ReceivedMessage.ConfigResult != 0x10)
                        {
                            errStr = ((ReaderAPI.Protocol.LRP.FrequencyConfig)freq.ReceivedMessage.SubMessage).ErrInfo;
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                }
                else
                {
                    errStr = freq.ErrInfo;
                    returnValue = false;
                }
            }
            else if (subprotocolver == ProtocolVersion.CRP)
            {
                ReaderAPI.Protocol.CRP.MsgFrequencyBandConfig freqBand = new ReaderAPI.Protocol.CRP.MsgFrequencyBandConfig(freqParam.FrequencyBand);
                Gate_PassingMessages freqMsg = new Gate_PassingMessages(ProtocolVersion.CRP, 1, freqBand);
                if (Send(freqMsg))
                {
                    if (freqMsg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgFrequencyBandConfig)
                    {
                        ReaderAPI.Protocol.CRP.MsgFrequencyConfig msg = new ReaderAPI.Protocol.CRP.MsgFrequencyConfig(freqParam);
                        Gate_PassingMessages freq = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                        if (Send(freq))
                        {
                            returnValue = true;
                        }
                        else
                        {
                            errStr = freq.ErrInfo;
                        }
                    }
                    else
                    {
                        errStr = freqMsg.ErrInfo;
                    }
                }
            }
            else if (subprotocolver == ProtocolVersion.GXP)
            {
                ReaderAPI.Protocol.GXP.MsgFrequencyBandConfig freqBand = new ReaderAPI.Protocol.GXP.MsgFrequencyBandConfig(freqParam.FrequencyBand);
                Gate_PassingMessages freqMsg = new Gate_PassingMessages(ProtocolVersion.GXP, 1, freqBand);
                if (Send(freqMsg))
                {
                    if (freqMsg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgFrequencyBandConfig)
                    {
                        ReaderAPI.Protocol.GXP.MsgFrequencyConfig msg = new ReaderAPI.Protocol.GXP.MsgFrequencyConfig(freqParam);
                        Gate_PassingMessages freq = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                        if (Send(freq))
                        {
                            returnValue = true;
                        }
                        else
                        {
                            errStr = freq.ErrInfo;
                        }
                    }
                    else
                    {
                        errStr = freqMsg.ErrInfo;
                    }
                }
            }
            else if (subprotocolver == ProtocolVersion.GRP)
            {
                byte freqConfigType = freqParam.FreqType;
                switch (freqConfigType)
                {
                    case (byte)FrequencyConfigType.FreqArea:
                        // Area setups hand the whole parameter object to the frame.
                        Gate_FrequencyConfig gate_freqByStr = new Gate_FrequencyConfig(1, freqParam);
                        if (this.Send(gate_freqByStr))
                        {
                            if (gate_freqByStr.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                            {
                                returnValue = true;
                            }
                            else
                                errStr = gate_freqByStr.ErrInfo;
                        }
                        break;
                    case (byte)FrequencyConfigType.FreqIndex:
                        // The indexes read by GetFrequency go back out without any offset, so a
                        // GetFrequency result can be written back unchanged.
                        Gate_FrequencyConfig gate_freqByIndex = new Gate_FrequencyConfig(1, (byte)freqParam.FrequencyBand, (byte)freqParam.StartFreqIndex, (byte)freqParam.EndFreqIndex);
                        if (this.Send(gate_freqByIndex))
                        {
                            if (gate_freqByIndex.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                            {
                                returnValue = true;
                            }
                            else
                                errStr = gate_freqByIndex.ErrInfo;
                        }
                        break;
                    case (byte)FrequencyConfigType.FreqCustom:
                        // Custom setups send start, spacing cut to a byte, and count.
                        Gate_FrequencyConfig gate_freqCustomer = new Gate_FrequencyConfig(1, freqParam.StartFreq, (byte)freqParam.FreqSpace, freqParam.FreqCount);
                        if (Send(gate_freqCustomer))
                        {
                            if (gate_freqCustomer.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                            {
                                returnValue = true;
                            }
                            else
                            {
                                errStr = gate_freqCustomer.ErrInfo;
                            }
                        }
                        break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Sends one upgrade package. Success needs both the reply's success flag and an echo of
        /// the package's SerialNumber. A reply whose flag is set but whose serial differs returns
        /// false with errStr empty, while a cleared flag sets a fixed serial-number message.
        /// </summary>
        public bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            errStr = "";
            bool returnValue = false;
            Gate_CtrbUpdataApp msg = new Gate_CtrbUpdataApp(package);
            msg.Timeout = 10000;
            if (Send(msg))
            {
                if (msg.ReceivedMessage.IsSuccessded)
                {
                    if (package.SerialNumber == msg.ReceivedMessage.SerialNumber)
                    {
                        returnValue = true;
                    }
                }
                else
                {
                    errStr = "SerialNumber error.";
                }
            }
            else
            {
                errStr = msg.ErrInfo;
            }
            return returnValue;
        }

        /// <summary>
        /// CRP and GXP only: the package is wrapped with the inner message's own Timeout and
        /// IsReturn set. Success needs a reply of the right type with Success status, and a reply
        /// of another type fails with errStr empty. Other protocols return false with the fixed
        /// error text set at the start.
        /// </summary>
        public bool BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            errStr = "不支持的指令";
            if (subprotocolver == ProtocolVersion.CRP)
            {
                bool returnValue = true;
                errStr = "";
                ReaderAPI.Protocol.CRP.MsgBasebandUpgrade messageBase = new ReaderAPI.Protocol.CRP.MsgBasebandUpgrade(package);
                messageBase.Timeout = 1000;
                messageBase.IsReturn = true;
                Gate_PassingMessages baseUpgrade = new Gate_PassingMessages(ProtocolVersion.CRP, 1, messageBase);
                if (Send(baseUpgrade))
                {
                    if (baseUpgrade.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgBasebandUpgrade)
                    {
                        if (baseUpgrade.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                        {
                            returnValue = true;
                        }
                        else
                        {
                            errStr = baseUpgrade.ReceivedMessage.SubMessage.ErrInfo;
                            returnValue = false;
                        }
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
                else
                {
                    errStr = baseUpgrade.ErrInfo;
                    returnValue = false;
                }
                return returnValue;
            }
            else if (subprotocolver == ProtocolVersion.GXP)
            {
                bool returnValue = true;
                errStr = "";
                ReaderAPI.Protocol.GXP.MsgBasebandUpgrade messageBase = new ReaderAPI.Protocol.GXP.MsgBasebandUpgrade(package);
                messageBase.Timeout = 1000;
                messageBase.IsReturn = true;
                Gate_PassingMessages baseUpgrade = new Gate_PassingMessages(ProtocolVersion.GXP, 1, messageBase);
                if (Send(baseUpgrade))
                {
                    if (baseUpgrade.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgBasebandUpgrade)
                    {
                        if (baseUpgrade.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                        {
                            returnValue = true;
                        }
                        else
                        {
                            errStr = baseUpgrade.ReceivedMessage.SubMessage.ErrInfo;
                            returnValue = false;
                        }
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
                else
                {
                    errStr = baseUpgrade.ErrInfo;
                    returnValue = false;
                }
                return returnValue;
            }
            return false;
        }

        /// <summary>
        /// Reads the reader's bus address with the frame header set to Overall; on an RS-485 port
        /// Send replaces that header with the port's own address. errStr gets ErrInfo whenever the
        /// result is null, including when a reply arrives with a non-Success status.
        /// </summary>
        public EntityClass.RS485Parameter GetRS485Parameter(out string errStr)
        {
            EntityClass.RS485Parameter param = new EntityClass.RS485Parameter();
            ReaderAddressQuery addressQuery = new ReaderAddressQuery();
            addressQuery.address = (byte)ReaderAPI.Core.Address.Overall;
            errStr = "";
            if (Send(addressQuery))
            {
                if (addressQuery.StatusCode == MsgStatusCode.Success)
                {
                    param.Address = addressQuery.ReceivedMessage.Address;
                    return param;
                }
            }
            errStr = addressQuery.ErrInfo;
            return null;
        }
        /// <summary>
        /// The new address is in the payload; the frame header is whatever address Send chooses for
        /// the port.
        /// </summary>
        public bool SetRS485Parameter(EntityClass.RS485Parameter param, out string errStr)
        {
            bool returnValue = true;
            errStr = "";
            ReaderAddressConfig readerAddr = new ReaderAddressConfig(param.Address);
            if (!Send(readerAddr))
            {
                errStr = readerAddr.ErrInfo;
                returnValue = false;
            }
            return returnValue;
        }

        public bool SetProtocolType(ProtocolVersion protocol, out string errStr)
        {
            bool returnValue = true;
            errStr = "";

            Gate_CtrbModuleTypeConfig msg = new Gate_CtrbModuleTypeConfig(protocol);
            if (!Send(msg))
            {
                errStr = msg.ErrInfo;
                returnValue = false;
            }
            // subprotocolver is updated even when the command fails, so later calls use the
            // requested protocol either way.
            subprotocolver = protocol;

            return returnValue;
        }

        /// <summary>
        /// Any exception, such as one from reading a missing reply, is swallowed, and Unknown is
        /// returned.
        /// </summary>
        public ProtocolVersion GetProtocolType(out string errStr)
        {
            errStr = "";
            ProtocolVersion protocol = ProtocolVersion.Unknown;
            try
            {
                Gate_CtrbModuleTypeQuery msg = new Gate_CtrbModuleTypeQuery();
                if (Send(msg))
                {
                    protocol = msg.ReceivedMessage.Protocol;
                }
                else
                    errStr = msg.ErrInfo;
            }
            catch (Exception)
            {
            }
            return protocol;
        }

        /// <summary>
        /// errStr receives ErrInfo after every successful Send, whether the status is Success or
        /// not; a failed Send leaves errStr empty.
        /// </summary>
        public bool SetWGParameter(EntityClass.Gate_WGParameter param, out string errStr)
        {
            bool returnValue = false;
            errStr = "";
            MsgSetWGParameter msg = new MsgSetWGParameter(param);
            if (Send(msg))
            {
                if (msg.StatusCode == MsgStatusCode.Success)
                {
                    returnValue = true;
                }
                errStr = msg.ErrInfo;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns null on failure; errStr is filled only when a reply arrives with a non-Success
        /// status, not when Send itself fails.
        /// </summary>
        public EntityClass.Gate_WGParameter GetWGParameter(out string errStr)
        {
            errStr = "";
            MsgGetWGParameter msg = new MsgGetWGParameter();
            if (Send(msg))
            {
                if (msg.StatusCode == MsgStatusCode.Success)
                {
                    return msg.ReceivedMessage.WGParam;
                }
                else
                    errStr = msg.ErrInfo;
            }
            return null;
        }

        /// <summary>
        /// Sets the tag report filter values, repeat time and RSSI. CRP and GXP wrap the module's
        /// report-parameter command and need the right reply type with Success status. GRP maps
        /// repeatTime to the EPC filter interval and judges by Send alone. Other protocols get
        /// false with a fixed error text.
        /// </summary>
        public bool SetTagReportParamter(ushort repeatTime, byte rssi, out string errStr)
        {
            errStr = "";
            if (subprotocolver == ProtocolVersion.CRP)
            {
                bool returnValue = true;
                ReaderAPI.Protocol.CRP.MsgTagReportParamConfig msg = new ReaderAPI.Protocol.CRP.MsgTagReportParamConfig(repeatTime, rssi);
                Gate_PassingMessages param = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (Send(param))
                {
                    if (param.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgTagReportParamConfig)
                    {
                        if (param.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                        {
                            returnValue = true;
                        }
                        else
                        {
                            errStr = param.ReceivedMessage.SubMessage.ErrInfo;
                            returnValue = false;
                        }
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
                else
                {
                    errStr = param.ErrInfo;
                    returnValue = false;
                }
                return returnValue;
            }
            else if (subprotocolver == ProtocolVersion.GXP)
            {
                bool returnValue = true;
                ReaderAPI.Protocol.GXP.MsgTagReportParamConfig msg = new ReaderAPI.Protocol.GXP.MsgTagReportParamConfig(repeatTime, rssi);
                Gate_PassingMessages param = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (Send(param))
                {
                    if (param.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgTagReportParamConfig)
                    {
                        if (param.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                        {
                            returnValue = true;
                        }
                        else
                        {
                            errStr = param.ReceivedMessage.SubMessage.ErrInfo;
                            returnValue = false;
                        }
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
                else
                {
                    errStr = param.ErrInfo;
                    returnValue = false;
                }
                return returnValue;
            }
            else if (subprotocolver == ProtocolVersion.GRP)
            {
                bool returnValue = true;
                CMD_EPCFilterConfig msgConfig = new CMD_EPCFilterConfig(new FilterParameter()
                {
                    interval = repeatTime,
                    rssi = rssi,
                });
                if (!this.Send(msgConfig))
                {
                    returnValue = false;
                    errStr = msgConfig.ErrInfo;
                }
                return returnValue;
            }
            errStr = "不支持的消息";
            return false;
        }

        /// <summary>
        /// FilterEnable is derived as true when either value is nonzero: rssi 0 with repeatTime 5
        /// gives true, and both 0 give false. CRP and GXP return the object even on failure,
        /// holding its initial values. GRP returns null on failure, and other protocols return null
        /// with a fixed error text.
        /// </summary>
        public EntityClass.TagReportParameter GetTagReportParamter(out string errStr)
        {
            errStr = "";
            if (subprotocolver == ProtocolVersion.CRP)
            {
                EntityClass.TagReportParameter param = new EntityClass.TagReportParameter();
                ReaderAPI.Protocol.CRP.MsgTagReportParamQuery msg = new ReaderAPI.Protocol.CRP.MsgTagReportParamQuery();
                Gate_PassingMessages result = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (Send(result))
                {
                    if (result.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgTagReportParamQuery)
                    {
                        param.repeatTime = (result.ReceivedMessage.SubMessage as ReaderAPI.Protocol.CRP.MsgTagReportParamQuery).ReceivedMessage.repeatTime;
                        param.rssi = (result.ReceivedMessage.SubMessage as ReaderAPI.Protocol.CRP.MsgTagReportParamQuery).ReceivedMessage.rssi;
                        param.FilterEnable = (param.rssi > 0 || param.repeatTime > 0);
                    }
                }
                else
                {
                    errStr = result.ErrInfo;
                }
                return param;
            }
            else if (subprotocolver == ProtocolVersion.GXP)
            {
                EntityClass.TagReportParameter param = new EntityClass.TagReportParameter();
                ReaderAPI.Protocol.GXP.MsgTagReportParamQuery msg = new ReaderAPI.Protocol.GXP.MsgTagReportParamQuery();
                Gate_PassingMessages result = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (Send(result))
                {
                    if (result.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgTagReportParamQuery)
                    {
                        param.repeatTime = (result.ReceivedMessage.SubMessage as ReaderAPI.Protocol.GXP.MsgTagReportParamQuery).ReceivedMessage.repeatTime;
                        param.rssi = (result.ReceivedMessage.SubMessage as ReaderAPI.Protocol.GXP.MsgTagReportParamQuery).ReceivedMessage.rssi;
                        param.FilterEnable = (param.rssi > 0 || param.repeatTime > 0);
                    }
                }
                else
                {
                    errStr = result.ErrInfo;
                }
                return param;
            }
            else if (subprotocolver == ProtocolVersion.GRP)
            {
                EntityClass.TagReportParameter param = new EntityClass.TagReportParameter();

                CMD_EPCFilterQuery msgQuery = new CMD_EPCFilterQuery();
                if (Send(msgQuery))
                {
                    try
                    {
                        // The catch covers any exception while reading the reply, which then falls
                        // through to null with errStr empty.
                        param.rssi = (byte)msgQuery.ReceivedMessage.FilterRSSI;
                        param.repeatTime = (ushort)msgQuery.ReceivedMessage.FilterInterval;
                        param.FilterEnable = (param.rssi > 0 || param.repeatTime > 0);
                        return param;
                    }
                    catch (Exception)
                    {
                        ;
                    }
                }
                else
                {
                    errStr = msgQuery.ErrInfo;
                }
                return null;
            }
            else
            {
                errStr = "不支持的消息";
                return null;
            }
        }

        /// <summary>
        /// CRP and GXP forward only Session and Target as baseband parameters, so mode, Q, repeat
        /// and rate never reach a module. GRP sends the whole parameter and judges by Send alone.
        /// Other protocols return false with errStr empty.
        /// </summary>
        public bool SetInventoryMode(GateInventoryModeParameter param, out string errStr)
        {
            bool result = false;
            errStr = "";
            if (subprotocolver == ProtocolVersion.CRP)
            {
                ReaderAPI.Protocol.CRP.MsgEpcBasebandParameterConfig msg = new ReaderAPI.Protocol.CRP.MsgEpcBasebandParameterConfig(new Dictionary<EpcBasebandParam, byte>()
                {
                    { EpcBasebandParam.Session, param.Session }, 
                    { EpcBasebandParam.Flag, param.Target }
                }
                    );
                Gate_PassingMessages epcReader = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (Send(epcReader))
                {
                    if (epcReader.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgEpcBasebandParameterConfig)
                    {
                        if (epcReader.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                        {
                            result = true;
                        }
                        else
                        {
                            errStr = epcReader.ReceivedMessage.SubMessage.ErrInfo;
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    errStr = epcReader.ErrInfo;
                    result = false;
                }
                return result;
            }
            else if (subprotocolver == ProtocolVersion.GXP)
            {
                ReaderAPI.Protocol.GXP.MsgEpcBasebandParameterConfig msg = new ReaderAPI.Protocol.GXP.MsgEpcBasebandParameterConfig(new Dictionary<EpcBasebandParam, byte>()
                {
                    { EpcBasebandParam.Session, param.Session }, 
                    { EpcBasebandParam.Flag, param.Target }
                }
                    );
                Gate_PassingMessages epcReader = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (Send(epcReader))
                {
                    if (epcReader.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgEpcBasebandParameterConfig)
                    {
                        if (epcReader.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                        {
                            result = true;
                        }
                        else
                        {
                            errStr = epcReader.ReceivedMessage.SubMessage.ErrInfo;
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    errStr = epcReader.ErrInfo;
                    result = false;
                }
                return result;
            }
            else if (SubProtocolVer == ProtocolVersion.GRP)
            {
                Gate_InventoryModeConfig inventoryModeConfig = new Gate_InventoryModeConfig(param);
                if (this.Send(inventoryModeConfig))
                {
                    result = true;
                }
                else
                {
                    errStr = inventoryModeConfig.ErrInfo;
                }
            }
            return result;
        }

        /// <summary>
        /// GRP only. Refreshes part of the cached inventoryParam (mode, session, target and repeat,
        /// leaving Q and rate as they were) and returns the reply's parameter object. Returns null
        /// otherwise, with errStr empty unless Send itself failed.
        /// </summary>
        public EntityClass.GateInventoryModeParameter GetInventoryMode(out string errStr)
        {
            GateInventoryModeParameter m_inventoryMode = new GateInventoryModeParameter();
            errStr = "";
            if (SubProtocolVer == ProtocolVersion.GRP)
            {
                Gate_InventoryModeQuery inventoryModeQuery = new Gate_InventoryModeQuery();
                if (this.Send(inventoryModeQuery))
                {
                    if (inventoryModeQuery.StatusCode == MsgStatusCode.Success)
                    {
                        inventoryParam.inventoryMode = inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.Mode;
                        inventoryParam.sessionMode = (SessionMode)inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.Session;
                        inventoryParam.targetSide = (TargetSide)inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.Target;
                        inventoryParam.repeatTimes = inventoryModeQuery.ReceivedMessage.GateInventoryModeParam.Repeat;
                        return inventoryModeQuery.ReceivedMessage.GateInventoryModeParam;
                    }
                }
                else
                {
                    errStr = inventoryModeQuery.ErrInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Module groups are not offered: the method always returns false with a fixed error text.
        /// </summary>
        public bool SwitchModuleGroup(byte group, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// Always returns 0 with the same fixed error text as SwitchModuleGroup.
        /// </summary>
        public int GetModuleGroup(out string errStr)
        {
            errStr = "不支持的指令";
            return 0;
        }

        /// <summary>
        /// 设置载波频点
        /// </summary>
        /// <param name="ant"></param>
        /// <param name="freq"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetRFCarrier(uint ant, byte freq, out string errStr)
        {

            // CRP and GXP need Result 0x00 in the module reply, while GRP needs Result equal to
            // Success. A failed Send leaves errStr empty, and unhandled protocols return false.
            bool result = false;
            errStr = "";
            if (subprotocolver == ProtocolVersion.CRP)
            {
                ReaderAPI.Protocol.CRP.MsgCarrierWave msg = new ReaderAPI.Protocol.CRP.MsgCarrierWave(ant, freq);
                Gate_PassingMessages rf = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (Send(rf))
                {
                    if (rf.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgCarrierWave && ((ReaderAPI.Protocol.CRP.MsgCarrierWave)rf.ReceivedMessage.SubMessage).ReceivedMessage.Result == 0x00)
                    {
                        result = true;
                    }
                    else
                    {
                        errStr = rf.ReceivedMessage.SubMessage.ErrInfo;
                    }
                }
            }
            else if (subprotocolver == ProtocolVersion.GXP)
            {
                ReaderAPI.Protocol.GXP.MsgCarrierWave msg = new ReaderAPI.Protocol.GXP.MsgCarrierWave(ant, freq);
                Gate_PassingMessages rf = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (Send(rf))
                {
                    if (rf.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgCarrierWave && ((ReaderAPI.Protocol.GXP.MsgCarrierWave)rf.ReceivedMessage.SubMessage).ReceivedMessage.Result == 0x00)
                    {
                        result = true;
                    }
                    else
                    {
                        errStr = rf.ReceivedMessage.SubMessage.ErrInfo;
                    }
                }
            }
            else if (subprotocolver == ProtocolVersion.GRP)
            {
                MsgCarrierWave msgWave = new MsgCarrierWave(ant, freq);
                if (this.Send(msgWave))
                {
                    if (msgWave.ReceivedMessage.Result == (byte)MsgStatusCode.Success)
                    {
                        result = true;
                    }
                    else
                    {
                        errStr = msgWave.ErrInfo;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// CRP and GXP query without ant or freq and fill only Forward and Backward. GRP measures
        /// on the given antenna and frequency and also derives return loss and SWR according to
        /// CalcType. Failures return the empty SWRParameter, with errStr left empty on the GRP
        /// path.
        /// </summary>
        public SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr)
        {
            SWRParameter swr = new SWRParameter();
            errStr = "";
            if (subprotocolver == ProtocolVersion.CRP)
            {
                ReaderAPI.Protocol.CRP.MsgSWRQuery msg = new ReaderAPI.Protocol.CRP.MsgSWRQuery();
                Gate_PassingMessages result = new Gate_PassingMessages(ProtocolVersion.CRP, 1, msg);
                if (Send(result))
                {
                    if (result.ReceivedMessage.SubMessage is ReaderAPI.Protocol.CRP.MsgSWRQuery && result.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                    {
                        swr.Forward = (result.ReceivedMessage.SubMessage as ReaderAPI.Protocol.CRP.MsgSWRQuery).ReceivedMessage.Forward;
                        swr.Backward = (result.ReceivedMessage.SubMessage as ReaderAPI.Protocol.CRP.MsgSWRQuery).ReceivedMessage.BackWord;
                    }
                    else
                    {
                        errStr = result.ReceivedMessage.SubMessage.ErrInfo;
                    }
                }
                else
                {
                    errStr = result.ErrInfo;
                }
            }
            else if (subprotocolver == ProtocolVersion.GXP)
            {
                ReaderAPI.Protocol.GXP.MsgSWRQuery msg = new ReaderAPI.Protocol.GXP.MsgSWRQuery();
                Gate_PassingMessages result = new Gate_PassingMessages(ProtocolVersion.GXP, 1, msg);
                if (Send(result))
                {
                    if (result.ReceivedMessage.SubMessage is ReaderAPI.Protocol.GXP.MsgSWRQuery && result.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                    {
                        swr.Forward = (result.ReceivedMessage.SubMessage as ReaderAPI.Protocol.GXP.MsgSWRQuery).ReceivedMessage.Forward;
                        swr.Backward = (result.ReceivedMessage.SubMessage as ReaderAPI.Protocol.GXP.MsgSWRQuery).ReceivedMessage.BackWord;
                    }
                    else
                    {
                        errStr = result.ReceivedMessage.SubMessage.ErrInfo;
                    }
                }
                else
                {
                    errStr = result.ErrInfo;
                }
            }
            else if (subprotocolver == ProtocolVersion.GRP)
            {
                MsgSWRQuery msg = new MsgSWRQuery(ant, freq);
                msg.Timeout = 2000;
                //检测指令
                if (this.Send(msg) && msg.StatusCode == MsgStatusCode.Success)
                {
                    swr.Forward = msg.ReceivedMessage.Forward;
                    swr.Backward = msg.ReceivedMessage.BackWord;
                    //计算方式
                    swr.CalcType = msg.ReceivedMessage.CalcType;
                    // A CalcType other than 1, 2 or 3 leaves ReturnLoss and SWR at their initial
                    // values.
                    switch (swr.CalcType)
                    {
                        case 1:
                            // Type 1 derives return loss from the power difference, then SWR from
                            // the reflection coefficient 10^(-RL/20). Forward 100 and Backward 56
                            // give RL 10, a coefficient of about 0.316, and SWR of about 1.93.
                            swr.ReturnLoss = (swr.Forward - swr.Backward) / 4.4;
                            double tempA = Math.Pow(10, -swr.ReturnLoss / 20);
                            swr.SWR = (1 + tempA) / (1 - tempA);
                            break;
                        //=10^(0.8+0.01183*(反向功率-1.26923*正向功率))
                        case 2:
                            // Type 2 computes the coefficient directly and back-derives return
                            // loss from the SWR. A coefficient of exactly 1 divides by zero,
                            // giving an infinite SWR, and one above 1 gives a negative SWR.
                            double temp = Math.Pow(10, 0.8 + 0.01183 * (swr.Backward - 1.26923 * swr.Forward));
                            swr.SWR = (1 + temp) / (1 - temp);
                            swr.ReturnLoss = 20 * Math.Log10((swr.SWR + 1) / (swr.SWR - 1));
                            break;
                        //退化算法
                        //SWR=（10^(正向功率/20)+1）/（10^(正向功率/20)-1）
                        //回波损耗值=正向功率值
                        case 3:
                            // Forward 20 gives 10^1 = 10, so SWR = 11 / 9 ≈ 1.22, and the return
                            // loss reported is 20.
                            double forward = Math.Pow(10, (swr.Forward / 20));
                            swr.SWR = (forward + 1) / (forward - 1);
                            swr.ReturnLoss = swr.Forward;
                            break;
                    }
                }
            }
            return swr;
        }

        /// <summary>
        /// GRP only; other protocols return false with errStr empty. On GRP, true needs a
        /// successful Send and a Success status.
        /// </summary>
        public bool SetReaderPortNum(byte portnum, out string errStr)
        {
            bool ret = false;
            errStr = "";
            if (subprotocolver == ProtocolVersion.GRP)
            {
                MsgSetReaderPortNum msgport = new MsgSetReaderPortNum(portnum);

                if (Send(msgport) && msgport.StatusCode == MsgStatusCode.Success)
                {
                    return true;
                }
                else
                    errStr = msgport.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// GRP only, with the same success rule as SetReaderPortNum; other protocols return false
        /// without sending.
        /// </summary>
        public bool SetRotateParam(byte speed, int angle, out string errStr)
        {
            bool ret = false;
            errStr = "";
            if (subprotocolver == ProtocolVersion.GRP)
            {
                MsgSetRotateParam msgrotate = new MsgSetRotateParam(speed, angle);

                if (Send(msgrotate) && msgrotate.StatusCode == MsgStatusCode.Success)
                {
                    return true;
                }
                else
                    errStr = msgrotate.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// Sent as a direct gate frame whatever the protocol. True needs both a successful Send and
        /// a Success status, and errStr takes ErrInfo in either failure case.
        /// </summary>
        public bool SetPowerAjustParam(byte subfreq, byte power, byte offset, byte state, out string errStr)
        {
            bool ret = false;
            errStr = "";
            MsgPowerAjustParamConfig msgpoweradj = new MsgPowerAjustParamConfig(subfreq, power, offset, state);

            if (Send(msgpoweradj))
            {
                if (msgpoweradj.StatusCode == MsgStatusCode.Success)
                {
                    ret = true;
                }
                else
                    errStr = msgpoweradj.ErrInfo;
            }
            else
                errStr = msgpoweradj.ErrInfo;

            return ret;
        }

        /// <summary>
        /// Returns the stored offset for the given sub-frequency and power, or 0 on failure. A real
        /// offset of 0 can only be told apart from a failure by errStr.
        /// </summary>
        public byte GetPowerAjustParam(byte subfreq, byte power, out string errStr)
        {
            errStr = "";
            MsgPowerAjustParamQuery msgpoweradj = new MsgPowerAjustParamQuery(subfreq, power);

            if (Send(msgpoweradj))
            {
                return msgpoweradj.ReceivedMessage.Offset;
            }
            else
                errStr = msgpoweradj.ErrInfo;

            return 0;
        }

        /// <summary>
        /// Returns measured frequency and RSSI only when ConfigResult equals Success; otherwise
        /// returns null with errStr set.
        /// </summary>
        public RFSignalTest RFSignalTest(uint ant, byte freq, out string errStr)
        {
            RFSignalTest test = new RFSignalTest();
            errStr = "";
            MsgRFSignalTest msgtest = new MsgRFSignalTest(ant, freq);
            if (Send(msgtest))
            {
                if (msgtest.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                {
                    test.freq = msgtest.ReceivedMessage.Freq;
                    test.rssi = msgtest.ReceivedMessage.RSSI;
                    return test;
                }
                else
                    errStr = msgtest.ErrInfo;
            }
            else
            {
                errStr = msgtest.ErrInfo;
            }
            return null;
        }

        /// <summary>
        /// Success needs ConfigResult equal to Success in the reply; a non-Success result or a
        /// failed Send fills errStr.
        /// </summary>
        public bool RFSignalAutoTest(uint ant, ushort startfreq, ushort endfreq, bool loop, out string errStr)
        {
            bool returnValue = false;
            errStr = "";
            MsgRFSignalAutoTest test = new MsgRFSignalAutoTest(ant, startfreq, endfreq, loop);
            if (Send(test))
            {
                if (test.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                {
                    returnValue = true;
                    return returnValue;
                }
                else
                    errStr = test.ErrInfo;

            }
            else
            {
                errStr = test.ErrInfo;
            }
            return returnValue;
        }

        /// <summary>
        /// True only when the reply's ConfigResult equals Success; every failure path copies
        /// ErrInfo into errStr.
        /// </summary>
        public bool SetRSSIAjustParam(ushort rssi, out string errStr)
        {
            bool returnValue = false;
            errStr = "";
            MsgRSSIAjustParamConfig msg = new MsgRSSIAjustParamConfig(rssi);
            if (Send(msg))
            {
                if (msg.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                {
                    returnValue = true;
                }
                else
                    errStr = msg.ErrInfo;
            }
            else
                errStr = msg.ErrInfo;
            return returnValue;
        }

        /// <summary>
        /// Returns 0 on any failure, as GetPowerAjustParam does, so errStr is what tells a failure
        /// from a real 0.
        /// </summary>
        public ushort GetRSSIAjustParam(out string errStr)
        {
            errStr = "";
            MsgRSSIAjustParamQuery msg = new MsgRSSIAjustParamQuery();
            if (Send(msg))
            {
                if (msg.StatusCode == MsgStatusCode.Success)
                {
                    return msg.ReceivedMessage.RSSI;
                }
                else
                    errStr = msg.ErrInfo;
            }
            else
                errStr = msg.ErrInfo;
            return 0;
        }

        /// <summary>
        /// Sends idle mode and idle time; true only when ConfigResult equals Success.
        /// </summary>
        public bool SetIdelModeParam(IdelModeParam param, out string errStr)
        {
            bool returnValue = false;
            errStr = "";
            MsgIdelModeConfig msg = new MsgIdelModeConfig(param.IdelMode, param.IdelTime);
            if (Send(msg))
            {
                if (msg.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                {
                    returnValue = true;
                }
                else
                    errStr = msg.ErrInfo;
            }
            else
                errStr = msg.ErrInfo;
            return returnValue;
        }

        /// <summary>
        /// Returns a new IdelModeParam built from the reply on Success, and null otherwise with
        /// errStr set.
        /// </summary>
        public IdelModeParam GetIdelModeParam(out string errStr)
        {
            errStr = "";
            MsgIdelModeQuery msg = new MsgIdelModeQuery();
            if (Send(msg))
            {
                if (msg.StatusCode == MsgStatusCode.Success)
                {
                    return new IdelModeParam
                    {
                        IdelMode = msg.ReceivedMessage.IdelMode,
                        IdelTime = msg.ReceivedMessage.IdelTime,
                    };
                }
                else
                    errStr = msg.ErrInfo;
            }
            else
                errStr = msg.ErrInfo;
            return null;
        }

        /// <summary>
        /// Sends antenna and frequency keep times; true only when ConfigResult equals Success.
        /// </summary>
        public bool SetKeepTimeParam(KeepTimeParam param, out string errStr)
        {
            bool returnValue = false;
            errStr = "";
            MsgKeepTimeConfig msg = new MsgKeepTimeConfig(param.AntKeepTime, param.FreqKeepTime);
            if (Send(msg))
            {
                if (msg.ReceivedMessage.ConfigResult == (byte)MsgStatusCode.Success)
                {
                    returnValue = true;
                }
                else
                    errStr = msg.ErrInfo;
            }
            else
                errStr = msg.ErrInfo;
            return returnValue;
        }

        public KeepTimeParam GetKeepTimeParam(out string errStr)
        {
            errStr = "";
            MsgKeepTimeQuery msg = new MsgKeepTimeQuery();
            if (Send(msg))
            {
                if (msg.StatusCode == MsgStatusCode.Success)
                {
                    // The reply's KeepTime becomes AntKeepTime and its FreqTime becomes
                    // FreqKeepTime.
                    return new KeepTimeParam
                    {
                        AntKeepTime = msg.ReceivedMessage.KeepTime,
                        FreqKeepTime = msg.ReceivedMessage.FreqTime,
                    };
                }
                else
                    errStr = msg.ErrInfo;
            }
            else
                errStr = msg.ErrInfo;
            return null;
        }

        /// <summary>
        /// Sent as a direct gate frame; only Send's result decides success.
        /// </summary>
        public bool SetDeviceCode(string devicecode, out string errStr)
        {
            bool returnValue = true;
            errStr = "";

            CMD_DeviceCodeConfig epcReaderMsg = new CMD_DeviceCodeConfig(devicecode);

            if (!this.Send(epcReaderMsg))
            {
                returnValue = false;
                errStr = epcReaderMsg.ErrInfo;
            }

            return returnValue;
        }

        /// <summary>
        /// Exceptions are swallowed, so null means either a failed query or an exception; only the
        /// failed query fills errStr.
        /// </summary>
        public string GetDeviceCode(out string errStr)
        {
            errStr = "";
            try
            {
                CMD_DeviceCodeQuery msg = new CMD_DeviceCodeQuery();
                if (this.Send(msg))
                {
                    return msg.ReceivedMessage.DeviceCode;
                }
                errStr = msg.ErrInfo;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// A GXP message sent as it is, not wrapped in a pass-through frame, with IsReturn cleared
        /// before sending.
        /// </summary>
        public bool SetBuzzerMode(byte mode, out string errStr)
        {
            errStr = "";
            ReaderAPI.Protocol.GXP.MsgBuzzerMode msgMode = new ReaderAPI.Protocol.GXP.MsgBuzzerMode(mode);
            msgMode.IsReturn = false;
            if (Send(msgMode))
            {
                return true;
            }
            errStr = msgMode.ErrInfo;
            return false;
        }

        /// <summary>
        /// Same as SetBuzzerMode, carrying a state and a mode.
        /// </summary>
        public bool SetBuzzer(byte state, byte mode, out string errStr)
        {
            errStr = "";
            ReaderAPI.Protocol.GXP.MsgSetBuzzer msgMode = new ReaderAPI.Protocol.GXP.MsgSetBuzzer(state, mode);
            msgMode.IsReturn = false;
            if (Send(msgMode))
            {
                return true;
            }
            errStr = msgMode.ErrInfo;
            return false;
        }

        public class messageInfo
        {
            public AutoResetEvent ev;
            public int tagCount;
            public volatile int readCount;
        }
    }
}
