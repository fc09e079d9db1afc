/*
 * Drives a gate device through BaseReader's Send and raises events for data the gate pushes on its
 * own. Most public calls build a message object, pass it to Send, then read its ReceivedMessage on
 * success or copy its ErrInfo into errStr on failure. Commands for the reader modules behind the
 * gate are wrapped in a Gate_PassingMessages frame with a module address, and readerProtocolVer
 * decides which protocol's inner message is built. Pushed frames arrive through
 * Reader_OnMessageNotificationReceived, which every constructor attaches. scanTag, the two enable
 * flags, freqParam and isLrp8 are instance state shared between calls and the background TID scan
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using ReaderAPI.Protocol.CRP;
using ReaderAPI.Protocol.GXP;
using ReaderAPI.Protocol.LRP;
using ReaderAPI.Protocol.RRP;
using System.Threading;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// Implements IGate on top of BaseReader. Interface members that share a name with a BaseReader
    /// member are implemented explicitly and forward to the base, so the gate's connection, port
    /// and name state live in BaseReader rather than here.
    /// </summary>
    internal class Gate : BaseReader, IGate
    {

        #region  Definitions of variable

        /// <summary>
        /// Link-confirm counter. Gate_Ctrb_LinkConfirm increments it before each request and
        /// compares the echoed value, so each confirmation carries a new number. In C#'s default
        /// unchecked context it wraps from uint.MaxValue to 0.
        /// </summary>
        private volatile uint serialNumber = 0;
        /// <summary>
        /// Protocol spoken by the reader modules behind the gate. It starts as Unknown and is set
        /// through ReaderProtocolVer; most module commands branch on it, and a value that no branch
        /// of a method handles makes that method send nothing and return its initial result, which
        /// is true for some methods and false or null for others.
        /// </summary>
        private ProtocolVersion readerProtocolVer = ProtocolVersion.Unknown;
        /// <summary>
        /// Module 1 enable flag. Gate_SetWorkReader and Gate_GetWorkReader set it from byte 1 of
        /// the work-reader configuration; GetPowerList queries module 1 only while it is true, and
        /// TestLrp8 prefers module 1 when it is set.
        /// </summary>
        private bool reader1Enable = false;
        /// <summary>
        /// Module 2 enable flag, taken from byte 2 of the work-reader configuration; GetPowerList
        /// adds a module 2 entry only while it is true.
        /// </summary>
        private bool reader2Enable = false;
        /// <summary>
        /// Run flag for inventory. Manual inventory, smart-container inventory and ScanTID set it;
        /// the stop calls clear it. The scanTid worker thread polls it before every antenna and
        /// before raising an event, and leaves its loop once it reads false.
        /// </summary>
        private bool scanTag = false;
        /// <summary>
        /// Holds the last result built by GetFrequency. That method returns this field, so a call
        /// in which no branch assigns it returns the value left by an earlier call, or null before
        /// any call.
        /// </summary>
        private FrequencyParameter freqParam;
        /// <summary>
        /// Chooses the eight-antenna power query for LRP modules in GetPowerList. It starts true,
        /// and TestLrp8 only ever assigns true.
        /// </summary>
        private bool isLrp8 = true;

        /// <summary>
        /// Raised for tag frames pushed by the gate, for tag reports decoded from passed-through
        /// module frames, and from the scanTid loop. The first argument is always the reader name
        /// held by BaseReader.
        /// </summary>
        public event TagDataReceivedHandle OnTagDataReceived;
        /// <summary>
        /// Raised for buffered tag records. The record is sent back to the gate only after this
        /// event has been raised, so with no subscriber nothing is returned.
        /// </summary>
        public event GateRxdBuffDataReceivedHandle OnGateBuffTagDataReceived;
        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;
        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;
        public event RxdInOutStateHandle OnRxdInOutState;
        public event RxdGpiTriggerStateHandle OnRxdGpiTriggerState;

        #endregion

        #region  Attribute interface

        /// <summary>
        /// Explicit IGate members forward to BaseReader's CommPort, IsConnected and ProtocolVer, so
        /// reading or writing them through the interface touches the same base state as the class
        /// members.
        /// </summary>
        IPort IGate.CommPort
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

        bool IGate.IsConnected
        {
            get { return this.IsConnected; }
        }

        ProtocolVersion IGate.ProtocolVer
        {
            get { return this.ProtocolVer; }
            set { this.ProtocolVer = value; }
        }

        /// <summary>
        /// The gate name is stored as BaseReader.ReaderName, which is also the name every event
        /// passes to its handlers.
        /// </summary>
        string IGate.GateName
        {
            get { return this.ReaderName; }
            set { this.ReaderName = value; }
        }

        /// <summary>
        /// Set by the caller to match the modules fitted behind the gate; most module commands read
        /// the backing field to choose which inner message type to build.
        /// </summary>
        public ProtocolVersion ReaderProtocolVer
        {
            get { return this.readerProtocolVer; }
            set { this.readerProtocolVer = value; }
        }

        /// <summary>
        /// Plain access to the module 1 flag; setting it here does not send anything to the gate,
        /// it only changes which modules GetPowerList and TestLrp8 will address.
        /// </summary>
        public bool Reader1Enable
        {
            get
            {
                return this.reader1Enable;
            }
            set
            {
                this.reader1Enable = value;
            }
        }

        public bool Reader2Enable
        {
            get
            {
                return this.reader2Enable;
            }
            set
            {
                this.reader2Enable = value;
            }
        }

        /// <summary>
        /// Exposes the run flag. Setting it false from outside ends a running scanTid loop at its
        /// next check, which happens before each antenna, not only at the end of a full pass.
        /// </summary>
        public bool ScanTag
        {
            get
            {
                return this.scanTag;
            }
            set
            {
                this.scanTag = value;
            }
        }

       	#endregion

        #region  Constructor

        /// <summary>
        /// Each constructor attaches the same notification handler, so pushed frames reach the
        /// events from the moment the object exists; the finalizer removes it.
        /// </summary>
        public Gate()
            : base()
        {
            this.OnMessageNotificationReceived += this.Reader_OnMessageNotificationReceived;
        }

        public Gate(string readerName)
            :base(readerName)
        {
            this.OnMessageNotificationReceived += this.Reader_OnMessageNotificationReceived;
        }

        public Gate(string gateName, IPort commPort)
            : base(gateName,commPort)
        {
            this.OnMessageNotificationReceived += this.Reader_OnMessageNotificationReceived;
        }

        #endregion

        #region Standard Protocol Function

        /// <summary>
        /// Dispatches a pushed notification by its runtime type. Each branch takes the relevant
        /// payload and raises the matching event only if a handler is attached, so frames with no
        /// subscriber are dropped. A type matching none of the branches is ignored.
        /// </summary>
        private void Reader_OnMessageNotificationReceived(BaseReader reader, IMessageNotification msg)
        {
            // Trigger state frames hand their TriggerState straight to OnTriggerRxdDataState; gate
            // tag frames already carry an RxdTagData and are passed on unchanged.
            if (msg is Gate_TriggerRxdDataState)
            {
                var tmpMsg = msg as Gate_TriggerRxdDataState;
                if (this.OnTriggerRxdDataState != null)
                    this.OnTriggerRxdDataState(reader.ReaderName, tmpMsg.ReceivedMessage.TriggerState);
            }
            else if (msg is Gate_RxdTagData)
            {
                var tmpMsg = msg as Gate_RxdTagData;
                if (OnTagDataReceived != null)
                    this.OnTagDataReceived(reader.ReaderName,tmpMsg.ReceivedMessage.TagData);
            }
            else if (msg is Gate_RxdBufData)
            {
                // The buffered record is copied field by field into a new Gate_RxdBuffData so
                // handlers receive an entity object rather than the protocol message; all nine
                // fields are carried over as they are.
                var tmpMsg = msg as Gate_RxdBufData;
                var datamodel = new Gate_RxdBuffData();
                datamodel.Antenna = tmpMsg.ReceivedMessage.Antenna;
                datamodel.EPC = tmpMsg.ReceivedMessage.EPC;
                datamodel.RSSI = tmpMsg.ReceivedMessage.RSSI; 
                datamodel.Chanel = tmpMsg.ReceivedMessage.Chanel;
                datamodel.PC = tmpMsg.ReceivedMessage.PC;
                datamodel.Time = tmpMsg.ReceivedMessage.Time;
                datamodel.InOutState = tmpMsg.ReceivedMessage.InOutState;
                datamodel.TagNUM = tmpMsg.ReceivedMessage.TagNUM;
                datamodel.TID = tmpMsg.ReceivedMessage.TID;

                if (this.OnGateBuffTagDataReceived != null)
                {
                    this.OnGateBuffTagDataReceived(reader.ReaderName, datamodel);
                    // The received message is sent back only inside the subscriber check and only
                    // after the handler returns, so a slow handler delays the reply and an absent
                    // one suppresses it.
                    this.Send(tmpMsg);
                }
            }
            else if (msg is Gate_RxdGpiTriggerState)
            {
                // GPI, IR and in/out frames each pass one state value from the reply to their own
                // event.
                var tmpMsg = msg as Gate_RxdGpiTriggerState;
                if (OnRxdGpiTriggerState != null)
                    this.OnRxdGpiTriggerState(reader.ReaderName, tmpMsg.ReceivedMessage.GpiState);
            }
            else if (msg is Gate_RxdIrTriggerState)
            {
                var tmpMsg = msg as Gate_RxdIrTriggerState;
                if (OnRxdIrTriggerState != null)
                    this.OnRxdIrTriggerState(reader.ReaderName,tmpMsg.ReceivedMessage.IrState);
            }
            else if (msg is Gate_RxdInOutResult)
            {
                var tmpMsg = msg as Gate_RxdInOutResult;
                if (OnRxdInOutState != null)
                    this.OnRxdInOutState(reader.ReaderName,tmpMsg.ReceivedMessage.State);
            }
            else if (msg is Gate_PassingMessages)
            {
                var tmpMsg = msg as Gate_PassingMessages;
                // A passed-through frame holds a module's own message.
                // Decode.ParseSubMessageNotification turns the frame bytes and MType into that
                // protocol's message type, and the tag-report kinds below are normalized into one
                // RxdTagData shape; any other inner type is ignored.
                var subMsg = Decode.ParseSubMessageNotification(tmpMsg.ReceivedMessage.MessageFrame, tmpMsg.ReceivedMessage.MType);
                if (subMsg is CRP.MsgRxdTagData)
                {
                    // CRP and GXP tag reports carry antenna, EPC, RSSI, TID and user data, and all
                    // five are copied without change.
                    var taginfo = new RxdTagData();
                    var msginfo = subMsg as CRP.MsgRxdTagData;
                    taginfo.Antenna = msginfo.ReceivedMessage.Antenna;
                    taginfo.EPC = msginfo.ReceivedMessage.EPC;
                    taginfo.RSSI = msginfo.ReceivedMessage.RSSI;
                    taginfo.TID = msginfo.ReceivedMessage.TID;
                    taginfo.UserData = msginfo.ReceivedMessage.UserData;
                    if (this.OnTagDataReceived != null)
                        this.OnTagDataReceived(reader.ReaderName, taginfo);
                }
                else if (subMsg is GXP.MsgRxdTagData)
                {
                    var taginfo = new RxdTagData();
                    var msginfo = subMsg as GXP.MsgRxdTagData;
                    taginfo.Antenna = msginfo.ReceivedMessage.Antenna;
                    taginfo.EPC = msginfo.ReceivedMessage.EPC;
                    taginfo.RSSI = msginfo.ReceivedMessage.RSSI;
                    taginfo.TID = msginfo.ReceivedMessage.TID;
                    taginfo.UserData = msginfo.ReceivedMessage.UserData;
                    if (this.OnTagDataReceived != null)
                        this.OnTagDataReceived(reader.ReaderName, taginfo);
                }
                else if (subMsg is RxdRealTimeInventory)
                {
                    // The real-time inventory report carries no TID or user data, and its antenna
                    // is raised by one before delivery, so a reported 0 reaches handlers as 1 and
                    // a reported 3 as 4.
                    var taginfo = new RxdTagData();
                    var msginfo = subMsg as RxdRealTimeInventory;
                    taginfo.Antenna = (byte)(msginfo.ReceivedMessage.Antenna + 1);
                    taginfo.EPC = msginfo.ReceivedMessage.EPC;                   
                    taginfo.RSSI = msginfo.ReceivedMessage.RSSI;
                    if (this.OnTagDataReceived != null)
                        this.OnTagDataReceived(reader.ReaderName, taginfo);
                }
                else if (subMsg is RRP.MsgTagInventory)
                {
                    // RRP inventory replies of eight bytes or fewer are skipped without an event;
                    // only longer ones are turned into tag data with antenna, EPC, RSSI and TID.
                    if (subMsg.ReceivedData.Length > 8)
                    {
                        var taginfo = new RxdTagData();
                        var msginfo = subMsg as RRP.MsgTagInventory;
                        taginfo.Antenna = msginfo.ReceivedMessage.Antenna;
                        taginfo.EPC = msginfo.ReceivedMessage.EPC;
                        taginfo.RSSI = msginfo.ReceivedMessage.RSSI;
                        taginfo.TID = msginfo.ReceivedMessage.TID;
                        if (this.OnTagDataReceived != null)
                            this.OnTagDataReceived(reader.ReaderName, taginfo);
                    }
                }
            }

                #region CTRB 链路指令

            else if (msg is Gate_CtrbLinkConfirm)
            {
                // Only link-confirm frames of exactly 10 bytes are answered. The answer echoes the
                // serial number the gate sent, with IsReturn cleared on the outgoing message.
                if (msg.ReceivedData.Length != 10) return;
                var cmsg = msg as Gate_CtrbLinkConfirm;
                this.Send(new Gate_CtrbLinkConfirm(cmsg.ReceivedMessage.SerialNumber){IsReturn = false});
            }

                #endregion
           
        }

        #endregion

        #region Attach unsubscriber

        /// <summary>
        /// The finalizer unsubscribes the handler that each constructor attaches.
        /// </summary>
        ~Gate()
        {
            this.OnMessageNotificationReceived -= this.Reader_OnMessageNotificationReceived;
        }

        #endregion

        #region Gate messages passing

        /// <summary>
        /// Passing messages
        /// </summary>
        /// <param name="pVer">Protocol version</param>
        /// <param name="address">module address</param>
        /// <param name="msg">sub message</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_PassingMessages(ProtocolVersion pVer, byte address, IMessage msg, out string errStr)
        {
            // Wraps the caller's module message for the given address and sends it. Success needs
            // both a successful send and an inner StatusCode not above zero. On an inner failure
            // errStr comes from the caller's msg, on a send failure from the wrapper.
            bool ret = true;
            errStr = "";

            var passMsg = new Gate_PassingMessages(pVer, (byte)address, msg);
            if (this.Send(passMsg))
            {
                if (passMsg.ReceivedMessage.SubMessage.StatusCode > 0)
                {
                    errStr = msg.ErrInfo;
                    ret = false;
                }
            }
            else
            {
                errStr = passMsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        #endregion

        #region Control Protocol Function

        /// <summary>
        /// Gate restart
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_Ctrb_Restart(out string errStr)
        {
            bool ret = true;
            errStr = "";

            // Shape shared by the simple setters in this region: build, send, and on failure
            // return false with that message's ErrInfo. No field of the reply is checked, so true
            // means only that Send succeeded.
            var sendmsg = new Gate_CtrbRestart();
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Set UTC time
        /// </summary>
        /// <param name="utc">UTC time</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_Ctrb_SetUtcTime(DateTime utc, out string errStr)
        {
            bool ret = true;
            errStr = "";

            // The DateTime is passed to the message as given, with no shift; Gate_Ctrb_GetUtcTime
            // adds eight hours to the value it reads back.
            var sendmsg = new Gate_CtrbUtcTimeConfig(utc);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Gat UTC time
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public DateTime Gate_Ctrb_GetUtcTime(out string errStr)
        {
            errStr = "";
            // DateTime.MinValue marks failure. On success the reply's UTC value is returned eight
            // hours later, so 02:00 in the reply comes back as 10:00.
            DateTime retValue = DateTime.MinValue;

            var sendmsg = new Gate_CtrbUtcTimeQuery();
            if (this.Send(sendmsg))
            {
                retValue = sendmsg.ReceivedMessage.UTC.AddHours(8);
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }

            return retValue;
        }

        /// <summary>
        /// Link confirm
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_Ctrb_LinkConfirm(out string errStr)
        {
            errStr = "";
            bool ret = false;
            // The counter is bumped before the request is built, so the first confirmation after
            // construction sends 1. A successful send whose reply echoes any other number yields
            // false with errStr left empty.
            serialNumber++;
            var sendmsg = new Gate_CtrbLinkConfirm(serialNumber);
            if (this.Send(sendmsg))
            {
                if (serialNumber== sendmsg.ReceivedMessage.SerialNumber)
                {
                    ret = true;
                }
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }

            return ret;
        }

        /// <summary>
        /// Set MAC by CTRB
        /// </summary>
        /// <param name="mac"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_Ctrb_SetMac(byte[] mac, out string errStr)
        {
            bool ret = true;
            errStr = "";

            var sendmsg = new Gate_CtrbMacConfig(mac);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get MAC by CTRB
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public byte[] Gate_Ctrb_GetMac(out string errStr)
        {
            errStr = "";
            // null signals failure; on success the MAC array from the reply is returned as it is,
            // with no length check.
            byte[] mac = null;

            var sendmsg = new Gate_CtrbMacQuery();
            if (this.Send(sendmsg))
            {
                mac = sendmsg.ReceivedMessage.MAC;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return mac;
        }

        /// <summary>
        /// Set IP parameter by CTRB
        /// </summary>
        /// <param name="ipParam"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_Ctrb_SetIP(Gate_IpParameter ipParam, out string errStr)
        {
            bool ret = true;
            errStr = "";

            var sendmsg = new Gate_CtrbIPConfig(ipParam);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get IP parameter by CTRB
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public Gate_IpParameter Gate_Ctrb_GetIP(out string errStr)
        {
            errStr = "";
            // null signals failure; on success the reply's parameter object is returned directly.
            Gate_IpParameter ipParam = null;

            var sendmsg = new Gate_CtrbIPQuery();
            if (this.Send(sendmsg))
            {
                ipParam = sendmsg.ReceivedMessage.IPParam;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return ipParam;
        }

        /// <summary>
        /// Set default parameter by CTRB
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_Ctrb_DefaultParam(out string errStr)
        {
            bool ret = true;
            errStr = "";

            var sendmsg = new Gate_CtrbDefaultParam();
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Set module type by CTRB
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_Ctrb_SetModuleType(ProtocolVersion protocol, out string errStr)
        {
            bool ret = true;
            errStr = "";

            var sendmsg = new Gate_CtrbModuleTypeConfig(protocol);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get module type by query
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public ProtocolVersion Gate_Ctrb_GetModuleType(out string errStr)
        {
            errStr = "";
            // Unknown comes back both when the send fails and when any exception is thrown while
            // sending or reading the reply; in the exception case errStr stays empty.
            var retpVer = ProtocolVersion.Unknown;

            try
            {
                var sendmsg = new Gate_CtrbModuleTypeQuery();
                if (this.Send(sendmsg))
                {
                    retpVer = sendmsg.ReceivedMessage.Protocol;
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                }
            }
            catch (Exception)
            {
            }            

            return retpVer;
        }

        /// <summary>
        /// Updata APP by CTRB
        /// </summary>
        /// <param name="package"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_Ctrb_UpdataApp(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            errStr = "";
            bool ret = false;

            // Success needs a successful send and the reply's IsSuccessded flag. A false flag sets
            // the fixed text shown below, and an exception while reading the reply leaves false
            // with errStr empty.
            var sendmsg = new Gate_CtrbUpdataApp(package);
            if (this.Send(sendmsg))
            {
                try
                {
                    if (sendmsg.ReceivedMessage.IsSuccessded)
                    {
                        ret = true;
                    }
                    else
                    {
                        errStr = "SerialNumber error.";
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// Set EAS param
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_SetEas(EasParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";

            var sendmsg = new Gate_EasConfig(param);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get gate CTRB version
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public string Gate_CtrbVersionQuery(out string errStr)
        {
            errStr = "";
            // An empty string is returned on send failure, on a null reply and on any exception;
            // only the send-failure path fills errStr.
            var retStr = "";

             try
             {

            var sendmsg = new Gate_CtrbVersionQuery();
            if (this.Send(sendmsg))
            {
                if (sendmsg.ReceivedMessage != null)
                {
                    retStr = sendmsg.ReceivedMessage.Version;
                }
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
             }
             catch(Exception)
             {}

            return retStr;
        }

        /// <summary>
        /// Get EAS param
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public EasParameter Gate_GetEas(out string errStr)
        {
            errStr = "";
            // null signals failure; on success the reply's EAS parameter object is returned.
            EasParameter param = null;

            var sendmsg = new Gate_EasQuery();
            if (this.Send(sendmsg))
            {
                param = sendmsg.ReceivedMessage.EasParam;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return param;
        }

        #endregion

        #region Standard Control Protocol Function

        /// <summary>
        /// Set Work Reader
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_SetWorkReader(byte[] param, out string errStr)
        {
            errStr = "";
            // param must hold at least three bytes: byte 1 and byte 2 are read as the module 1 and
            // module 2 enable flags, and only exactly 0x01 counts as enabled. For example {x,
            // 0x01, 0x00} enables module 1 and disables module 2.
            var sendmsg = new Gate_WorkReaderConfig(param);
            var ret = this.Send(sendmsg);
            if (ret)
            {
                // The cached flags change only after a successful send, so a failed call keeps the
                // previous state for GetPowerList and TestLrp8.
                this.reader1Enable = param[1] == 0x01 ? true : false;
                this.reader2Enable = param[2] == 0x01 ? true : false;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }

            return ret;
        }

        /// <summary>
        /// Get Work Reader
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public byte[] Gate_GetWorkReader(out string errStr)
        {
            errStr = "";

            byte[] param = null;         
            var sendmsg = new Gate_WorkReaderQuery();
            if (this.Send(sendmsg))
            {
                // Querying also refreshes the cached enable flags from the reply, so GetPowerList
                // and TestLrp8 follow the gate's current setting afterwards. A reply array shorter
                // than three bytes makes the indexing throw.
                param = sendmsg.ReceivedMessage.ConfigParam;
                this.reader1Enable = param[1] == 0x01 ? true : false;
                this.reader2Enable = param[2] == 0x01 ? true : false;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return param;
        }

        /// <summary>
        /// Set Ir Delay
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_SetIrDelay(byte sec, out string errStr)
        {
            errStr = "";
            // The config also carries the keep time, so the gate's current one is read first and
            // sent back unchanged.
            var querymsg = new Gate_IrDelayQuery();
            if (!this.Send(querymsg))
            {
                errStr = querymsg.ErrInfo;
                return false;
            }

            bool ret = true;
            // The new delay replaces the queried one while the queried KeepTime is sent back
            // unchanged; because the query comes first, a failed query returns false before any
            // configuration is sent.
            var sendmsg = new Gate_IrDelayConfig(sec, querymsg.ReceivedMessage.KeepTime);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get Ir Delay
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public byte Gate_GetIrDelay(out string errStr)
        {
            errStr = "";
            // 0 is returned on failure, which looks the same as a real delay of 0 except through
            // errStr.
            byte result = 0;
            var sendmsg = new Gate_IrDelayQuery();
            if (this.Send(sendmsg))
            {
                result = sendmsg.ReceivedMessage.Time;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return result;
        }

        /// <summary>
        /// Manual Inventory
        /// </summary>
        /// <param name="isStart"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_ManualInventory(bool isStart, out string errStr)
        {
            bool ret = true;
            errStr = "";
            // scanTag is set before the send and not rolled back, so it follows the request even
            // when the send fails. A false request also ends a running scanTid loop at its next
            // check.
            this.scanTag = isStart;
            var sendmsg = new Gate_ManualInventory(isStart);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Manual Inventory
        /// </summary>
        /// <param name="isStart"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_ManualInventory(bool isStart, ScanTagParameter param, out string errStr)
        {
            // Same as the overload above, with the scan parameters handed to the message as well.
            bool ret = true;
            errStr = "";
            this.scanTag = isStart;
            var sendmsg = new Gate_ManualInventory(isStart, param);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Starts or stops scanning TID.
        /// </summary>
        /// <param name="antenna">Work antenna. For UHFD serials readers，Ant1=0x01,Ant2=0x02,Ant3=0x04,Ant4=0x08</param>
        /// <param name="isLoop">Single mode or Loop mode</param>
        /// <param name="maxLenght">Max TID length.Generally,value is 6. And tid is 12/0x0C,Max TID length value is 0x0C.</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool ScanTID(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            bool ret = true;
            errStr = "";

            #region LRP

            // For LRP the scan runs on a new thread executing scanTid with the antenna mask; the
            // call returns at once with true, and the loop keeps going until scanTag is cleared,
            // for example by Gate_ManualInventory(false) or SmartContainer_StopInventory.
            if (this.readerProtocolVer == ProtocolVersion.LRP)
            {
                //Loop mode
                try
                {
                    this.scanTag = true;
                    var t = new Thread(scanTid);
                    t.Start(antenna);
                    ret = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    errStr = ex.Message;
                    ret = false;
                }
            }

            #endregion

            #region CRP

            // For CRP and GXP one inventory is passed to module 1. The mask is cast to byte, so
            // bits above 0xFF are dropped, and TidParameter is a two-byte array whose second byte
            // is 0x06.
            if (readerProtocolVer == ProtocolVersion.CRP)
            {
                var listant = new List<byte>();
                if ((antenna & 0x0000001) > 0) listant.Add(0);
                if ((antenna & 0x0000002) > 0) listant.Add(1);
                if ((antenna & 0x0000004) > 0) listant.Add(2);
                if ((antenna & 0x0000008) > 0) listant.Add(3);
                if (ret)
                {
                    var invMsg = new ScanTagParameter() { Antenna = (byte)antenna, IsLoop = isLoop, TidParameter = new byte[2] };
                    invMsg.TidParameter[1] = 0x06;
                    var crpmsg = new CRP.MsgTagInventory(invMsg);
                    var sendmsg = new Gate_PassingMessages(ProtocolVersion.CRP, (byte)1, crpmsg);
                    // On a failed send the inner message's ConfigResult is formatted as two hex
                    // digits, so 0x1A becomes "1A", and handed to getErrInfo before ErrInfo is
                    // copied; any exception here is swallowed and false is still returned.
                    if (!this.Send(sendmsg))
                    {
                        try
                        {
                            if (sendmsg.ReceivedMessage.SubMessage != null)
                            {
                                (sendmsg.ReceivedMessage.SubMessage as CRP.MsgTagInventory).getErrInfo((sendmsg.ReceivedMessage.SubMessage as CRP.MsgTagInventory).ReceivedMessage.ConfigResult.ToString("X2"));
                            }
                            errStr = sendmsg.ReceivedMessage.SubMessage.ErrInfo;
                        }
                        catch (Exception)
                        {
                        }
                        ret = false;
                    }
                }
            }
            
            #endregion

            #region GXP

            if (readerProtocolVer == ProtocolVersion.GXP)
            {
                var listant = new List<byte>();
                if ((antenna & 0x0000001) > 0) listant.Add(0);
                if ((antenna & 0x0000002) > 0) listant.Add(1);
                if ((antenna & 0x0000004) > 0) listant.Add(2);
                if ((antenna & 0x0000008) > 0) listant.Add(3);
                if (ret)
                {
                    var invMsg = new ScanTagParameter() { Antenna = (byte)antenna, IsLoop = isLoop, TidParameter = new byte[2] };
                    invMsg.TidParameter[1] = 0x06;
                    var gxpmsg = new GXP.MsgTagInventory(invMsg);
                    var sendmsg = new Gate_PassingMessages(ProtocolVersion.GXP, (byte)1, gxpmsg);
                    // The GXP path matches the CRP path above except for the message types used.
                    if (!this.Send(sendmsg))
                    {
                        try
                        {
                            if (sendmsg.ReceivedMessage.SubMessage != null)
                            {
                                (sendmsg.ReceivedMessage.SubMessage as GXP.MsgTagInventory).getErrInfo((sendmsg.ReceivedMessage.SubMessage as GXP.MsgTagInventory).ReceivedMessage.ConfigResult.ToString("X2"));
                            }
                            errStr = sendmsg.ReceivedMessage.SubMessage.ErrInfo;
                        }
                        catch (Exception)
                        {
                        }
                        ret = false;
                    }
                }                
            }

            #endregion

            return ret;
        }

        /// <summary>
        /// Worker loop for LRP TID scans. The boxed mask goes through Convert.ToByte, which throws
        /// OverflowException for masks above 255. Bits 0 to 7 become antenna indexes 0 to 7, so
        /// 0x05 gives antennas 0 and 2.
        /// </summary>
        private void scanTid(Object obj)
        {
            var antenna = Convert.ToByte(obj);
            var listant = new List<byte>();
            if ((antenna & 0x00000001) > 0) listant.Add(0);
            if ((antenna & 0x00000002) > 0) listant.Add(1);
            if ((antenna & 0x00000004) > 0) listant.Add(2);
            if ((antenna & 0x00000008) > 0) listant.Add(3);
            if ((antenna & 0x00000010) > 0) listant.Add(4);
            if ((antenna & 0x00000020) > 0) listant.Add(5);
            if ((antenna & 0x00000040) > 0) listant.Add(6);
            if ((antenna & 0x00000080) > 0) listant.Add(7);

            // Each pass visits the listed antennas in ascending order, first switching the work
            // antenna on module 1, then reading length 6 from pointer 0 of TID memory. If the
            // antenna switch fails, that antenna is skipped for the pass.
            while (this.scanTag)
            {
                foreach (var ant in listant)
                {
                    // scanTag is checked before every antenna, so a stop takes effect after the
                    // current read rather than after a full pass.
                    if (!this.scanTag) break;
                    var workantconfigmsg = new WorkAntennaConfig(ant);
                    var sendAntmsg = new Gate_PassingMessages(ProtocolVersion.LRP, (byte)1, workantconfigmsg);
                    if (this.Send(sendAntmsg))
                    {
                        var msg = new ReadTagParameter();
                        msg.MemoryBank = ReaderAPI.EntityClass.MemoryBank.TIDMemory;
                        msg.MemoryBankPtr = 0;
                        msg.MemoryBankLen = 6;
                        if (this.readerProtocolVer == ProtocolVersion.LRP)
                        {
                            var readtagmsg = new ReadTag(msg);
                            var passmsg = new Gate_PassingMessages(ProtocolVersion.LRP, (byte)1, readtagmsg);
                            if (this.Send(passmsg))
                            {
                                // A null tag data or TID makes the console write throw; the empty
                                // catch swallows it, so that read produces no event and the loop
                                // continues.
                                if ((passmsg.ReceivedMessage.SubMessage is ReadTag))
                                {
                                    try
                                    {
                                        Console.WriteLine((passmsg.ReceivedMessage.SubMessage as ReadTag).ReceivedMessage.TagData.TID.Length);
                                        // scanTag is checked again here so a read that finishes
                                        // after a stop is not reported.
                                        if (this.scanTag && this.OnTagDataReceived != null)
                                        {
                                            OnTagDataReceived(this.ReaderName, (passmsg.ReceivedMessage.SubMessage as ReadTag).ReceivedMessage.TagData);
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
                // Thread.Yield lets other ready threads run between passes; there is no sleep, so
                // passes follow one another without pause.
                Thread.Yield();
            }            
        }

        /// <summary>
        /// Set Inventory mode
        /// </summary>
        /// <param name="param">GateInventoryModeParameter</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_SetInventoryMode(GateInventoryModeParameter param, out string errStr)
        {
            // ret starts true, so a protocol version that none of the branches match, such as
            // Unknown or RRP, returns true without sending anything.
            bool ret = true;
            errStr = "";
            if (this.readerProtocolVer == ProtocolVersion.LRP)
            {
                var sendmsg = new Gate_InventoryModeConfig(param);
                if (!this.Send(sendmsg))
                {
                    errStr = sendmsg.ErrInfo;
                    ret = false;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.CRP)
            {
                // For CRP and GXP the mode is expressed as EPC baseband parameters: Session is
                // written as Session and Target as Flag, sent to the module at param.Address.
                var msg = new CRP.MsgEpcBasebandParameterConfig(
                        new Dictionary<EpcBasebandParam, byte> 
                        {
                            {EpcBasebandParam.Session, param.Session}, 
                            {EpcBasebandParam.Flag, param.Target}
                        });

                var sendmsg = new Gate_PassingMessages(ProtocolVersion.CRP,
                    param.Address,
                    msg);
                if (this.Send(sendmsg))
                {
                    if (sendmsg.ReceivedMessage.SubMessage.StatusCode > 0)
                    {
                        ret = false;
                    }                   
                }
                else
                {
                    // Send failures on the CRP and GXP paths are only logged and errStr stays
                    // empty; an inner StatusCode above zero also gives false with errStr empty.
                    Log.Info(sendmsg.ErrInfo);
                    ret = false;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GXP)
            {
                var msg = new GXP.MsgEpcBasebandParameterConfig(
                        new Dictionary<EpcBasebandParam, byte> 
                        {
                            {EpcBasebandParam.Session, param.Session}, 
                            {EpcBasebandParam.Flag, param.Target}
                        });

                var sendmsg = new Gate_PassingMessages(ProtocolVersion.GXP,
                    param.Address,
                    msg);
                if (this.Send(sendmsg))
                {
                    if (sendmsg.ReceivedMessage.SubMessage.StatusCode > 0)
                    {
                        ret = false;
                    }
                }
                else
                {
                    Log.Info(sendmsg.ErrInfo);
                    ret = false;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GRP)
            {
                // GRP uses the same gate message as LRP, sent directly rather than through a
                // passing frame.
                var sendmsg = new Gate_InventoryModeConfig(param);
                if (this.Send(sendmsg))
                {
                    ret = true;
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Get Inventory mode
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns>GateInventoryModeParameter</returns>
        public GateInventoryModeParameter Gate_GetInventoryMode(byte address, out string errStr)
        {
            // null means nothing usable came back. For CRP and GXP both the send and a Success
            // inner status are required, and the Session and Flag entries are read back into
            // Session and Target, mirroring Gate_SetInventoryMode.
            errStr = "";
            GateInventoryModeParameter param = null;
            if (this.readerProtocolVer == ProtocolVersion.LRP)
            {
                var sendmsg = new Gate_InventoryModeQuery(address);
                if (this.Send(sendmsg))
                {                    
                    param = sendmsg.ReceivedMessage.GateInventoryModeParam;
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.CRP)
            {
                var msg = new CRP.MsgEpcBasebandParameterQuery();
                var sendmsg = new Gate_PassingMessages(ProtocolVersion.CRP, address, msg);
                if (this.Send(sendmsg) && sendmsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                {
                    param = new GateInventoryModeParameter();
                    var listparam = (sendmsg.ReceivedMessage.SubMessage as CRP.MsgEpcBasebandParameterQuery).ReceivedMessage.ParamList;
                    param.Session = listparam[EpcBasebandParam.Session];
                    param.Target = listparam[EpcBasebandParam.Flag];
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GXP)
            {
                var msg = new GXP.MsgEpcBasebandParameterQuery();
                var sendmsg = new Gate_PassingMessages(ProtocolVersion.GXP, address, msg);
                if (this.Send(sendmsg) && sendmsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                {
                    param = new GateInventoryModeParameter();
                    var listparam = (sendmsg.ReceivedMessage.SubMessage as GXP.MsgEpcBasebandParameterQuery).ReceivedMessage.ParamList;
                    param.Session = listparam[EpcBasebandParam.Session];
                    param.Target = listparam[EpcBasebandParam.Flag];
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GRP)
            {
                var sendmsg = new Gate_InventoryModeQuery(address);
                if (this.Send(sendmsg))
                {
                    // For GRP a nonzero StatusCode returns null with errStr empty; only a send
                    // failure fills errStr.
                    if (sendmsg.StatusCode == 0)
                    {
                        param = sendmsg.ReceivedMessage.GateInventoryModeParam;
                        return param;
                    }
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                }
            }
            return param;
        }

        /// <summary>
        /// Set people count
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_SetPeopleCount(Gate_PeopleCountParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";

            // Like the other simple setters, only the send result decides the return value.
            var sendmsg = new Gate_PeopleCountConfig(param);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get people count
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns>Gate_PeopleCountParameter</returns>
        public Gate_PeopleCountParameter Gate_GetPeopleCount(out string errStr)
        {
            errStr = "";
            Gate_PeopleCountParameter param = null;

            var sendmsg = new Gate_PeopleCountQuery();
            if (this.Send(sendmsg))
            {
                param = sendmsg.ReceivedMessage.Gate_PeopleCountParam;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return param;
        }

        /// <summary>
        /// Set buf mode
        /// </summary>
        /// <param name="bufMode"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_SetBufMode(Gate_BufModeInfo bufMode, out string errStr)
        {
            bool ret = true;
            errStr = "";

            var sendmsg = new Gate_BufModeConfig(bufMode);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get Buf mode
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns>Gate_BufModeInfo</returns>
        public Gate_BufModeInfo Gate_GetBufMode(out string errStr)
        {
            errStr = "";

            var sendmsg = new Gate_BufModeQuery();
            Gate_BufModeInfo retMsg=null;

            if (this.Send(sendmsg))
            {
                retMsg = sendmsg.ReceivedMessage.BufMode;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return retMsg;
        }

        /// <summary>
        /// Set reader client
        /// </summary>
        /// <param name="param">Gate_ReaderClientParameter</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_SetReaderClient(Gate_ReaderClientParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";

            var sendmsg = new Gate_ReaderClientConfig(param);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get reader client
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns>Gate_ReaderClientParameter</returns>
        public Gate_ReaderClientParameter Gate_GetReaderClient(out string errStr)
        {
            errStr = "";
            Gate_ReaderClientParameter param = null;

            var sendmsg = new Gate_ReaderClientQuery();
            if (this.Send(sendmsg))
            {
                param = sendmsg.ReceivedMessage.Gate_ReaderClientParam;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return param;
        }

        /// <summary>
        /// Set Gpo
        /// </summary>
        /// <param name="port"></param>
        /// <param name="level"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_SetGpo(byte port, byte level, out string errStr)
        {
            bool ret = true;
            errStr = "";

            var sendmsg = new Gate_GpoConfig(port,level);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get Gpi
        /// </summary>
        /// <param name="port">Gpi port</param>
        /// <param name="errStr"></param>
        /// <returns>Gpi Dictionary<Gpi port,level></returns>
        public Dictionary<byte, byte> Gate_GetGpi(byte port, out string errStr)
        {
            errStr = "";
            Dictionary<byte, byte> param = null;

            var sendmsg = new Gate_GpiQuery(port);
            if (this.Send(sendmsg))
            {
                // The dictionary holds a single entry keyed by the port in the reply, not by the
                // port that was requested.
                param = new Dictionary<byte, byte>();
                param.Add(sendmsg.ReceivedMessage.Port, sendmsg.ReceivedMessage.Level);
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return param;
        }

        /// <summary>
        /// Set Gpi trigger
        /// </summary>
        /// <param name="param">Gpi trigger</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_SetGpiTrigger(Gate_GpiTriggerParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";

            var sendmsg = new Gate_GpiTriggerConfig(param);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get Gpi trigger
        /// </summary>
        /// <param name="port"></param>
        /// <param name="errStr"></param>
        /// <returns>Gate_GpiTriggerParameter</returns>
        public ReaderAPI.EntityClass.Gate_GpiTriggerParameter Gate_GetGpiTrigger(byte port, out string errStr)
        {
            errStr = "";
            Gate_GpiTriggerParameter param = null;

            var sendmsg = new Gate_GpiTriggerQuery(port);
            if (this.Send(sendmsg))
            {
                // The reply's trigger parameter is read from a property named Gate_GpoTriggerParam
                // and returned as the GPI trigger setting.
                param = sendmsg.ReceivedMessage.Gate_GpoTriggerParam;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return param;
        }

        /// <summary>
        /// Set Trigger frame
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool Gate_SetTriggerFrame(ReaderAPI.EntityClass.Gate_TriggerFrameParameter param, out string errStr)
        {
            bool ret = true;
            errStr = "";

            var sendmsg = new Gate_TriggerFrameConfig(param);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get Trigger Frame
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="errStr"></param>
        /// <returns>Gate_TriggerFrameParameter</returns>
        public ReaderAPI.EntityClass.Gate_TriggerFrameParameter Gate_GetTriggerFrame(byte protocol, out string errStr)
        {
            errStr = "";
            Gate_TriggerFrameParameter param = null;

            var sendmsg = new Gate_TriggerFrameQuery(protocol);
            if (this.Send(sendmsg))
            {
                param = sendmsg.ReceivedMessage.Gate_TriggerFrameParam;
            }
            else
            {
                errStr = sendmsg.ErrInfo;
            }
            return param;
        }

        /// <summary>
        /// Start SmartContainer Inventory
        /// </summary>
        /// <param name="portNum"></param>
        /// <param name="loopCount"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SmartContainer_Inventory(ushort portNum, byte loopCount, out string errStr)
        {
            bool ret = true;
            errStr = "";
            // scanTag is set before sending and stays set even if the send fails.
            this.scanTag = true;
            var sendmsg = new Gate_SmartContainerInventory(true, portNum,loopCount);
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Stop SmartContainer Inventory
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SmartContainer_StopInventory(out string errStr)
        {
            bool ret = true;
            errStr = "";
            this.scanTag = false;
            // Stopping sends zero port and loop count with IsReturn cleared, and scanTag is
            // cleared first so a running scanTid loop ends as well.
            var sendmsg = new Gate_SmartContainerInventory(false, 0,0) {IsReturn = false};
            if (!this.Send(sendmsg))
            {
                errStr = sendmsg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Get Power list
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns>Power list Dictionary<Reader Id,Dictionary<channel,power>></returns>
        public Dictionary<byte, Dictionary<byte, byte>> GetPowerList(out string errStr)
        {
            errStr = "";
            // Result maps module number 1 or 2 to a channel-to-power map. A module appears only if
            // its enable flag is set and its query succeeded, so with both flags clear the map is
            // empty. errStr keeps the last error, so module 2's error overwrites module 1's.
            var ret = new Dictionary<byte, Dictionary<byte, byte>>();
            
            switch (ReaderProtocolVer)
            {
                case ProtocolVersion.CRP:

                        // The CRP and GXP branches take the inner reply's PowerList as it is,
                        // keyed by whatever channel numbers the module reports.
                        if (reader1Enable)
                        {
                            var powerMsg = new CRP.MsgPowerQuery();
                            var passMsg = new Gate_PassingMessages(ReaderProtocolVer, 0x01, powerMsg);
                            passMsg.IsReturn = true;
                            if (this.Send(passMsg))
                            {
                                if (passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                                {
                                    var powerList = (passMsg.ReceivedMessage.SubMessage as CRP.MsgPowerQuery).ReceivedMessage.PowerList;
                                    ret.Add(1, powerList);
                                }
                                else
                                {
                                    errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                                }
                            }
                            else
                            {
                                errStr = passMsg.ErrInfo;
                            }
                        }

                        if (reader2Enable)
                        {
                            var powerMsg = new CRP.MsgPowerQuery();
                            var passMsg = new Gate_PassingMessages(ReaderProtocolVer, 0x02, powerMsg);
                            if (this.Send(passMsg))
                            {
                                if (passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                                {
                                    var powerList = (passMsg.ReceivedMessage.SubMessage as CRP.MsgPowerQuery).ReceivedMessage.PowerList;
                                    ret.Add(2, powerList);
                                }
                                else
                                {
                                    errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                                }
                            }
                            else
                            {
                                errStr = passMsg.ErrInfo;
                            }
                        }
                    break;

                case ProtocolVersion.GXP:
                        if (reader1Enable)
                        {
                            var powerMsg = new GXP.MsgPowerQuery();
                            var passMsg = new Gate_PassingMessages(ReaderProtocolVer, 0x01, powerMsg);
                            passMsg.IsReturn = true;
                            if (this.Send(passMsg))
                            {
                                if (passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                                {
                                    var powerList = (passMsg.ReceivedMessage.SubMessage as GXP.MsgPowerQuery).ReceivedMessage.PowerList;
                                    ret.Add(1, powerList);
                                }
                                else
                                {
                                    errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                                }
                            }
                            else
                            {
                                errStr = passMsg.ErrInfo;
                            }
                        }

                        if (reader2Enable)
                        {
                            var powerMsg = new GXP.MsgPowerQuery();
                            var passMsg = new Gate_PassingMessages(ReaderProtocolVer, 0x02, powerMsg);
                            if (this.Send(passMsg))
                            {
                                if (passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                                {
                                    var powerList = (passMsg.ReceivedMessage.SubMessage as GXP.MsgPowerQuery).ReceivedMessage.PowerList;
                                    ret.Add(2, powerList);
                                }
                                else
                                {
                                    errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                                }
                            }
                            else
                            {
                                errStr = passMsg.ErrInfo;
                            }
                        }
                    break;

                case ProtocolVersion.LRP:
                        if (reader1Enable)
                        {
                            // LRP modules answer either one power for all antennas or one per
                            // antenna. A single value is copied to antennas 1 to 8 with the
                            // eight-antenna query, or 1 to 4 with the plain one; otherwise values
                            // are numbered from 1 in reply order, so {20, 25} gives {1:20, 2:25}.
                            if (isLrp8)
                            {
                                var powerMsg = new PowerQuery8Ant();
                                var passMsg = new Gate_PassingMessages(ReaderProtocolVer, 0x01, powerMsg);
                                if (this.Send(passMsg))
                                {
                                    if (passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                                    {
                                        var powerList = new Dictionary<byte, byte>();
                                        if ((passMsg.ReceivedMessage.SubMessage as PowerQuery8Ant).ReceivedMessage.Power.Length == 1)
                                        {
                                            for (int i = 1, len = 8; i <= len; i++)
                                            {
                                                powerList.Add((byte)i, (passMsg.ReceivedMessage.SubMessage as PowerQuery8Ant).ReceivedMessage.Power[0]);
                                            }
                                        }
                                        else
                                        {
                                            byte index = 1;
                                            foreach (var b in (passMsg.ReceivedMessage.SubMessage as PowerQuery8Ant).ReceivedMessage.Power)
                                            {
                                                powerList.Add(index, b);
                                                index++;
                                            }
                                        }
                                        ret.Add(1, powerList);
                                    }
                                    else
                                    {
                                        errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                                    }
                                }
                                else
                                {
                                    errStr = passMsg.ErrInfo;
                                }
                            }
                            else
                            {
                                var powerMsg = new PowerQuery();
                                var passMsg = new Gate_PassingMessages(ReaderProtocolVer, 0x01, powerMsg);
                                if (this.Send(passMsg))
                                {
                                    if (passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                                    {
                                        var powerList = new Dictionary<byte, byte>();
                                        if ((passMsg.ReceivedMessage.SubMessage as PowerQuery).ReceivedMessage.Power.Length == 1)
                                        {
                                            for (int i = 1, len = 4; i <= len; i++)
                                            {
                                                powerList.Add((byte)i, (passMsg.ReceivedMessage.SubMessage as PowerQuery).ReceivedMessage.Power[0]);
                                            }
                                        }
                                        else
                                        {
                                            byte index = 1;
                                            foreach (var b in (passMsg.ReceivedMessage.SubMessage as PowerQuery).ReceivedMessage.Power)
                                            {
                                                powerList.Add(index, b);
                                                index++;
                                            }
                                        }
                                        ret.Add(1, powerList);
                                    }
                                    else
                                    {
                                        errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                                    }
                                }
                                else
                                {
                                    errStr = passMsg.ErrInfo;
                                }
                            }
                        }

                        // Module 2 repeats the module 1 logic with address 0x02 and result key 2.
                        if (reader2Enable)
                        {
                            if (isLrp8)
                            {
                                var powerMsg = new PowerQuery8Ant();
                                var passMsg = new Gate_PassingMessages(ReaderProtocolVer, 0x02, powerMsg);
                                if (this.Send(passMsg))
                                {
                                    if (passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                                    {
                                        var powerList = new Dictionary<byte, byte>();
                                        if ((passMsg.ReceivedMessage.SubMessage as PowerQuery8Ant).ReceivedMessage.Power.Length == 1)
                                        {
                                            for (int i = 1, len = 8; i <= len; i++)
                                            {
                                                powerList.Add((byte)i, (passMsg.ReceivedMessage.SubMessage as PowerQuery8Ant).ReceivedMessage.Power[0]);
                                            }
                                        }
                                        else
                                        {
                                            byte index = 1;
                                            foreach (var b in (passMsg.ReceivedMessage.SubMessage as PowerQuery8Ant).ReceivedMessage.Power)
                                            {
                                                powerList.Add(index, b);
                                                index++;
                                            }
                                        }
                                        ret.Add(2, powerList);
                                    }
                                    else
                                    {
                                        errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                                    }
                                }
                                else
                                {
                                    errStr = passMsg.ErrInfo;
                                }
                            }
                            else
                            {
                                var powerMsg = new PowerQuery();
                                var passMsg = new Gate_PassingMessages(ReaderProtocolVer, 0x02, powerMsg);
                                if (this.Send(passMsg))
                                {
                                    if (passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                                    {
                                        var powerList = new Dictionary<byte, byte>();
                                        if ((passMsg.ReceivedMessage.SubMessage as PowerQuery).ReceivedMessage.Power.Length == 1)
                                        {
                                            for (int i = 1, len = 4; i <= len; i++)
                                            {
                                                powerList.Add((byte)i, (passMsg.ReceivedMessage.SubMessage as PowerQuery).ReceivedMessage.Power[0]);
                                            }
                                        }
                                        else
                                        {
                                            byte index = 1;
                                            foreach (var b in (passMsg.ReceivedMessage.SubMessage as PowerQuery).ReceivedMessage.Power)
                                            {
                                                powerList.Add(index, b);
                                                index++;
                                            }
                                        }
                                        ret.Add(2, powerList);
                                    }
                                    else
                                    {
                                        errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                                    }
                                }
                                else
                                {
                                    errStr = passMsg.ErrInfo;
                                }
                            }
                        }
                    break;

                case ProtocolVersion.RRP:
                        if (reader1Enable)
                        {
                            var powerMsg = new RRP.MsgPowerQuery();
                            var passMsg = new Gate_PassingMessages(ReaderProtocolVer, 0x01, powerMsg);
                            if (this.Send(passMsg))
                            {
                                if (passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                                {
                                    var powerList = (passMsg.ReceivedMessage.SubMessage as RRP.MsgPowerQuery).ReceivedMessage.PowerList;
                                    var tmpList = new Dictionary<byte, byte>();
                                    foreach (var p in powerList.Keys)
                                    {
                                        // RRP reports ReadPower scaled by 100, and integer
                                        // division brings it back, so 3050 becomes 30; the write
                                        // power is not part of the result.
                                        tmpList.Add(p, (byte)(powerList[p].ReadPower / 100));
                                    }
                                    ret.Add(1, tmpList);
                                }
                                else
                                {
                                    errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                                }
                            }
                            else
                            {
                                errStr = passMsg.ErrInfo;
                            }
                        }

                        if (reader2Enable)
                        {
                            var powerMsg = new RRP.MsgPowerQuery();
                            var passMsg = new Gate_PassingMessages(ReaderProtocolVer, 0x02, powerMsg);
                            if (this.Send(passMsg))
                            {
                                if (passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                                {
                                    var powerList = (passMsg.ReceivedMessage.SubMessage as RRP.MsgPowerQuery).ReceivedMessage.PowerList;
                                    var tmpList = new Dictionary<byte, byte>();
                                    foreach (var p in powerList.Keys)
                                    {
                                        tmpList.Add(p, (byte)(powerList[p].ReadPower / 100));
                                    }
                                    ret.Add(2, tmpList);
                                }
                                else
                                {
                                    errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                                }
                            }
                            else
                            {
                                errStr = passMsg.ErrInfo;
                            }
                        }
                    break;
            }
                    
            return ret;
        }

        /// <summary>
        /// Set power list
        /// </summary>
        /// <param name="powerList"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetPowerList(Dictionary<byte, Dictionary<byte, byte>> powerList,out string errStr)
        {
            errStr = "";
            // Each top-level key is used as the module address. A failure on one module or channel
            // sets false but the loop continues, so later entries are still sent. Protocol
            // versions with no case return true without sending.
            bool ret = true;
            switch (ReaderProtocolVer)
            {
                case ProtocolVersion.CRP:
                    foreach (var rIndex in powerList.Keys)
                    {
                        // CRP and GXP take the channel-to-power map directly; an inner StatusCode
                        // above zero or a failed send marks the whole call as failed, and send
                        // errors are only logged.
                        var msg = new CRP.MsgPowerConfig(powerList[rIndex]);
                        var passMsg = new Gate_PassingMessages(ProtocolVersion.CRP, rIndex, msg);
                        if (this.Send(passMsg))
                        {
                            if (passMsg.ReceivedMessage.SubMessage.StatusCode > 0)
                            {
                                ret = false;
                            }
                        }
                        else
                        {
                            Log.Info(passMsg.ErrInfo);
                            ret = false;
                        }
                    }                    
                    break;
                case ProtocolVersion.GXP:
                    foreach (var rIndex in powerList.Keys)
                    {
                        var msg = new GXP.MsgPowerConfig(powerList[rIndex]);
                        var passMsg = new Gate_PassingMessages(ProtocolVersion.GXP, rIndex, msg);
                        if (this.Send(passMsg))
                        {
                            if (passMsg.ReceivedMessage.SubMessage.StatusCode > 0)
                            {
                                ret = false;
                            }
                        }
                        else
                        {
                            Log.Info(passMsg.ErrInfo);
                            ret = false;
                        }
                    }
                    break;
                case ProtocolVersion.LRP:
                    foreach (var rIndex in powerList.Keys)
                    {
                        // LRP takes a plain byte array: values are copied in the inner
                        // dictionary's enumeration order and the channel keys are not sent, so
                        // position alone decides which antenna each power goes to.
                        var cnt = new byte[powerList[rIndex].Count];
                        int i = 0;
                        foreach (var index in powerList[rIndex].Keys)
                        {
                            cnt[i++] = powerList[rIndex][index];
                        }
                        var msg = new LRP.PowerConfig(cnt);

                        var passMsg = new Gate_PassingMessages(ProtocolVersion.LRP, rIndex, msg);
                        Log.Debug("LRP设置功率");
                        if (this.Send(passMsg))
                        {
                            if (passMsg.ReceivedMessage.SubMessage.StatusCode > 0)
                            {
                                ret = false;
                            }
                            else
                            {
                                Log.Debug("LRP设置功率成功");
                            }
                        }
                        else
                        {
                            Log.Info(passMsg.ErrInfo);
                            ret = false;
                        }
                    }
                    break;
                case ProtocolVersion.RRP:
                    foreach (var rIndex in powerList.Keys)
                    {
                        foreach (var cnt in powerList[rIndex].Keys)
                        {
                            // The power is scaled by 100 into RRP units and used for both values
                            // of the message. For example, 30 becomes 3000. The passing frame is
                            // labelled RRP to match the inner message.
                            var msg = new RRP.MsgPowerConfig(true, true, cnt, (ushort)(powerList[rIndex][cnt] * 100),
                                                     (ushort)(powerList[rIndex][cnt] * 100));
                            // Each channel is its own request, so a module with four channels
                            // costs four round trips. The byte times 100 is at most 25500, which
                            // fits the ushort cast.
                            var passMsg = new Gate_PassingMessages(ProtocolVersion.RRP, rIndex, msg);
                            if (this.Send(passMsg))
                            {
                                if (passMsg.ReceivedMessage.SubMessage.StatusCode > 0)
                                {
                                    ret = false;
                                }
                            }
                            else
                            {
                                Log.Info(passMsg.ErrInfo);
                                ret = false;
                            }
                        }
                    }
                    break;
            }

            return ret;
        }
       
        /// <summary>
        /// Read tag data
        /// </summary>
        /// <param name="param">Read tag parameter</param>
        /// <param name="errStr"></param>
        /// <returns>RxdTagData</returns>
        public ReaderAPI.EntityClass.RxdTagData ReadTag(ReaderAPI.EntityClass.ReadTagParameter param, out string errStr)
        {
            errStr = "";
            RxdTagData ret = null;

            // Always uses the LRP read message to module 0x01, whatever readerProtocolVer holds.
            // null means a failed send or a reply whose sub-message is not an LRP ReadTag; only
            // the first fills errStr.
            var readmsg = new ReaderAPI.Protocol.LRP.ReadTag(param);
            var passMsg = new Gate_PassingMessages(ProtocolVersion.LRP, 0x01, readmsg);
            if (this.Send(passMsg))
            {
                if (passMsg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.ReadTag)
                {
                    ret = (passMsg.ReceivedMessage.SubMessage as ReaderAPI.Protocol.LRP.ReadTag).ReceivedMessage.TagData;
                }
            }
            else
            {
                errStr = passMsg.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// Set RF link profile
        /// </summary>
        /// <param name="address"></param>
        /// <param name="profileid"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetRFLinkProfile(byte address, byte profileid, out string errStr)
        {
            bool ret = false;
            errStr = "";

            // LRP only; other versions return false with errStr empty. On a matching reply errStr
            // takes the sub-message's ErrInfo even on success, and the result is whether its
            // StatusCode is Success.
            if (ReaderProtocolVer == ProtocolVersion.LRP)
            {
                var msg = new LRP.RfLinkProfileConfig(profileid);
                var passMsg = new Gate_PassingMessages(ProtocolVersion.LRP, address, msg);
                if (this.Send(passMsg))
                {
                    if (passMsg.ReceivedMessage.SubMessage is LRP.RfLinkProfileConfig)
                    {
                        errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                        ret = passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success;
                    }
                }
                else
                {
                    errStr = passMsg.ErrInfo;
                }
            }
            return ret;
        }

        /// <summary>
        /// Get RF link profile
        /// </summary>
        /// <param name="address"></param>
        /// <param name="errStr"></param>
        /// <returns>Profile id, 0xFF if unknown</returns>
        public byte GetRFLinkProfile(byte address, out string errStr)
        {
            byte ret = 0xFF;
            errStr = "";

            // LRP only; every other version, a failed send or an unexpected reply type returns
            // 0xFF.
            if (ReaderProtocolVer == ProtocolVersion.LRP)
            {
                var msg = new LRP.RfLinkProfileQuery();
                var passMsg = new Gate_PassingMessages(ProtocolVersion.LRP, address, msg);
                if (this.Send(passMsg))
                {
                    if (passMsg.ReceivedMessage.SubMessage is LRP.RfLinkProfileQuery)
                    {
                        ret = (passMsg.ReceivedMessage.SubMessage as LRP.RfLinkProfileQuery).ReceivedMessage.ProfileID;
                    }
                }
                else
                {
                    errStr = passMsg.ErrInfo;
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Write tag
        /// </summary>
        /// <param name="param"></param>
        /// <param name="mAddr"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool WriteTag(ReaderAPI.EntityClass.WriteTagParameter param,byte mAddr, out string errStr)
        {
            bool ret = false;
            errStr = "";

            // For LRP only a ConfigResult of 0x10 counts as success; any other value returns false
            // with the sub-message's ErrInfo. A reply of another message type leaves false with
            // errStr empty.
            if (readerProtocolVer == ProtocolVersion.LRP)
            {
                var msg = new ReaderAPI.Protocol.LRP.WriteTag(param);
                var passMsg = new Gate_PassingMessages(ProtocolVersion.LRP, mAddr, msg);
                if (this.Send(passMsg))
                {
                    if (passMsg.ReceivedMessage.SubMessage is ReaderAPI.Protocol.LRP.WriteTag)
                    {
                        if ((passMsg.ReceivedMessage.SubMessage as ReaderAPI.Protocol.LRP.WriteTag).ReceivedMessage.ConfigResult != 0x10)
                        {
                            errStr = (passMsg.ReceivedMessage.SubMessage as ReaderAPI.Protocol.LRP.WriteTag).ErrInfo;
                            ret = false;
                        }
                        else
                        {
                            ret = true;
                        }
                    }
                }
                else
                {
                    errStr = passMsg.ErrInfo;
                    ret = false;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.CRP)
            {
                // A new WriteTagParameter is built from seven fields of param; any other field
                // keeps its default in the copy. CRP, GXP and GRP all treat a WriteResult of 0 as
                // success.
                var msg = new CRP.MsgWriteTag(new WriteTagParameter() { Antenna = param.Antenna, MemoryBank = param.MemoryBank, MemoryBankPtr = param.MemoryBankPtr, WriteData = param.WriteData, SelectTagParameter = param.SelectTagParameter, AccessPassword = param.AccessPassword, BlockWriteParameter = param.BlockWriteParameter });

                var passMsg = new Gate_PassingMessages(ProtocolVersion.CRP, mAddr, msg);
                if (this.Send(passMsg))
                {
                    if (passMsg.ReceivedMessage.SubMessage is CRP.MsgWriteTag)
                    {
                        if ((passMsg.ReceivedMessage.SubMessage as CRP.MsgWriteTag).ReceivedMessage.WriteResult !=
                            0)
                        {
                            errStr = (passMsg.ReceivedMessage.SubMessage as CRP.MsgWriteTag).ErrInfo;
                            ret = false;
                        }
                        else
                        {
                            ret = true;
                        }
                    }
                }
                else
                {
                    errStr = passMsg.ErrInfo;
                    ret = false;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GXP)
            {
                var msg = new GXP.MsgWriteTag(new WriteTagParameter() { Antenna = param.Antenna, MemoryBank = param.MemoryBank, MemoryBankPtr = param.MemoryBankPtr, WriteData = param.WriteData, SelectTagParameter = param.SelectTagParameter, AccessPassword = param.AccessPassword, BlockWriteParameter = param.BlockWriteParameter });

                var passMsg = new Gate_PassingMessages(ProtocolVersion.GXP, mAddr, msg);
                if (this.Send(passMsg))
                {
                    if (passMsg.ReceivedMessage.SubMessage is GXP.MsgWriteTag)
                    {
                        if ((passMsg.ReceivedMessage.SubMessage as GXP.MsgWriteTag).ReceivedMessage.WriteResult !=
                            0)
                        {
                            errStr = (passMsg.ReceivedMessage.SubMessage as GXP.MsgWriteTag).ErrInfo;
                            ret = false;
                        }
                        else
                        {
                            ret = true;
                        }
                    }
                }
                else
                {
                    errStr = passMsg.ErrInfo;
                    ret = false;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GRP)
            {
                // GRP writes go straight to the gate as one message, without a passing frame or
                // module address.
                var sendmsg = new MsgWriteTag(new WriteTagParameter() { Antenna = param.Antenna, MemoryBank = param.MemoryBank, MemoryBankPtr = param.MemoryBankPtr, WriteData = param.WriteData,SelectTagParameter=param.SelectTagParameter,AccessPassword=param.AccessPassword,BlockWriteParameter=param.BlockWriteParameter});
                if (this.Send(sendmsg))
                {
                    if (sendmsg.ReceivedMessage.WriteResult != 0)
                    {
                        errStr = sendmsg.ErrInfo;
                        ret = false;
                    }
                    else
                    {
                        ret = true;
                    }
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Kill tag
        /// </summary>
        /// <param name="param"></param>
        /// <param name="mAddr"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool KillTag(ReaderAPI.EntityClass.KillTagParameter param, byte mAddr, out string errStr)
        {
            // True means only that Send returned true; the inner result of the kill is not
            // examined. Protocol versions outside the four branches return true with nothing sent.
            bool ret = true;
            errStr = "";

            if (readerProtocolVer == ProtocolVersion.LRP)
            {
                var msg = new ReaderAPI.Protocol.LRP.KillTag(param);
                var passMsg = new Gate_PassingMessages(ProtocolVersion.LRP, mAddr, msg);
                if (!this.Send(passMsg))
                {
                    errStr = passMsg.ErrInfo;
                    ret = false;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.CRP)
            {
                var msg = new CRP.MsgKillTag(param);
                var passMsg = new Gate_PassingMessages(ProtocolVersion.CRP, mAddr, msg);
                if (!this.Send(passMsg))
                {
                    errStr = passMsg.ErrInfo;
                    ret = false;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.GXP)
            {
                var msg = new GXP.MsgKillTag(param);
                var passMsg = new Gate_PassingMessages(ProtocolVersion.GXP, mAddr, msg);
                if (!this.Send(passMsg))
                {
                    errStr = passMsg.ErrInfo;
                    ret = false;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GRP)
            {
                var sendmsg = new ReaderAPI.Protocol.GRP.MsgKillTag(param);
                if (!this.Send(sendmsg))
                {
                    errStr = sendmsg.ErrInfo;
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Lock tag
        /// </summary>
        /// <param name="param"></param>
        /// <param name="mAddr"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool LockTag(ReaderAPI.EntityClass.LockTagParameter param, byte mAddr, out string errStr)
        {
            // Same shape as KillTag: only the send result is checked, and unhandled versions
            // return true without sending.
            bool ret = true;
            errStr = "";

            if (readerProtocolVer == ProtocolVersion.LRP)
            {
                var msg = new ReaderAPI.Protocol.LRP.LockTag(param);
                var passMsg = new Gate_PassingMessages(ProtocolVersion.LRP, mAddr, msg);
                if (!this.Send(passMsg))
                {
                    errStr = passMsg.ErrInfo;
                    ret = false;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.CRP)
            {
                var msg = new CRP.MsgLockTag(param);
                var passMsg = new Gate_PassingMessages(ProtocolVersion.CRP, mAddr, msg);
                if (!this.Send(passMsg))
                {
                    errStr = passMsg.ErrInfo;
                    ret = false;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.GXP)
            {
                var msg = new GXP.MsgLockTag(param);
                var passMsg = new Gate_PassingMessages(ProtocolVersion.GXP, mAddr, msg);
                if (!this.Send(passMsg))
                {
                    errStr = passMsg.ErrInfo;
                    ret = false;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GRP)
            {
                var sendmsg = new ReaderAPI.Protocol.GRP.MsgLockTag(param);
                if (!this.Send(sendmsg))
                {
                    errStr = sendmsg.ErrInfo;
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Set idel mode param
        /// </summary>
        /// <param name="mAddr"></param>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetIdelModeParam(byte mAddr, IdelModeParam param, out string errStr)
        {
            // CRP and GXP need an inner StatusCode of 0; on a nonzero status errStr comes from the
            // passing wrapper rather than the inner message. GRP checks ConfigResult 0 instead.
            // Other versions return false.
            bool ret = false;
            errStr = "";

            if (readerProtocolVer == ProtocolVersion.CRP)
            {
                var msg = new CRP.MsgIdelModeConfig(param.IdelMode, param.IdelTime);
                var passMsg = new Gate_PassingMessages(ProtocolVersion.CRP, mAddr, msg);
                if (this.Send(passMsg))
                {
                    if (passMsg.ReceivedMessage.SubMessage.StatusCode == 0)
                    {
                        ret = true;
                    }
                    else
                    {
                        errStr = passMsg.ErrInfo;
                    }
                }
                else
                {
                    errStr = passMsg.ErrInfo;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.GXP)
            {
                var msg = new GXP.MsgIdelModeConfig(param.IdelMode, param.IdelTime);
                var passMsg = new Gate_PassingMessages(ProtocolVersion.GXP, mAddr, msg);
                if (this.Send(passMsg))
                {
                    if (passMsg.ReceivedMessage.SubMessage.StatusCode == 0)
                    {
                        ret = true;
                    }
                    else
                    {
                        errStr = passMsg.ErrInfo;
                    }
                }
                else
                {
                    errStr = passMsg.ErrInfo;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GRP)
            {
                var sendmsg = new ReaderAPI.Protocol.GRP.MsgIdelModeConfig(param.IdelMode, param.IdelTime);
                if (this.Send(sendmsg))
                {
                    if (sendmsg.ReceivedMessage.ConfigResult == 0)
                    {
                        ret = true;
                    }
                    else
                    {
                        errStr = sendmsg.ErrInfo;
                    }
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                }
            }
            return ret;
        }

        /// <summary>
        /// Get Idel mode param
        /// </summary>
        /// <param name="address"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public ReaderAPI.EntityClass.IdelModeParam GetIdelModeParam(byte address, out string errStr)
        {
            // Each branch returns a new IdelModeParam as soon as a valid reply is seen; every
            // other outcome, including other protocol versions and a reply of the wrong type,
            // falls through to null.
            errStr = "";

            if (readerProtocolVer == ProtocolVersion.CRP)
            {
                var msg = new CRP.MsgIdelModeQuery();
                var passMsg = new Gate_PassingMessages(ProtocolVersion.CRP, address, msg);
                if (this.Send(passMsg))
                {
                    if (passMsg.ReceivedMessage.SubMessage is CRP.MsgIdelModeQuery && passMsg.ReceivedMessage.SubMessage.StatusCode == 0)
                    {
                        return new IdelModeParam()
                                        {
                                            IdelMode = (passMsg.ReceivedMessage.SubMessage as CRP.MsgIdelModeQuery).ReceivedMessage.IdelMode,
                                            IdelTime = (passMsg.ReceivedMessage.SubMessage as CRP.MsgIdelModeQuery).ReceivedMessage.IdelTime
                                        };
                    }
                }
                else
                {
                    errStr = passMsg.ErrInfo;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.GXP)
            {
                var msg = new GXP.MsgIdelModeQuery();
                var passMsg = new Gate_PassingMessages(ProtocolVersion.GXP, address, msg);
                if (this.Send(passMsg))
                {
                    if (passMsg.ReceivedMessage.SubMessage is GXP.MsgIdelModeQuery && passMsg.ReceivedMessage.SubMessage.StatusCode == 0)
                    {
                        return new IdelModeParam()
                        {
                            IdelMode = (passMsg.ReceivedMessage.SubMessage as GXP.MsgIdelModeQuery).ReceivedMessage.IdelMode,
                            IdelTime = (passMsg.ReceivedMessage.SubMessage as GXP.MsgIdelModeQuery).ReceivedMessage.IdelTime
                        };
                    }
                }
                else
                {
                    errStr = passMsg.ErrInfo;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GRP)
            {
                var sendmsg = new ReaderAPI.Protocol.GRP.MsgIdelModeQuery();
                if (this.Send(sendmsg))
                {
                    if (sendmsg.StatusCode == 0)
                    {
                        return new IdelModeParam()
                        {
                            IdelMode = sendmsg.ReceivedMessage.IdelMode,
                            IdelTime = sendmsg.ReceivedMessage.IdelTime
                        };
                    }
                    else
                    {
                        errStr = sendmsg.ErrInfo;
                    }
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                }
            }
            return null;
        }
        #endregion

        #region 工厂模式

        /// <summary>
        /// Explicit IGate connection members forward to BaseReader's Connect and Disconnect.
        /// </summary>
        bool IGate.Connect()
        {
            return Connect();
        }

        void IGate.Disconnect()
        {
            Disconnect();
        }

        /// <summary>
        /// Set filter param
        /// </summary>
        /// <param name="filterparam"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetFilterParameter(FilterParameter filterparam, out string errStr)
        {
            var ret = true;
            errStr = "";
            // Filter settings go straight to the gate as command messages, whatever
            // readerProtocolVer holds; only the send result is checked.
            var msg = new CMD_EPCFilterConfig(filterparam);

            if (!this.Send(msg))
            {
                ret = false;
                errStr = msg.ErrInfo;
            }
            return ret;
        }

        // 获取EPC过滤匹配的参数
        public FilterParameter GetFilterParameter(out string errStr)
        {
            errStr = "";
            // A send failure returns null. If reading the reply throws, the partly filled object
            // is returned with errStr empty, so a non-null result does not prove every field was
            // read.
            var ret = new FilterParameter();

            var msg = new CMD_EPCFilterQuery();

            if (this.Send(msg))
            {
                try
                {
                    ret.filterMode = msg.ReceivedMessage.FilterMode;
                    ret.filterStr = msg.ReceivedMessage.FilterString;
                    ret.rssi = msg.ReceivedMessage.FilterRSSI;
                }
                catch (Exception)
                {
                }
            }
            else
            {
                errStr = msg.ErrInfo;
                return null;
            }
            return ret;
        }

        /// <summary>
        /// 设置单载波
        /// </summary>
        /// <param name="address"></param>
        /// <param name="ant"></param>
        /// <param name="freq">频率点</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetRFCarrier(byte address, uint ant, byte freq, out string errStr)
        {
            errStr = "";
            // For CRP and GXP, true needs a successful send, the expected reply type, inner
            // StatusCode 0 and Result 0. errStr then holds Result as text, so a success leaves
            // "0"; otherwise it holds the StatusCode text or the send error.
            if (this.readerProtocolVer == ProtocolVersion.CRP)
            {
                var msg = new CRP.MsgCarrierWave(ant, freq);
                var sendmsg = new Gate_PassingMessages(ProtocolVersion.CRP, address, msg);
                if (this.Send(sendmsg))
                {
                    if (sendmsg.ReceivedMessage.SubMessage is CRP.MsgCarrierWave && sendmsg.ReceivedMessage.SubMessage.StatusCode == 0)
                    {
                        errStr = (sendmsg.ReceivedMessage.SubMessage as CRP.MsgCarrierWave).ReceivedMessage.Result.ToString();
                        return (sendmsg.ReceivedMessage.SubMessage as CRP.MsgCarrierWave).ReceivedMessage.Result == 0;
                    }
                    errStr = sendmsg.ReceivedMessage.SubMessage.StatusCode.ToString();
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GXP)
            {
                var msg = new GXP.MsgCarrierWave(ant, freq);
                var sendmsg = new Gate_PassingMessages(ProtocolVersion.GXP, address, msg);
                if (this.Send(sendmsg))
                {
                    if (sendmsg.ReceivedMessage.SubMessage is GXP.MsgCarrierWave && sendmsg.ReceivedMessage.SubMessage.StatusCode == 0)
                    {
                        errStr = (sendmsg.ReceivedMessage.SubMessage as GXP.MsgCarrierWave).ReceivedMessage.Result.ToString();
                        return (sendmsg.ReceivedMessage.SubMessage as GXP.MsgCarrierWave).ReceivedMessage.Result == 0;
                    }
                    errStr = sendmsg.ReceivedMessage.SubMessage.StatusCode.ToString();
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.LRP)
            {
                // LRP picks the lowest set bit among bits 0 to 7 of ant as the work antenna, so
                // 0x0C gives 2; a mask with none of those bits set selects 0. The send result is
                // not checked.
                byte antNum = 0x00;
                for (var i = 0; i < 8; i++)
                {
                    if ((ant & (1 << i)) != 0)
                    {
                        antNum = (byte)i;
                        break;
                    }
                }
                var msg = new WorkAntennaConfig(antNum);
            
                var sendmsg = new Gate_PassingMessages(ProtocolVersion.LRP, address, msg);
                this.Send(sendmsg);
            }
            else if (this.readerProtocolVer == ProtocolVersion.GRP)
            {
                // GRP sends the gate's own carrier message with the mask and freq; true only for
                // Result 0, and a failed send leaves errStr empty.
                var sendmsg = new ReaderAPI.Protocol.GRP.MsgCarrierWave(ant, freq);
                if (this.Send(sendmsg))
                {
                    if (sendmsg.ReceivedMessage.Result == 0)
                    {
                        return true;
                    }
                    else
                    {
                        errStr = sendmsg.ErrInfo;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Get SWR parameter
        /// </summary>
        /// <param name="address"></param>
        /// <param name="ant"></param>
        /// <param name="freq"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public SWRParameter GetSWRParameter(byte address, int ant, byte freq, out string errStr)
        {
            // Always returns an SWRParameter; its fields stay at their defaults whenever a step
            // fails, so callers should check errStr or the values. ant is an antenna index turned
            // into a one-bit mask, so 2 gives 0x04.
            var ret = new SWRParameter();
            errStr = "";           

            if (this.readerProtocolVer == ProtocolVersion.CRP)
            {
                //Set carrier
                var carrierMsg = new CRP.MsgCarrierWave((uint)(1 << ant), freq);
                var passCarryMsg = new Gate_PassingMessages(ProtocolVersion.CRP, address, carrierMsg);
                if (this.Send(passCarryMsg))
                {
                    if (passCarryMsg.ReceivedMessage.SubMessage is CRP.MsgCarrierWave && passCarryMsg.ReceivedMessage.SubMessage.StatusCode == 0)
                    {
                        // The carrier has to be running for the reading; Sleep(100) waits 100 ms
                        // between starting it and querying.
                        System.Threading.Thread.Sleep(100);
                        var msg = new CRP.MsgSWRQuery();
                        var passMsg = new Gate_PassingMessages(ProtocolVersion.CRP, address, msg);
                        if (this.Send(passMsg))
                        {
                            if (passMsg.ReceivedMessage.SubMessage is CRP.MsgSWRQuery && passMsg.ReceivedMessage.SubMessage.StatusCode == 0)
                            {
                                ret.Forward = (passMsg.ReceivedMessage.SubMessage as CRP.MsgSWRQuery).ReceivedMessage.Forward;
                                ret.Backward = (passMsg.ReceivedMessage.SubMessage as CRP.MsgSWRQuery).ReceivedMessage.BackWord;

                                // Return loss is the forward minus backward difference divided by
                                // 4.4, and SWR follows from y = 10^(-RL/20) as (1+y)/(1-y).
                                // Example: Forward 100, Backward 56 gives RL 10, y about 0.316 and
                                // SWR about 1.92.
                                ret.ReturnLoss = (ret.Forward - ret.Backward) / 4.4;
                                var y = Math.Pow(10, ret.ReturnLoss / -20);
                                ret.SWR = (1 + y) / (1 - y);
                            }
                            else
                            {
                                errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                            }
                        }
                        else
                        {
                            errStr = passMsg.ErrInfo;
                        }

                        //stop carrier
                        var stopMsg = new CRP.MsgStop();
                        var passstopMsg = new Gate_PassingMessages(ProtocolVersion.CRP, address, stopMsg);
                        if (this.Send(passstopMsg))
                        {
                            if (passstopMsg.ReceivedMessage.SubMessage is CRP.MsgStop && passstopMsg.ReceivedMessage.SubMessage.StatusCode == 0)
                            {

                            }
                            else
                            {
                                this.Send(passstopMsg);
                            }
                        }
                        else
                        {
                            this.Send(passstopMsg);
                        }
                    }
                }
                else
                {
                    errStr = passCarryMsg.ErrInfo;
                }                
            }
            else if (this.readerProtocolVer == ProtocolVersion.GXP)
            {
                //Set carrier
                var carrierMsg = new GXP.MsgCarrierWave((uint)(1 << ant), freq);
                var passCarryMsg = new Gate_PassingMessages(ProtocolVersion.GXP, address, carrierMsg);
                if (this.Send(passCarryMsg))
                {
                    if (passCarryMsg.ReceivedMessage.SubMessage is GXP.MsgCarrierWave && passCarryMsg.ReceivedMessage.SubMessage.StatusCode == 0)
                    {
                        System.Threading.Thread.Sleep(100);
                        var msg = new GXP.MsgSWRQuery();
                        var passMsg = new Gate_PassingMessages(ProtocolVersion.GXP, address, msg);
                        if (this.Send(passMsg))
                        {
                            if (passMsg.ReceivedMessage.SubMessage is GXP.MsgSWRQuery && passMsg.ReceivedMessage.SubMessage.StatusCode == 0)
                            {
                                ret.Forward = (passMsg.ReceivedMessage.SubMessage as GXP.MsgSWRQuery).ReceivedMessage.Forward;
                                ret.Backward = (passMsg.ReceivedMessage.SubMessage as GXP.MsgSWRQuery).ReceivedMessage.BackWord;

                                // Here y is computed from the raw readings and SWR from y; the
                                // return loss then equals -20·log10(y), because (SWR+1)/(SWR-1)
                                // simplifies to 1/y. If y reaches 1 the double division yields
                                // infinity rather than throwing.
                                var y = Math.Pow(10, 0.8 + (0.01183 * (ret.Backward - 1.26923 * ret.Forward)));
                                ret.SWR = (1 + y) / (1 - y);
                                ret.ReturnLoss = 20 * Math.Log10((ret.SWR + 1) / (ret.SWR - 1));
                            }
                            else
                            {
                                errStr = passMsg.ReceivedMessage.SubMessage.ErrInfo;
                            }
                        }
                        else
                        {
                            errStr = passMsg.ErrInfo;
                        }

                        //stop carrier
                        var stopMsg = new GXP.MsgStop();
                        var passstopMsg = new Gate_PassingMessages(ProtocolVersion.GXP, address, stopMsg);
                        if (this.Send(passstopMsg))
                        {
                            if (passstopMsg.ReceivedMessage.SubMessage is GXP.MsgStop && passstopMsg.ReceivedMessage.SubMessage.StatusCode == 0)
                            {

                            }
                            else
                            {
                                this.Send(passstopMsg);
                            }
                        }
                        else
                        {
                            this.Send(passstopMsg);
                        }
                    }
                }
                else
                {
                    errStr = passCarryMsg.ErrInfo;
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.LRP)
            {
                // For LRP only the work antenna is switched, with ant used as an index rather than
                // a mask, followed by a 200 ms wait; no SWR is read, so the result keeps its
                // defaults.
                var msg = new WorkAntennaConfig((byte)ant);
                var sendmsg = new Gate_PassingMessages(ProtocolVersion.LRP, address, msg);
                this.Send(sendmsg);
                Thread.Sleep(200);
            }
            else if (this.readerProtocolVer == ProtocolVersion.GRP)
            {
                // GRP runs the whole measurement as one gate command carrying address, antenna
                // mask and freq, with Timeout raised to 2000. The reply's CalcType chooses which
                // formula turns Forward and Backward into SWR and return loss.
                var sendmsg = new MsgSWRQuery(address, (uint)1 << ant, freq); 
                sendmsg.Timeout = 2000;
                if (this.Send(sendmsg))
                {
                    if (sendmsg.StatusCode == 0)
                    {
                        ret.Forward = sendmsg.ReceivedMessage.Forward;
                        ret.Backward = sendmsg.ReceivedMessage.BackWord;
                        ret.CalcType = sendmsg.ReceivedMessage.CalcType;

                        switch (ret.CalcType)
                        {
                            case 0x01:
                                // Type 0x01 uses the same formula as the CRP branch; type 0x02 the
                                // same as the GXP branch.
                                ret.ReturnLoss = (ret.Forward - ret.Backward) / 4.4;
                                var y = Math.Pow(10, ret.ReturnLoss / -20);
                                ret.SWR = (1 + y) / (1 - y);

                                break;
                            case 0x02:
                                var y1 = Math.Pow(10, 0.8 + (0.01183 * (ret.Backward - 1.26923 * ret.Forward)));
                                ret.SWR = (1 + y1) / (1 - y1);
                                ret.ReturnLoss = 20 * Math.Log10((ret.SWR + 1) / (ret.SWR - 1));
                                break;

                            case 0x03:
                                // Type 0x03 takes Forward as the return loss itself; y2 =
                                // 10^(RL/20) is the inverse of y, so SWR = (y2+1)/(y2-1) agrees
                                // with type 0x01. Forward 10 gives y2 about 3.16 and SWR about
                                // 1.92. Other CalcType values leave SWR and ReturnLoss at
                                // defaults.
                                var y2= Math.Pow(10, ret.Forward / 20);
                                ret.SWR = (y2 + 1) / (y2 - 1);
                                ret.ReturnLoss = ret.Forward;
                                break;                            
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Set reader port
        /// </summary>
        /// <param name="portnum"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetReaderPortNum(byte portnum, out string errStr)
        {
            var ret = false;
            errStr = "";

            // Only the GRP branch sends anything; other versions return false with errStr empty. A
            // nonzero StatusCode after a successful send also returns false, with ErrInfo copied.
            if (this.readerProtocolVer == ProtocolVersion.GRP)
            {
                var sendmsg = new MsgSetReaderPortNum(portnum);
                if (this.Send(sendmsg))
                {
                    if (sendmsg.StatusCode == 0)
                    {
                        ret = true;
                    }
                    else
                    {
                        errStr = sendmsg.ErrInfo;
                    }
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                }               
            }

            return ret;
        }

        /// <summary>
        /// Inventory tag by epc
        /// </summary>
        /// <param name="epc"></param>
        /// <param name="mAddr"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool EpcMatch(byte[] epc, byte mAddr, out string errStr)
        {
            var success = false;
            errStr = "";

            // LRP only: an EPC match configuration with first argument 0 is passed to mAddr and
            // the send result is returned. Other versions return false and errStr is never filled.
            if (this.readerProtocolVer == ProtocolVersion.LRP)
            {
                var msg = new ReaderAPI.Protocol.LRP.EpcMatchConfig(0,epc);
                var sendmsg = new Gate_PassingMessages(ProtocolVersion.LRP, mAddr, msg);
                success = this.Send(sendmsg);
            }

            return success;
        }

        #endregion

        /// <summary>
        /// Get Frequency
        /// </summary>
        /// <param name="address"></param>
        public FrequencyParameter GetFrequency(byte address, out string errStr)
        {
            // The result is built in the freqParam field and that field is returned, so when no
            // branch assigns it during this call the previous call's value, or null, comes back.
            errStr = "";

            if (readerProtocolVer == ProtocolVersion.LRP)
            {
                var msg = new FrequencyQuery();
                var passmsg = new Gate_PassingMessages(ProtocolVersion.LRP, address, msg);
                if (this.Send(passmsg))
                {
                    if (passmsg.ReceivedMessage.SubMessage is FrequencyQuery)
                    {
                        freqParam = new FrequencyParameter();
                        var freqBand = (passmsg.ReceivedMessage.SubMessage as FrequencyQuery).ReceivedMessage.FrequencyBand;
                        // LRP band codes 1 to 4 select FCC, ETSI, CN1 and CUSTOM; an unlisted code
                        // leaves a new FrequencyParameter with no band or list. FCC indexes are
                        // shifted down by 7 into a contiguous list, so start 7 and end 16 give
                        // {0,...,9}.
                        switch (freqBand)
                        {
                            case 0x01:   // FCC
                                freqParam.FrequencyBand = FrequencyArea.FCC;
                                var start = (byte)((passmsg.ReceivedMessage.SubMessage as FrequencyQuery).ReceivedMessage.StartFreqIndex - 7);
                                var end = (byte)((passmsg.ReceivedMessage.SubMessage as FrequencyQuery).ReceivedMessage.EndFreqIndex - 7);
                                freqParam.FrequencyList = new byte[end - start + 1];
                                int i = 0;
                                for (var x = start; x <= end; x++)
                                {
                                    freqParam.FrequencyList[i++] = x;
                                }
                                break;
                            case 0x02:   // ETSI 
                                freqParam.FrequencyBand = FrequencyArea.ETSI;
                                // ETSI indexes are used unshifted, so start 2 and end 5 give
                                // {2,3,4,5}.
                                var start2 = (passmsg.ReceivedMessage.SubMessage as FrequencyQuery).ReceivedMessage.StartFreqIndex;
                                var end2 = (passmsg.ReceivedMessage.SubMessage as FrequencyQuery).ReceivedMessage.EndFreqIndex;
                                freqParam.FrequencyList = new byte[end2 - start2 + 1];
                                int i2 = 0;
                                for (var x = start2; x <= end2; x++)
                                {
                                    freqParam.FrequencyList[i2++] = x;
                                }
                                break;
                            case 0x03:  // CHN
                                freqParam.FrequencyBand = FrequencyArea.CN1;
                                // CN1 indexes are shifted down by 43, so 43 to 62 gives
                                // {0,...,19}.
                                var start3 = (byte)((passmsg.ReceivedMessage.SubMessage as FrequencyQuery).ReceivedMessage.StartFreqIndex - 43);
                                var end3 = (byte)((passmsg.ReceivedMessage.SubMessage as FrequencyQuery).ReceivedMessage.EndFreqIndex - 43);
                                freqParam.FrequencyList = new byte[end3 - start3 + 1];
                                int i3 = 0;
                                for (var x = start3; x <= end3; x++)
                                {
                                    freqParam.FrequencyList[i3++] = x;
                                }
                                break;
                            case 0x04:   // CUSTOM
                                freqParam.FrequencyBand = FrequencyArea.CUSTOM;
                                // CUSTOM divides the start value by 1000 (clamped to at least
                                // 902), adds quantity times spacing divided by 100, and maps each
                                // value v to (v-902)*2. Start 902500, quantity 10, spacing 50
                                // gives 902.5 to 907.5 and list {1,...,11}; SetFrequency turns
                                // that list back into the same start and 10 steps.
                                var start4 = (float)((passmsg.ReceivedMessage.SubMessage as FrequencyQuery).ReceivedMessage.StartFreq / 1000.0);
                                start4 = start4 < 902 ? 902 : start4;
                                var end4 = (float)(start4 + (passmsg.ReceivedMessage.SubMessage as FrequencyQuery).ReceivedMessage.FreqQuantity * (passmsg.ReceivedMessage.SubMessage as FrequencyQuery).ReceivedMessage.FreqSpace / 100.0);
                                var s4 = (byte)((start4 - 902) * 2);
                                var e4 = (byte)((end4 - 902) * 2);
                                freqParam.FrequencyList = new byte[e4 - s4 + 1];
                                int i4 = 0;
                                for (var x = s4; x <= e4; x++)
                                {
                                    freqParam.FrequencyList[i4++] = x;
                                }
                                break;
                        }
                    }
                }
                else
                {
                    errStr = passmsg.ErrInfo;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.CRP)
            {
                // CRP queries the band first; if that fails the area stays FCC. A TEST band
                // returns the band reply's own parameters at once and skips the frequency query.
                FrequencyArea area = FrequencyArea.FCC;
                
                //查询频率区域类型
                var msg1 = new CRP.MsgFrequencyBandQuery();
                var passmsg1 = new Gate_PassingMessages(ProtocolVersion.CRP, address, msg1);
                if (this.Send(passmsg1) && passmsg1.ReceivedMessage.SubMessage is CRP.MsgFrequencyBandQuery)
                {
                    area = (passmsg1.ReceivedMessage.SubMessage as CRP.MsgFrequencyBandQuery).ReceivedMessage.FrequencyBand;
                    if (area == FrequencyArea.TEST)
                    {
                        freqParam = (passmsg1.ReceivedMessage.SubMessage as CRP.MsgFrequencyBandQuery).ReceivedMessage.freqParam;
                        freqParam.FrequencyBand = area;
                        return freqParam;
                    }
                }
                
                //查询频率
                var msg = new CRP.MsgFrequencyQuery();
                var passmsg = new Gate_PassingMessages(ProtocolVersion.CRP, address, msg);
                if (this.Send(passmsg))
                {
                    if (passmsg.ReceivedMessage.SubMessage is CRP.MsgFrequencyQuery)
                    {
                        // The band found above overrides FrequencyBand in the returned parameters,
                        // so the point query's own band value is not used.
                        freqParam = (passmsg.ReceivedMessage.SubMessage as CRP.MsgFrequencyQuery).ReceivedMessage.FrequencyParam;
                        freqParam.FrequencyBand = area;
                    }
                }
                else
                {
                    errStr = passmsg.ErrInfo;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.GXP)
            {
                // GXP also defaults to FCC when the band query fails but has no TEST shortcut; the
                // band always overrides FrequencyBand of the returned parameters.
                FrequencyArea area = FrequencyArea.FCC;             

                //查询频率区域类型
                var msg1 = new GXP.MsgFrequencyBandQuery();
                var passmsg1 = new Gate_PassingMessages(ProtocolVersion.GXP, address, msg1);
                if (this.Send(passmsg1) && passmsg1.ReceivedMessage.SubMessage is GXP.MsgFrequencyBandQuery)
                {
                    area = (passmsg1.ReceivedMessage.SubMessage as GXP.MsgFrequencyBandQuery).ReceivedMessage.FrequencyBand;
                }
                
                //查询频率
                var msg = new GXP.MsgFrequencyQuery();
                var passmsg = new Gate_PassingMessages(ProtocolVersion.GXP, address, msg);
                if (this.Send(passmsg))
                {
                    if (passmsg.ReceivedMessage.SubMessage is GXP.MsgFrequencyQuery)
                    {
                        freqParam = (passmsg.ReceivedMessage.SubMessage as GXP.MsgFrequencyQuery).ReceivedMessage.FrequencyParam;
                        freqParam.FrequencyBand = area;
                    }
                }
                else
                {
                    errStr = passmsg.ErrInfo;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.GRP)
            {
                // GRP queries the gate directly, and FreqType records the reply's layout: 1
                // carries a band plus a list, or spacing data for TEST; 2 carries a band and
                // start/end indexes with the same offsets as the LRP branch; 3 sets nothing beyond
                // FreqType.
                var msg = new Gate_FrequencyQuery(address);
                if (this.Send(msg))
                {
                    freqParam = new FrequencyParameter();
                    freqParam.FreqType = msg.ReceivedMessage.FrequencyType;
                    switch (msg.ReceivedMessage.FrequencyType)
                    {
                        case 0x03:

                            break;
                        case 0x01:
                            freqParam.FrequencyBand = (FrequencyArea)msg.ReceivedMessage.FrequencyBand;
                            if (freqParam.FrequencyBand == FrequencyArea.TEST)
                            {
                                freqParam.FreqCount = msg.ReceivedMessage.FreqQuantity;
                                freqParam.FreqSpace = msg.ReceivedMessage.FreqSpace;
                                freqParam.StartFreq = msg.ReceivedMessage.StartFreq;
                            }
                            else
                            {
                                freqParam.IsAutoSet = msg.ReceivedMessage.isAuto;
                                freqParam.FrequencyList = msg.ReceivedMessage.FreqList.ToArray();
                            }
                            break;

                        case 0x02:
                            var freqBand = msg.ReceivedMessage.FrequencyBand;
                            switch (freqBand)
                            {
                                case 0x01:   // FCC
                                    freqParam.FrequencyBand = FrequencyArea.FCC;
                                    var start = (byte)((msg.ReceivedMessage.StartFreqIndex - 7));
                                    var end = (byte)((msg.ReceivedMessage.EndFreqIndex - 7));
                                    freqParam.FrequencyList = new byte[end - start + 1];
                                    int i = 0;
                                    for (var x = start; x <= end; x++)
                                    {
                                        freqParam.FrequencyList[i++] = x;
                                    }
                                    // The raw indexes are kept alongside the list so
                                    // SetFrequency's type 2 can send them back unchanged.
                                    freqParam.StartFreqIndex = msg.ReceivedMessage.StartFreqIndex;
                                    freqParam.EndFreqIndex = msg.ReceivedMessage.EndFreqIndex;
                                    break;
                                case 0x02:   // ETSI 
                                    freqParam.FrequencyBand = FrequencyArea.ETSI;
                                    var start2 = msg.ReceivedMessage.StartFreqIndex;
                                    var end2 = (byte)msg.ReceivedMessage.EndFreqIndex;
                                    freqParam.FrequencyList = new byte[end2 - start2 + 1];
                                    int i2 = 0;
                                    for (var x = start2; x <= end2; x++)
                                    {
                                        freqParam.FrequencyList[i2++] = x;
                                    }
                                    freqParam.StartFreqIndex = msg.ReceivedMessage.StartFreqIndex;
                                    freqParam.EndFreqIndex = msg.ReceivedMessage.EndFreqIndex;
                                    break;
                                case 0x03:  // CHN
                                    freqParam.FrequencyBand = FrequencyArea.CN1;
                                    var start3 = (byte)((msg.ReceivedMessage.StartFreqIndex - 43));
                                    var end3 = (byte)((msg.ReceivedMessage.EndFreqIndex - 43));
                                    freqParam.FrequencyList = new byte[end3 - start3 + 1];
                                    int i3 = 0;
                                    for (var x = start3; x <= end3; x++)
                                    {
                                        freqParam.FrequencyList[i3++] = x;
                                    }
                                    freqParam.StartFreqIndex = msg.ReceivedMessage.StartFreqIndex;
                                    freqParam.EndFreqIndex = msg.ReceivedMessage.EndFreqIndex;
                                    break;
                                case 0x04:   // CUSTOM
                                    freqParam.FrequencyBand = FrequencyArea.CUSTOM;
                                    freqParam.StartFreq = msg.ReceivedMessage.StartFreq;
                                    freqParam.FreqSpace = msg.ReceivedMessage.FreqSpace;
                                    freqParam.FreqCount = msg.ReceivedMessage.FreqQuantity;
                                    freqParam.StartFreq = msg.ReceivedMessage.StartFreq;
                                    break;
                            }
                            break;
                    }
                }
            }
            return freqParam;
        }

        /// <summary>
        /// Set Frequency
        /// </summary>
        /// <param name="freqparam"></param>
        public bool SetFrequency(byte address, FrequencyParameter freqparam, out string errStr)
        {
            // Mirrors GetFrequency for each protocol; versions with no branch return false with
            // errStr empty.
            var ret = false;
            errStr = "";

            if (readerProtocolVer == ProtocolVersion.LRP)
            {
                // LRP sends only a range: start and end are the smallest and largest list values,
                // so gaps are not kept, and {2,5,9} is sent as 2 to 9. An empty list leaves start
                // 0xFF and end 0.
                byte start = 0xff;
                byte end = 0x00;
                for (int i = 0; i < freqparam.FrequencyList.Length; i++)
                {
                    if (freqparam.FrequencyList[i] < start)start = freqparam.FrequencyList[i];
                    if (freqparam.FrequencyList[i] > end) end = freqparam.FrequencyList[i];
                }

                FrequencyConfig freqMsg;

                switch (freqparam.FrequencyBand)
                {
                    // The +7 and +43 offsets undo the shifts in GetFrequency, so FCC list
                    // {0,...,9} is sent as 7 to 16. Bands without a case, such as TEST, return
                    // false before anything is sent.
                    case FrequencyArea.FCC:
                        const byte freqbandFcc = 0x01;
                        start += 7;
                        end += 7;
                        freqMsg = new FrequencyConfig(freqbandFcc, start, end);
                        break;
                    case FrequencyArea.ETSI:
                        const byte freqbandEtsi = 0x02;
                        freqMsg = new FrequencyConfig(freqbandEtsi, start, end);
                        break;
                    case FrequencyArea.CN1:
                        const byte freqbandChn = 0x03;
                        start += 43;
                        end += 43;
                        freqMsg = new FrequencyConfig(freqbandChn, start, end);
                        break;
                    case FrequencyArea.CUSTOM:
                        // CUSTOM sends 1000*(902+0.5*start), spacing 50 and a count of list length
                        // minus one, so list {1,...,11} is sent as 902500, 50 and 10.
                        freqMsg = new FrequencyConfig((int)(1000 * (902 + 0.5 * start)), 50, (byte)(freqparam.FrequencyList.Length-1));
                        break;
                    default:
                        return false;
                }

                var sendmsg = new Gate_PassingMessages(ProtocolVersion.LRP, address, freqMsg);
                if (this.Send(sendmsg))
                {
                    if (sendmsg.ReceivedMessage.SubMessage is FrequencyConfig)
                    {
                        // Only a ConfigResult of 0x10 counts as success, the same rule as the LRP
                        // write; a reply of another type leaves false with errStr empty.
                        if ((sendmsg.ReceivedMessage.SubMessage as FrequencyConfig).ReceivedMessage.ConfigResult != 0x10)
                        {
                            errStr = (sendmsg.ReceivedMessage.SubMessage as FrequencyConfig).ErrInfo;
                            ret = false;
                        }
                        else
                        {
                            ret = true;
                        }
                    }
                }
                else
                {
                    errStr = sendmsg.ErrInfo;
                    ret = false;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.CRP)
            {
                //设置频率区域
                var msg1=new CRP.MsgFrequencyBandConfig(freqparam.FrequencyBand);
                var passmsg1 = new Gate_PassingMessages(ProtocolVersion.CRP, address, msg1);

                // CRP sets the band first. For TEST that alone is the result; otherwise the
                // frequency points follow, and success depends only on that second send returning
                // true.
                if (this.Send(passmsg1))
                {
                    if (passmsg1.ReceivedMessage.SubMessage is CRP.MsgFrequencyBandConfig)
                    {
                        if (freqparam.FrequencyBand == FrequencyArea.TEST)
                        {
                            ret = true;
                        }
                        else
                        {
                            //设置频率点
                            var msg = new CRP.MsgFrequencyConfig(freqparam);
                            var passmsg = new Gate_PassingMessages(ProtocolVersion.CRP, address, msg);
                            if (this.Send(passmsg))
                            {
                                ret = true;
                            }
                            else
                            {
                                errStr = passmsg.ErrInfo;
                            }
                        }
                    }
                    else
                    {
                        errStr = passmsg1.ErrInfo;
                    }
                }
            }
            else if (this.readerProtocolVer == ProtocolVersion.GXP)
            {
                //设置频率区域
                var msg1 = new GXP.MsgFrequencyBandConfig(freqparam.FrequencyBand);
                var passmsg1 = new Gate_PassingMessages(ProtocolVersion.GXP, address, msg1);

                // GXP always sends both the band and the points, with no TEST case.
                if (this.Send(passmsg1))
                {
                    if (passmsg1.ReceivedMessage.SubMessage is GXP.MsgFrequencyBandConfig)
                    {
                        //设置频率点
                        var msg = new GXP.MsgFrequencyConfig(freqparam);
                        var passmsg = new Gate_PassingMessages(ProtocolVersion.GXP, address, msg);
                        if (this.Send(passmsg))
                        {
                            ret = true;
                        }
                        else
                        {
                            errStr = passmsg.ErrInfo;
                        }
                    }
                    else
                    {
                        errStr = passmsg1.ErrInfo;
                    }
                }
            }
            else if (readerProtocolVer == ProtocolVersion.GRP)
            {
                // FreqType chooses the message form matching GetFrequency's layouts: 1 sends the
                // whole parameter object, 2 the band with the stored raw indexes, 3 start, spacing
                // cast to byte and count. Any other type returns false; ConfigResult 0 is success,
                // and a failed send leaves errStr empty.
                var freqtype = freqparam.FreqType;
                switch (freqtype)
                {
                    case 0x01:
                        var sendMsg1 = new Gate_FrequencyConfig(address, freqparam);
                        if (this.Send(sendMsg1))
                        {
                            if (sendMsg1.ReceivedMessage.ConfigResult == 0)
                            {
                                ret = true;
                                break;
                            }
                            else
                            {
                                errStr = sendMsg1.ErrInfo;
                                break;
                            }
                        }
                        break;

                    case 0x02:
                        var sendmsg2 = new Gate_FrequencyConfig(address, (byte)freqparam.FrequencyBand,
                            (byte)freqparam.StartFreqIndex, (byte)freqparam.EndFreqIndex);
                        if (this.Send(sendmsg2))
                        {
                            if (sendmsg2.ReceivedMessage.ConfigResult == 0)
                            {
                                ret = true;
                                break;
                            }
                            else
                            {
                                errStr = sendmsg2.ErrInfo;
                                break;
                            }
                        }                        
                        break;

                    case 0x03:
                        var sendmsg3 = new Gate_FrequencyConfig(address, freqparam.StartFreq, (byte)freqparam.FreqSpace, freqparam.FreqCount);
                        if (this.Send(sendmsg3))
                        {
                            if (sendmsg3.ReceivedMessage.ConfigResult == 0)
                            {
                                ret = true;
                            }
                            else
                            {
                                errStr = sendmsg3.ErrInfo;
                            }
                        }
                        break;
                }
            }

            return ret;
        }       

        /// <summary>
        /// Updata Package
        /// </summary>
        /// <param name="module"></param>
        /// <param name="package"></param>
        /// <returns></returns>
        public bool GateBasebandUpgrade(byte module, Gate_CtrbUpdataAppPackage package,out string errStr)
        {
            var ret = false;
            errStr = "";

            // Sends the package through CRP or GXP to the module addressed by module; other
            // versions return false. Success needs the expected reply type and StatusCode 0;
            // otherwise getErrInfo fills ErrInfo from the two-digit hex ConfigResult before it is
            // copied to errStr.
            if (readerProtocolVer == ProtocolVersion.CRP)
            {
                var msg = new CRP.MsgBasebandUpgrade(package);
                var passmsg = new Gate_PassingMessages(ProtocolVersion.CRP, module, msg);
                if (this.Send(passmsg))
                {
                    if (passmsg.ReceivedMessage.SubMessage is CRP.MsgBasebandUpgrade && (passmsg.ReceivedMessage.SubMessage as CRP.MsgBasebandUpgrade).StatusCode == 0)
                    {
                        ret = true;
                    }
                    else
                    {
                        (passmsg.ReceivedMessage.SubMessage as CRP.MsgBasebandUpgrade).getErrInfo((passmsg.ReceivedMessage.SubMessage as CRP.MsgBasebandUpgrade).ReceivedMessage.ConfigResult.ToString("X2"));
                        errStr = (passmsg.ReceivedMessage.SubMessage as CRP.MsgBasebandUpgrade).ErrInfo;
                        ret = false;
                    }
                }
                else
                {
                    errStr = passmsg.ErrInfo;
                    ret = false;
                }
            }

            if (readerProtocolVer == ProtocolVersion.GXP)
            {
                var msg = new GXP.MsgBasebandUpgrade(package);
                var passmsg = new Gate_PassingMessages(ProtocolVersion.GXP, module, msg);
                if (this.Send(passmsg))
                {
                    if (passmsg.ReceivedMessage.SubMessage is GXP.MsgBasebandUpgrade && (passmsg.ReceivedMessage.SubMessage as GXP.MsgBasebandUpgrade).StatusCode == 0)
                    {
                        ret = true;
                    }
                    else
                    {
                        (passmsg.ReceivedMessage.SubMessage as GXP.MsgBasebandUpgrade).getErrInfo((passmsg.ReceivedMessage.SubMessage as GXP.MsgBasebandUpgrade).ReceivedMessage.ConfigResult.ToString("X2"));
                        errStr = (passmsg.ReceivedMessage.SubMessage as GXP.MsgBasebandUpgrade).ErrInfo;
                        ret = false;
                    }
                }
                else
                {
                    errStr = passmsg.ErrInfo;
                    ret = false;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Reset reader module
        /// </summary>
        /// <param name="module"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool ModuleReset(byte module,out string errStr)
        {
            // Sends the protocol's own reset to the module; only the send is checked, and versions
            // other than CRP, GXP and LRP return true without sending.
            var ret = true;
            errStr = "";

            if (readerProtocolVer == ProtocolVersion.CRP)
            {
                var msg = new CRP.MsgReaderReset();
                var passmsg = new Gate_PassingMessages(ProtocolVersion.CRP, module, msg);
                if(!this.Send(passmsg))
                {
                    ret = false;
                    errStr = passmsg.ErrInfo;
                }
            }

            else if (readerProtocolVer == ProtocolVersion.GXP)
            {
                var msg = new GXP.MsgReaderReset();
                var passmsg = new Gate_PassingMessages(ProtocolVersion.GXP, module, msg);
                if (!this.Send(passmsg))
                {
                    ret = false;
                    errStr = passmsg.ErrInfo;
                }
            }
            else if (readerProtocolVer == ProtocolVersion.LRP)
            {
                var msg = new ResetReader();
                var passmsg = new Gate_PassingMessages(ProtocolVersion.LRP, module, msg);
                if (!this.Send(passmsg))
                {
                    ret = false;
                    errStr = passmsg.ErrInfo;
                }
            }
            return ret;
        }

        /// <summary>
        /// Add EPC to white or blacklist
        /// </summary>
        /// <param name="epc">tag</param>
        /// <param name="status">0x00:白名单     0x80:黑名单</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool TagAdd(byte[] epc, byte status, out string errStr)
        {
            bool ret = true;
            errStr = "";

            // The list commands go directly to the gate without a passing frame. Success is
            // StatusCode Success, and errStr takes ErrInfo on both outcomes, so it may be filled
            // even when true is returned.
            Gate_TagAdd msg = new Gate_TagAdd(epc, status);
            if (this.Send(msg))
            {
                errStr = msg.ErrInfo;
                ret = msg.StatusCode == MsgStatusCode.Success ? true : false;
            }
            else
            {
                errStr = msg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Delete EPC 從白/黑名單中刪除EPC
        /// </summary>
        /// <param name="tag">tag</param>
        /// <param name="flag">0x00:  标签号已填入，删除指定的标签号    0xFF：删除所有EPC</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool TagDelete(byte[] tag, byte flag, out string errStr)
        {
            bool ret = true;
            errStr = "";

            // Same result rules as TagAdd; flag chooses between deleting the given tag and
            // deleting all.
            Gate_TagDelete msg = new Gate_TagDelete(tag,flag);
            if (this.Send(msg))
            {
                errStr = msg.ErrInfo;
                ret = msg.StatusCode == MsgStatusCode.Success ? true : false;
            }
            else
            {
                errStr = msg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Update EPC在白/黑名单中的状态
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="flag">0x00:  标签号已填入，更新指定的标签号    0xFF：更新所有EPC</param>
        /// <param name="status">0x00:白名单     0x80:黑名单</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool TagUpdate(byte[] tag, byte flag, byte status, out string errStr)
        {
            bool ret = true;
            errStr = "";

            // Same result rules as TagAdd, with flag choosing one tag or all and status giving the
            // new list membership.
            Gate_TagUpdate msg = new Gate_TagUpdate(tag,flag,status);
            if (this.Send(msg))
            {
                errStr = msg.ErrInfo;
                ret = msg.StatusCode == MsgStatusCode.Success ? true : false;
            }
            else
            {
                errStr = msg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Clean white or blacklist
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool TagClean(out string errStr)
        {
            bool ret = true;
            errStr = "";

            // Same result rules as TagAdd; no tag data is sent.
            Gate_TagClean msg = new Gate_TagClean();
            if (this.Send(msg))
            {
                errStr = msg.ErrInfo;
                ret = msg.StatusCode == MsgStatusCode.Success ? true : false;
            }
            else
            {
                errStr = msg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Set device info
        /// </summary>
        /// <param name="devicecode"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetDeviceCode(string devicecode, out string errStr)
        {
            var ret = true;
            errStr = "";
            // The device code string goes straight to the gate as a command message; only the send
            // result is checked.
            var msg = new CMD_DeviceCodeConfig(devicecode);
            if (!this.Send(msg))
            {
                ret = false;
                errStr = msg.ErrInfo;
            }

            return ret;
        }

        /// <summary>
        /// Get device info
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public string GetDeviceCode(out string errStr)
        {
            errStr = "";
            // null means the send failed or an exception was thrown; only a send failure fills
            // errStr.
            try
            {
                //Query Information
                var msg = new CMD_DeviceCodeQuery();
                if (this.Send(msg))
                {
                    return msg.ReceivedMessage.DeviceCode;
                }
                errStr = msg.ErrInfo;
            }
            catch(Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// test LRP8
        /// </summary>
        public void TestLrp8()
        {
            // Probes an LRP module with the eight-antenna power query, choosing module 1 if
            // enabled, else module 2 if enabled, else still module 1. A power array of length 1 or
            // 8 sets isLrp8; no outcome clears it, and other protocol versions do nothing.
            if (ReaderProtocolVer == ProtocolVersion.LRP)
            {
                byte module = 0x01;
                if (reader1Enable)
                {
                    module = 0x01;
                }
                else if (reader2Enable)
                {
                    module = 0x02;
                }

                var msg = new PowerQuery8Ant();
                var passMsg = new Gate_PassingMessages(ReaderProtocolVer, module, msg);
                if (this.Send(passMsg) && passMsg.ReceivedMessage.SubMessage.StatusCode == MsgStatusCode.Success)
                {
                    var len = (passMsg.ReceivedMessage.SubMessage as PowerQuery8Ant).ReceivedMessage.Power.Length;
                    if (len == 1 || len == 8)
                    {
                        isLrp8 = true;
                    }
                }
            }
        }
    }
}
