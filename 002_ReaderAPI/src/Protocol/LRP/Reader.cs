/*
 * Drives one reader through protocol message objects: each public call builds a request, passes it
 * through the overridden Send, and turns the reply or its ErrInfo into a return value and errStr.
 * Send stamps the RS485 address on frames and, for a ReadTag, blocks the caller on an event until
 * the receive handler has counted enough tag replies or the timeout passes. Scan and inventory
 * calls start a new thread that walks the antennas in a 16-bit mask, switching between module
 * group 0 (reported as antennas 1–8) and group 1 (9–16), and waits on inventoryEnd, which the
 * handler sets. Tags leave through OnTagDataReceived, and the shared isStop flag, set by Stop or
 * by a non-looping start, ends every scan loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// Holds per-reader state shared by three kinds of thread: the caller's, the scan threads and
    /// the one delivering notifications. That state is the cached module group, the pending ReadTag
    /// wait and the stop and end-of-round flags.
    /// </summary>
    internal class Reader : BaseReader, IReader
    {
        /// <summary>
        /// Wait state for one outstanding ReadTag. Send creates it, the receive handler counts each
        /// matching reply and sets ev when the count reaches the tag count in the reply, and Send
        /// discards it after the wait.
        /// </summary>
        public class messageInfo
        {
            public AutoResetEvent ev;
            public ReadTag msg;
            public int tagCount;
            /// <summary>
            /// Compared after each increment with the TagCount carried in the reply, so a reply
            /// announcing TagCount 3 sets the event on the third counted reply and not before.
            /// </summary>
            public volatile int readCount;
            public messageInfo()
            {
            }
        }
        /// <summary>
        /// Null whenever no ReadTag is waiting. The handler drops ReadTag replies that arrive while
        /// it is null, and it is only replaced or cleared under lockinfo.
        /// </summary>
        private messageInfo info = null;

        /// <summary>
        /// Module group last confirmed by SwitchModuleGroup; the scan loops set 0 or 1. The handler
        /// adds group * 8 to every antenna number, so it has to match the hardware before replies
        /// arrive.
        /// </summary>
        private byte group = 0;
        /// <summary>
        /// Set by the handler when a frame's second byte is 0x0a and cleared by the inventory loops
        /// around each send, which then poll it in 10 ms steps.
        /// </summary>
        private bool inventoryEnd = false;
        /// <summary>
        /// Shared by every scan thread. Stop sets it, and each Scan* or TagInventory start sets it
        /// to !isLoop, so starting a new scan also changes the flag an already running thread
        /// reads. Volatile so worker loops see writes from the caller's thread.
        /// </summary>
        private volatile bool isStop = false;
        object lockEvent = new object();
        object lockinfo = new object();
        /// <summary>
        /// Hides the base member of the same name. tagInventory reads inventoryMode, sessionMode,
        /// targetSide and repeatTimes from it on every pass, so a change made while a scan runs
        /// applies from the next round.
        /// </summary>
        private new ReaderAPI.EntityClass.InventoryParam inventoryparam = new ReaderAPI.EntityClass.InventoryParam();
        //可使用的最大字节
        private int dataMaxLength = 2;

        #region IReader-property
        /// <summary>
        /// The explicit IReader members below only forward to the BaseReader members, so reads and
        /// writes through either view reach the same state.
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

        bool IReader.IsConnected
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
        /// Declared with new, so code holding a BaseReader reference reaches the base member, not
        /// this field.
        /// </summary>
        new public ReaderAPI.EntityClass.InventoryParam inventoryParam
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
        /// Exposes the group the handler uses for antenna numbering. The setter discards its value,
        /// so the group changes only through SwitchModuleGroup.
        /// </summary>
        public byte Group
        {
            get { return group; }
            set { }
        }
        #endregion

        /// <summary>
        /// Unlike the other two constructors it attaches no receive handler, so frames reaching an
        /// instance built this way are not dispatched by Reader_OnMessageNotificationReceived.
        /// </summary>
        public Reader() { }
        /// <summary>
        /// Subscribes the receive handler so inventory and ReadTag replies reach the dispatch
        /// below; the finalizer removes the subscription.
        /// </summary>
        public Reader(string readerName)
            : base(readerName)
        {
            OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        public Reader(string connStr, IPort commPort)
            : base(connStr, commPort)
        {
            OnMessageNotificationReceived += new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }

        /// <summary>
        /// Turns an exception from the parameterless Connect into errStr. The result comes from
        /// IsConnected rather than from whether anything was thrown, so a connect that neither
        /// throws nor connects returns false with an empty errStr.
        /// </summary>
        public bool Connect(out string errStr)
        {
            errStr = string.Empty;
            try
            {
                Connect();
            }
            catch (Exception ex)
            {
                errStr = ex.Message;
            }
            return this.IsConnected;
        }

        /// <summary>
        /// Calls the parameterless overload and puts any exception text in errStr. Nothing is
        /// returned, so the outcome shows only through IsConnected.
        /// </summary>
        public void Disconnect(out string errStr)
        {
            errStr = string.Empty;
            try
            {
                this.Disconnect();
            }
            catch (Exception ex)
            {
                errStr = ex.Message;
            }
        }

        /// <summary>
        /// Raised by the receive handler once per tag, for inventory frames and for ReadTag replies
        /// whose request has IsReturn false. It passes the reader name and a tag whose antenna is
        /// already renumbered 1–16, on the thread that delivers the notification.
        /// </summary>
        public event TagDataReceivedHandle OnTagDataReceived;
        public event RxdIrTriggerStateHandle OnRxdIrTriggerState;
        public event TriggerRxdDataStateHandle OnTriggerRxdDataState;
        public event RxdRFSignalTestHandle OnRFSignalAdjust;

        /// <summary>
        /// Forwards subscriptions to the base class's OnBrokenConnectReceived, so that base event
        /// is the one callers of IReader.OnBrokenConnect receive.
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

        /// <summary>
        /// Dispatches each notification by message type. The four inventory types share one shape:
        /// a second byte below 0x0a is ignored, exactly 0x0a ends the round by setting
        /// inventoryEnd, and anything larger carries a tag that is renumbered and raised through
        /// OnTagDataReceived. ReadTag replies instead feed the pending wait in info.
        /// </summary>
        private void Reader_OnMessageNotificationReceived(BaseReader reader, IMessageNotification msg)
        {
            // On an Rs485Port the address check runs first; frames that pass it go on to the tag
            // branches below.
            if (reader.CommPort is Rs485Port)
            {
                if (msg is MessageFrame)
                {
                    var srcAddr = (reader.CommPort as Rs485Port).Address;
                    // The reader answers with the address it was sent, which Send raises from 0 to 1.
                    var dstAddr = msg.ReceivedData[2];
                    // Frames carrying another reader's address end handling here.
                    if (dstAddr != 0xff && dstAddr != (srcAddr < 1 ? 1 : srcAddr))
                        return;
                }
            }
            if (msg is FastInventory)
            {
                var fst = msg as FastInventory;
                var tag = new RxdTagData();
                if (msg.ReceivedData[1] < 0x0a)
                {
                    return;
                }
                if (msg.ReceivedData[1] == 0x0a)
                {
                    this.inventoryEnd = true;
                    return;
                }
                // Frame antenna numbers are per group; adding 1 + group * 8 spreads them over
                // 1–16. A raw antenna 2 while group is 1 becomes 2 + 1 + 8 = 11, and the same raw
                // value in group 0 becomes 3.
                tag.Antenna = (byte)(fst.ReceivedMessage.Antenna + 1 + group * 8);
                tag.EPC = fst.ReceivedMessage.EPC;
                tag.RSSI = fst.ReceivedMessage.RSSI;
                if (this.OnTagDataReceived != null)
                {
                    this.OnTagDataReceived(reader.ReaderName, tag);
                }
            }
            else if (msg is CustomizedSessionTargetInventory)
            {
                if (msg.ReceivedData[1] < 0x0a)
                {
                    return;
                }
                if (msg.ReceivedData[1] == 0x0a)
                {
                    this.inventoryEnd = true;
                    return;
                }
                var tag = new RxdTagData();
                var css = msg as CustomizedSessionTargetInventory;
                tag.Antenna = (byte)(css.ReceivedMessage.Antenna + 1 + group * 8);  //强制改变为基于0天线
                tag.EPC = css.ReceivedMessage.EPC;
                tag.RSSI = css.ReceivedMessage.RSSI;
                if (this.OnTagDataReceived != null)
                {
                    this.OnTagDataReceived(reader.ReaderName, tag);
                }
            }
            else if (msg is ReadTag)
            {
                // Read into a local once, so Send clearing info after a timeout cannot turn it
                // null partway through this branch. Replies with no pending request are dropped
                // here.
                var pending = info;
                if (pending == null)
                    return;
                if (msg.ReceivedData[1] < 0x0a)
                {
                    return;
                }
                if (msg.ReceivedData[1] == 0x0a)
                {
                    this.inventoryEnd = true;
                    return;
                }
                var rtg = msg as ReadTag;
                // Copies the request's read parameters onto the reply object before its TagData is
                // used.
                rtg.readParam = pending.msg.readParam;
                // Renumbers in place with the same 1 + group * 8 shift as the inventory branches;
                // the adjusted TagData is what both paths below hand on.
                rtg.ReceivedMessage.TagData.Antenna += (byte)(1 + group * 8);  //强制改变为基于0天线
                // With IsReturn set, the tag goes into the waiting request's own ReceivedMessage,
                // which is what ReadTag(param) returns after Send. Without it each tag is raised
                // as an event, which is how the scan threads receive data.
                if (pending.msg.IsReturn)
                    pending.msg.ReceivedMessage.SetTagData(rtg.ReceivedMessage.TagData);
                else
                {
                    if (this.OnTagDataReceived != null)
                    {
                        this.OnTagDataReceived(reader.ReaderName, rtg.ReceivedMessage.TagData);
                    }
                }
                // The event fires only when the count equals the reply's TagCount exactly; if that
                // never happens, Send waits until its timeout.
                pending.readCount++;
                if (pending.readCount == rtg.ReceivedMessage.TagCount)
                    pending.ev.Set();
            }
            else if (msg is RxdRealTimeInventory)
            {
                if (msg.ReceivedData[1] < 0x0a)
                {
                    return;
                }
                if (msg.ReceivedData[1] == 0x0a)
                {
                    this.inventoryEnd = true;
                    return;
                }
                var tag = new RxdTagData();
                var rxdInventory = msg as RxdRealTimeInventory;
                tag.Antenna = (byte)(rxdInventory.ReceivedMessage.Antenna + 1 + group * 8);  //强制改变为基于0天线
                tag.EPC = rxdInventory.ReceivedMessage.EPC;
                tag.RSSI = rxdInventory.ReceivedMessage.RSSI;
                if (this.OnTagDataReceived != null)
                {
                    this.OnTagDataReceived(reader.ReaderName, tag);
                }
            }
            else if (msg is RealTimeInventory)
            {
                if (msg.ReceivedData[1] < 0x0a)
                {
                    return;
                }
                if (msg.ReceivedData[1] == 0x0a)
                {
                    this.inventoryEnd = true;
                    return;
                }
                var tag = new RxdTagData();
                var realTimeInventory = msg as RealTimeInventory;
                tag.Antenna = (byte)(realTimeInventory.ReceivedMessage.Antenna + 1 + group * 8);  //强制改变为基于0天线
                tag.EPC = realTimeInventory.ReceivedMessage.EPC;
                tag.RSSI = realTimeInventory.ReceivedMessage.RSSI;
                if (this.OnTagDataReceived != null)
                {
                    this.OnTagDataReceived(reader.ReaderName, tag);
                }
            }
        }

        /// <summary>
        /// Adjusts RS485 frames and serializes ReadTag requests; every other message goes straight
        /// to the base send. A null message returns false without touching the port.
        /// </summary>
        public override bool Send(IMessage msg)
        {
            if (msg == null)
            {
                return false;
            }
            if (this.CommPort != null && this.CommPort is Rs485Port && msg is MessageFrame)
            {
                MessageFrame frm = msg as MessageFrame;
                // Address 0 is sent as 1 and any other value unchanged, matching the receive
                // handler's check. Address 0 goes out as 1 and address 5 as 5.
                frm.address = (byte)((this.CommPort as Rs485Port).Address < 1 ? 1 : (this.CommPort as Rs485Port).Address);
            }

            if (msg is ReadTag)
            {
                var readTag = msg as ReadTag;
                // The wait state is created before the ReadTag frame goes out, so early replies
                // find it.
                bool ret;
                // lockEvent lets only one ReadTag be outstanding at a time. lockinfo guards the
                // swap of info against the receive handler.
                lock (lockEvent)
                {
                    lock (lockinfo)
                    {
                        // A fresh messageInfo per request starts readCount at 0, and the event
                        // starts unsignalled, so the wait below blocks until the handler sets it.
                        info = new Reader.messageInfo();
                        info.msg = readTag;
                        info.ev = new AutoResetEvent(false);
                    }
                    ret = base.Send(msg);
                    if (ret)
                    {
                        // Returns when the handler sets the event or after msg.Timeout. ret stays
                        // the base send result either way, so a timed-out read still returns true.
                        // The wait is skipped when the send failed.
                        info.ev.WaitOne(msg.Timeout, true);
                    }
                    lock (lockinfo)
                    {
                        // Replies that arrive after this and before the next ReadTag find null in
                        // the handler and are dropped.
                        info = null;
                    }
                }
                return ret;
            }
            else
                return base.Send(msg);
        }

        #region IReader-method
        /// <summary>
        /// 读写器信息查询，获取读写器版本等数据
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public ReaderInfo ReaderInfoQuery(out string errStr)
        {
            errStr = string.Empty;
            ReaderInfo info = new ReaderInfo();
            //查询固件版本
            BaseBandVersionQuery version = new BaseBandVersionQuery();
            // Only Version is filled. On failure the returned ReaderInfo keeps its defaults and
            // errStr carries the message's ErrInfo.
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
        /// 获取读写器 串口通讯波特率
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public BaudRate GetComParameter(out string errStr)
        {
            errStr = string.Empty;
            // Any port other than RS232 gets R115200 without asking the reader.
            BaudRate baudrate = BaudRate.R115200;
            if (this.CommPort.Port == PortType.RS232)
            {
                // Takes the connection string's second comma field and parses "R" plus that text
                // as a BaudRate name, so a second field of 115200 yields BaudRate.R115200. A
                // string with no comma, or a rate with no matching name, makes the indexing or
                // Enum.Parse throw.
                string[] tmps = this.CommPort.ConnStr.Split(',');
                baudrate = (BaudRate)Enum.Parse(typeof(BaudRate), "R" + tmps[1]);
            }

            return baudrate;
        }

        /// <summary>
        /// 获取天线功率列表
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public Dictionary<byte, byte> GetPowerList(out string errStr)
        {
            errStr = string.Empty;
            Dictionary<byte, byte> antList = new Dictionary<byte, byte>();
            // Tries the eight-antenna query first and returns only if it yields exactly eight
            // values, keyed 1–8.
            PowerQuery8Ant powerqry = new PowerQuery8Ant();
            if (Send(powerqry))
            {
                if (powerqry.ReceivedMessage.Power.Length == 8)
                {
                    antList.Add(1, powerqry.ReceivedMessage.Power[0]);
                    antList.Add(2, powerqry.ReceivedMessage.Power[1]);
                    antList.Add(3, powerqry.ReceivedMessage.Power[2]);
                    antList.Add(4, powerqry.ReceivedMessage.Power[3]);
                    antList.Add(5, powerqry.ReceivedMessage.Power[4]);
                    antList.Add(6, powerqry.ReceivedMessage.Power[5]);
                    antList.Add(7, powerqry.ReceivedMessage.Power[6]);
                    antList.Add(8, powerqry.ReceivedMessage.Power[7]);
                    return antList;
                }
            }

            // Falls back to PowerQuery: one value is copied to antennas 1–4 and four values map
            // one to one. Any other length leaves the dictionary empty with errStr still empty,
            // and a failure of the first query is not reported.
            PowerQuery power = new PowerQuery();
            if (Send(power))
            {
                if (power.ReceivedMessage.Power.Length == 1)
                {
                    antList.Add(1, power.ReceivedMessage.Power[0]);
                    antList.Add(2, power.ReceivedMessage.Power[0]);
                    antList.Add(3, power.ReceivedMessage.Power[0]);
                    antList.Add(4, power.ReceivedMessage.Power[0]);
                }
                else if (power.ReceivedMessage.Power.Length == 4)
                {
                    antList.Add(1, power.ReceivedMessage.Power[0]);
                    antList.Add(2, power.ReceivedMessage.Power[1]);
                    antList.Add(3, power.ReceivedMessage.Power[2]);
                    antList.Add(4, power.ReceivedMessage.Power[3]);
                }
            }
            else
            {
                errStr = power.ErrInfo;
            }

            return antList;
        }

        /// <summary>
        /// 灭标签指令
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool KillTag(KillTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = string.Empty;
            // The result is Send's. errStr takes the message's ErrInfo only on failure, the same
            // pattern LockTag and WriteTag follow.
            KillTag kill = new KillTag(param);
            if (!Send(kill))
            {
                errStr = kill.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 锁标签函数
        /// </summary>
        /// <param name="param">标签密码</param>
        /// <param name="errStr">错误信息</param>
        /// <returns>成功或者失败</returns>
        public bool LockTag(LockTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = string.Empty;
            LockTag lockm = new LockTag(param);
            if (!Send(lockm))
            {
                errStr = lockm.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 扫描EPC标签，usemask为开启获取epc的天线，不使用自带的开关GPIO，指定的天线获取epc数据
        /// </summary>
        /// <param name="antenna">天线</param>
        /// <param name="isLoop">是否扫描</param>
        /// <param name="errStr">出错信息</param>
        /// <returns>成功或者失败</returns>
        public bool ScanEPC(uint antenna, bool isLoop, out string errStr)
        {
            bool ret = false;
            errStr = string.Empty;
            // A false isLoop sets isStop before the thread starts, so the worker's do-while makes
            // a single pass over only the first enabled antenna. A true isLoop keeps it cycling
            // until Stop.
            this.isStop = !isLoop;
            try
            {
                // True here means only that the thread started, not that any read went out or
                // succeeded.
                Thread thd = new Thread(new ParameterizedThreadStart(scanEpc));//定义线程
                thd.Start(antenna);
                ret = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                errStr = ex.Message;
                ret = false;
            }

            return ret;
        }

        private void scanEpc(object obj)
        {
            try
            {
                // Bit n of the mask selects antenna n for n from 0 to 15, and any bit from 8 up
                // also sets useExtAnt. A mask of 0x0103 gives the list [0, 1, 8].
                uint antenna = Convert.ToUInt32(obj);
                bool useExtAnt = false;
                List<byte> antValidList = new List<byte>();
                if ((antenna & 0x01) > 0) antValidList.Add(0);
                if ((antenna & 0x02) > 0) antValidList.Add(1);
                if ((antenna & 0x04) > 0) antValidList.Add(2);
                if ((antenna & 0x08) > 0) antValidList.Add(3);
                if ((antenna & 0x10) > 0) antValidList.Add(4);
                if ((antenna & 0x20) > 0) antValidList.Add(5);
                if ((antenna & 0x40) > 0) antValidList.Add(6);
                if ((antenna & 0x80) > 0) antValidList.Add(7);
                if ((antenna & 0x100) > 0) { useExtAnt = true; antValidList.Add(8); }
                if ((antenna & 0x200) > 0) { useExtAnt = true; antValidList.Add(9); }
                if ((antenna & 0x400) > 0) { useExtAnt = true; antValidList.Add(10); }
                if ((antenna & 0x800) > 0) { useExtAnt = true; antValidList.Add(11); }
                if ((antenna & 0x1000) > 0) { useExtAnt = true; antValidList.Add(12); }
                if ((antenna & 0x2000) > 0) { useExtAnt = true; antValidList.Add(13); }
                if ((antenna & 0x4000) > 0) { useExtAnt = true; antValidList.Add(14); }
                if ((antenna & 0x8000) > 0) { useExtAnt = true; antValidList.Add(15); }

                string errStr = "";
                int i = 0;
                // Starts at the first enabled antenna. With no bit set in the low 16, the indexing
                // throws and the catch below ends the thread.
                byte cAnt = antValidList[i];
                do
                {
                    // Antennas 8–15 need group 1 and antennas 0–7 need group 0. A switch is sent
                    // only when the cached group differs, and a failed switch leaves group
                    // unchanged while the read still goes out.
                    if (cAnt >= 8 && useExtAnt)
                    {
                        if (this.group != 1)
                        {
                            this.SwitchModuleGroup(1, out errStr);
                        }
                    }
                    else if (cAnt < 8)
                    {
                        if (this.group != 0)
                        {
                            this.SwitchModuleGroup(0, out errStr);
                        }
                    }
                    // Reduces to the in-group index, so list value 8 selects work antenna 0 in
                    // group 1. The handler reports a reply from raw antenna 0 in group 1 as 0 + 1
                    // + 8 = 9.
                    cAnt %= 8;
                    var ant = new WorkAntennaConfig(cAnt);
                    if (Send(ant))
                    {
                        // Reads 6 words of the EPC bank starting at word 2. The Antenna field
                        // receives only the low 8 bits of the mask.
                        ReadTag tag = new ReadTag(new ReadTagParameter() { MemoryBank = MemoryBank.EPCMemory, MemoryBankPtr = 2, MemoryBankLen = 6, Antenna = (byte)antenna });
                        tag.IsReturn = false;
                        // Blocks in Send until the replies are counted or the timeout passes. With
                        // IsReturn false the tags leave through OnTagDataReceived, and the 100 ms
                        // pause follows before the next antenna.
                        Send(tag);
                        Thread.Sleep(100);
                    }
                    // Wraps to the start of the list. isStop is checked only after a full antenna
                    // step, so Stop takes effect once the current read and pause finish.
                    i++;
                    i %= antValidList.Count;
                    cAnt = antValidList[i];
                } while (!isStop);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 扫描TID标签，isLoop为1开启持续获取tid，指定的天线获取TID数据
        /// </summary>
        /// <param name="antenna">天线</param>
        /// <param name="isLoop">是否扫描</param>
        /// <param name="errStr">出错信息</param>
        /// <returns>成功或者失败</returns>
        public bool ScanTID(uint antenna, bool isLoop, byte maxLenght, out string errStr)
        {
            // Same start-up and isStop handling as ScanEPC, with scanTid as the worker.
            bool ret = false;
            errStr = string.Empty;
            this.isStop = !isLoop;
            try
            {
                Thread thd = new Thread(new ParameterizedThreadStart(scanTid));//定义线程
                thd.Start(antenna);
                ret = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                errStr = ex.Message;
                ret = false;
            }

            return ret;
        }
        /// <summary>
        /// Same antenna walk as scanEpc, but each read asks for 6 from the TID bank at offset 0. It
        /// returns early on an empty antenna list instead of reaching the indexing.
        /// </summary>
        private void scanTid(object obj)
        {
            uint antenna = Convert.ToUInt32(obj);
            bool useExtAnt = false;
            List<byte> antValidList = new List<byte>();
            if ((antenna & 0x01) > 0) antValidList.Add(0);
            if ((antenna & 0x02) > 0) antValidList.Add(1);
            if ((antenna & 0x04) > 0) antValidList.Add(2);
            if ((antenna & 0x08) > 0) antValidList.Add(3);
            if ((antenna & 0x10) > 0) antValidList.Add(4);
            if ((antenna & 0x20) > 0) antValidList.Add(5);
            if ((antenna & 0x40) > 0) antValidList.Add(6);
            if ((antenna & 0x80) > 0) antValidList.Add(7);
            if ((antenna & 0x100) > 0) { useExtAnt = true; antValidList.Add(8); }
            if ((antenna & 0x200) > 0) { useExtAnt = true; antValidList.Add(9); }
            if ((antenna & 0x400) > 0) { useExtAnt = true; antValidList.Add(10); }
            if ((antenna & 0x800) > 0) { useExtAnt = true; antValidList.Add(11); }
            if ((antenna & 0x1000) > 0) { useExtAnt = true; antValidList.Add(12); }
            if ((antenna & 0x2000) > 0) { useExtAnt = true; antValidList.Add(13); }
            if ((antenna & 0x4000) > 0) { useExtAnt = true; antValidList.Add(14); }
            if ((antenna & 0x8000) > 0) { useExtAnt = true; antValidList.Add(15); }
            if (antValidList.Count == 0)
                return;

            string errStr = "";
            int i = 0;
            byte cAnt = antValidList[i];
            do
            {
                if (cAnt >= 8 && useExtAnt)
                {
                    if (this.group != 1)
                    {
                        this.SwitchModuleGroup(1, out errStr);
                    }
                }
                else if (cAnt < 8)
                {
                    if (this.group != 0)
                    {
                        this.SwitchModuleGroup(0, out errStr);
                    }
                }
                cAnt %= 8;
                var ant = new WorkAntennaConfig(cAnt);
                if (Send(ant))
                {
                    // The Antenna field again takes the mask cast to byte, keeping bits 0–7.
                    ReadTag tag = new ReadTag(new ReadTagParameter() { MemoryBank = MemoryBank.TIDMemory, MemoryBankPtr = 0, MemoryBankLen = 6, Antenna = (byte)antenna });
                    tag.IsReturn = false;
                    Send(tag);
                    Thread.Sleep(100);
                }
                i++;
                i %= antValidList.Count;
                cAnt = antValidList[i];
            } while (!isStop);
        }

        /// <summary>
        /// 扫描用户区标签
        /// </summary>
        /// <param name="antenna">天线</param>
        /// <param name="isLoop">是否扫描</param>
        /// <param name="errStr">出错信息</param>
        /// <returns>成功或者失败</returns>
        public bool ScanUserData(uint antenna, bool isLoop, byte maxLength, out string errStr)
        {
            bool ret = false;
            errStr = string.Empty;
            this.isStop = !isLoop;
            // Stored in a field that the worker reads on every pass, so a later ScanUserData call
            // changes the length used by a thread already running.
            this.dataMaxLength = maxLength;
            try
            {
                Thread thd = new Thread(new ParameterizedThreadStart(scanUserData));//定义线程
                thd.Start(antenna);
                ret = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                errStr = ex.Message;
                ret = false;
            }

            return ret;
        }
        private void scanUserData(object obj)
        {
            uint antenna = Convert.ToUInt32(obj);
            bool useExtAnt = false;
            List<byte> antValidList = new List<byte>();
            if ((antenna & 0x01) > 0) antValidList.Add(0);
            if ((antenna & 0x02) > 0) antValidList.Add(1);
            if ((antenna & 0x04) > 0) antValidList.Add(2);
            if ((antenna & 0x08) > 0) antValidList.Add(3);
            if ((antenna & 0x10) > 0) antValidList.Add(4);
            if ((antenna & 0x20) > 0) antValidList.Add(5);
            if ((antenna & 0x40) > 0) antValidList.Add(6);
            if ((antenna & 0x80) > 0) antValidList.Add(7);
            if ((antenna & 0x100) > 0) { useExtAnt = true; antValidList.Add(8); }
            if ((antenna & 0x200) > 0) { useExtAnt = true; antValidList.Add(9); }
            if ((antenna & 0x400) > 0) { useExtAnt = true; antValidList.Add(10); }
            if ((antenna & 0x800) > 0) { useExtAnt = true; antValidList.Add(11); }
            if ((antenna & 0x1000) > 0) { useExtAnt = true; antValidList.Add(12); }
            if ((antenna & 0x2000) > 0) { useExtAnt = true; antValidList.Add(13); }
            if ((antenna & 0x4000) > 0) { useExtAnt = true; antValidList.Add(14); }
            if ((antenna & 0x8000) > 0) { useExtAnt = true; antValidList.Add(15); }
            if (antValidList.Count == 0)
                return;

            string errStr = "";
            int i = 0;
            byte cAnt = antValidList[i];
            do
            {
                if (cAnt >= 8 && useExtAnt)
                {
                    if (this.group != 1)
                    {
                        this.SwitchModuleGroup(1, out errStr);
                    }
                }
                else if (cAnt < 8)
                {
                    if (this.group != 0)
                    {
                        this.SwitchModuleGroup(0, out errStr);
                    }
                }
                cAnt %= 8;
                var ant = new WorkAntennaConfig(cAnt);
                if (Send(ant))
                {
                    // The length comes from dataMaxLength cast to byte. With the default of 2,
                    // each read asks for 2 from the user bank at offset 0.
                    ReadTag tag = new ReadTag(new ReadTagParameter() { MemoryBank = MemoryBank.UserMemory, MemoryBankPtr = 0, MemoryBankLen = (byte)dataMaxLength, Antenna = (byte)antenna });
                    tag.IsReturn = false;
                    Send(tag);
                    Thread.Sleep(100);
                }
                i++;
                i %= antValidList.Count;
                cAnt = antValidList[i];
            } while (!isStop);
        }

        /// <summary>
        /// 设置串口通讯波特率
        /// </summary>
        /// <param name="baudrate">波特率参数</param>
        /// <param name="errStr">返回错误信息</param>
        /// <returns>成功或者失败</returns>
        public bool SetComParameter(BaudRate baudRate, out string errStr)
        {
            bool ret = false;
            errStr = string.Empty;
            // Only the reader is told the new rate; nothing in this method changes CommPort or its
            // connection string.
            ComBaudrateConfig baudrateConfig = new ComBaudrateConfig(baudRate);
            if (Send(baudrateConfig))
            {
                ret = true;
            }
            else
            {
                errStr = baudrateConfig.ErrInfo;
            }

            return ret;
        }

        /// <summary>
        /// 设置基带参数
        /// </summary>
        /// <param name="paramList">参数列表及对应值</param>
        /// <param name="errStr">返回错误信息</param>
        /// <returns>成功或者失败</returns>
        public bool SetEpcBasebandParameter(Dictionary<EpcBasebandParam, byte> paramList, out string errStr)
        {
            // Sends nothing; the fixed message in errStr and false are the only result.
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// 设置IP参数
        /// </summary>
        /// <param name="ipParam">ip消息内容</param>
        /// <param name="errStr">返回错误信息</param>
        /// <returns>成功或者失败</returns>
        public bool SetIpParameter(IpParameter ipParam, out string errStr)
        {
            bool ret = false;
            errStr = string.Empty;
            // Returns Send's result, with the message's ErrInfo in errStr on failure.
            IPConfig ip = new IPConfig(ipParam);
            if (Send(ip))
            {
                ret = true;
            }
            else
            {
                errStr = ip.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// 设置功率列表
        /// </summary>
        /// <param name="powerList">功率列表</param>
        /// <param name="errStr">返回错误信息</param>
        /// <returns>成功或者失败</returns>
        public bool SetPowerList(Dictionary<byte, byte> powerList, out string errStr)
        {
            bool ret = false;
            errStr = string.Empty;
            // Starts from the reader's current values so antennas not named in powerList keep
            // their power. If the query fails, the base is empty and only the requested keys are
            // sent.
            Dictionary<byte, byte> _powerList = new Dictionary<byte, byte>();
            _powerList = this.GetPowerList(out errStr);
            foreach (var item in powerList.Keys)
            {
                // Indexer assignment overwrites existing keys and adds new ones, so a key outside
                // the queried set makes the array one longer.
                _powerList[item] = powerList[item];
            }
            // Values are flattened in the order the dictionary enumerates its keys, and only
            // positions reach the reader, not key numbers. With a current list {1:30, 2:30, 3:30,
            // 4:30} and a request {2:20}, PowerConfig gets [30, 20, 30, 30].
            byte[] powers = new byte[_powerList.Count];
            int i = 0;
            foreach (var key in _powerList.Keys)
            {
                powers[i++] = _powerList[key];
            }

            var power = new PowerConfig(powers);
            if (Send(power))
            {
                ret = true;
            }
            else
            {
                errStr = power.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// 停止扫描
        /// </summary>
        /// <param name="errStr">返回错误信息</param>
        /// <returns>成功或者失败</returns>
        public bool Stop(out string errStr)
        {
            // Only sets the shared flag; nothing is sent to the reader. tagInventory's wait loops
            // notice it within about 10 ms, and the scan loops notice it after their current read.
            this.isStop = true;
            errStr = string.Empty;
            return true;
        }

        /// <summary>
        /// HF标签盘存指令
        /// </summary>
        /// <param name="param">盘存参数</param>
        /// <param name="errStr">出错信息</param>
        /// <returns>成功或者失败</returns>
        public bool TagInventory(ScanTagParameter param, out string errStr)
        {
            bool ret = false;
            errStr = string.Empty;
            // Same thread start as ScanEPC, passing the whole ScanTagParameter; a non-looping call
            // makes one pass of tagInventory's loop.
            this.isStop = !param.IsLoop;
            try
            {
                Thread thd = new Thread(new ParameterizedThreadStart(tagInventory));//定义线程
                thd.Start(param);
                ret = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                errStr = ex.Message;
                ret = false;
            }

            return ret;
        }
        /// <summary>
        /// Runs inventory rounds until isStop. inventoryMode 1 sends one FastInventory per group
        /// with the antenna bits as a mask; any other mode walks the antennas one at a time,
        /// selecting each with WorkAntennaConfig and sending a CustomizedSessionTargetInventory.
        /// Every round waits up to 50 polls of 10 ms for the handler to set inventoryEnd, and
        /// returns at once if isStop turns true during a wait.
        /// </summary>
        private void tagInventory(object obj)
        {
            string errStr = "";
            ScanTagParameter param = (ScanTagParameter)obj;
            bool useExtAnt = false;
            List<byte> antValidList = new List<byte>();
            // Decoded as in scanEpc. The list is walked only in the per-antenna branch; mode 1
            // uses the raw mask.
            if ((param.Antenna & 0x01) > 0) antValidList.Add(0);
            if ((param.Antenna & 0x02) > 0) antValidList.Add(1);
            if ((param.Antenna & 0x04) > 0) antValidList.Add(2);
            if ((param.Antenna & 0x08) > 0) antValidList.Add(3);
            if ((param.Antenna & 0x10) > 0) antValidList.Add(4);
            if ((param.Antenna & 0x20) > 0) antValidList.Add(5);
            if ((param.Antenna & 0x40) > 0) antValidList.Add(6);
            if ((param.Antenna & 0x80) > 0) antValidList.Add(7);
            if ((param.Antenna & 0x100) > 0) { useExtAnt = true; antValidList.Add(8); }
            if ((param.Antenna & 0x200) > 0) { useExtAnt = true; antValidList.Add(9); }
            if ((param.Antenna & 0x400) > 0) { useExtAnt = true; antValidList.Add(10); }
            if ((param.Antenna & 0x800) > 0) { useExtAnt = true; antValidList.Add(11); }
            if ((param.Antenna & 0x1000) > 0) { useExtAnt = true; antValidList.Add(12); }
            if ((param.Antenna & 0x2000) > 0) { useExtAnt = true; antValidList.Add(13); }
            if ((param.Antenna & 0x4000) > 0) { useExtAnt = true; antValidList.Add(14); }
            if ((param.Antenna & 0x8000) > 0) { useExtAnt = true; antValidList.Add(15); }
            if (antValidList.Count == 0)
                return;
            int i = 0;
            byte cAnt = antValidList[i];
            do
            {
                // Reset at the top of each pass, so every round starts with a fresh 50-poll
                // budget.
                int count = 0;
                if (inventoryParam.inventoryMode == 1)
                {
                    GateInventoryModeParameter set = new GateInventoryModeParameter();
                    set.Session = (byte)inventoryParam.sessionMode;
                    set.Target = (byte)inventoryParam.targetSide;
                    set.Repeat = inventoryParam.repeatTimes;
                    // These overwrite the values taken from inventoryParam just above, so mode 1
                    // always sends Session 0x01, Target 0x00 and Repeat 2.
                    set.Session = 0x01;     //强制为由读写器设置的session
                    set.Target = 0x00;     //强制为由读写器设置的target
                    set.Repeat = 2;
                    // The byte cast keeps bits 0–7 as the mask, so 0x0105 becomes 0x05.
                    var fi = new FastInventory((byte)param.Antenna, set);
                    fi.IsReturn = false;
                    if (useExtAnt)
                    {
                        // The switch is sent twice with 20 ms pauses, and the round goes ahead
                        // only if the cached group reads 0 afterwards. Otherwise continue jumps to
                        // the while check, and the whole pass, group 1 included, is retried.
                        if ((param.Antenna & 0x00ff) > 0)
                        {
                            SwitchModuleGroup(0, out errStr);
                            System.Threading.Thread.Sleep(20);
                            SwitchModuleGroup(0, out errStr);
                            System.Threading.Thread.Sleep(20);
                            if (group != 0)
                            {
                                continue;
                            }
                            Send(fi);
                            inventoryEnd = false;
                            // Waits for the 0x0a end marker for up to 50 polls of 10 ms, about 500
                            // ms. count is reset before the group 1 wait, so each group gets its
                            // own budget within one pass.
                            while (!inventoryEnd && count++ < 50)
                            {
                                if (isStop)
                                    return;
                                Thread.Sleep(10);
                            }
                        }
                        if ((param.Antenna & 0xff00) > 0)
                        {
                            SwitchModuleGroup(1, out errStr);
                            System.Threading.Thread.Sleep(20);
                            SwitchModuleGroup(1, out errStr);
                            System.Threading.Thread.Sleep(20);
                            if (group == 1)
                            {
                                // Shifts the upper byte down so bits 8–15 become the group-1 mask,
                                // so 0x0300 yields 0x03. If the switch to group 1 does not take,
                                // this half is skipped for the pass.
                                fi = new FastInventory((byte)((param.Antenna >> 8)), set);
                                Send(fi);
                                inventoryEnd = false;
                                count = 0;
                                while (!inventoryEnd && count++ < 50)
                                {
                                    if (isStop)
                                        return;
                                    Thread.Sleep(10);
                                }
                            }
                        }
                    }
                    else
                    {
                        {
                            // Without extended antennas no group switch is sent, and the single
                            // frame covers the low byte of the mask.
                            Send(fi);
                            inventoryEnd = false;
                            while (!inventoryEnd && count++ < 50)
                            {
                                if (isStop)
                                    return;
                                Thread.Sleep(10);
                            }
                        }
                    }

                }
                else
                {
                    // Checked before any frame is sent. A non-looping run gets past it because
                    // IsLoop is false, even though isStop is already true.
                    if (isStop && param.IsLoop)
                        break;
                    inventoryEnd = false;
                    // Each antenna forces its group with a double switch on every pass, unlike
                    // scanEpc, which switches only on change. If the group check fails, continue
                    // reaches the while test without advancing i, so a looping run retries the
                    // same antenna and a single-pass run ends having sent nothing.
                    if (cAnt >= 8 && useExtAnt)
                    {
                        SwitchModuleGroup(1, out errStr);
                        System.Threading.Thread.Sleep(20);
                        SwitchModuleGroup(1, out errStr);
                        System.Threading.Thread.Sleep(20);
                        if (this.group != 1)
                        {
                            continue;
                        }
                    }
                    else if (cAnt < 8)
                    {
                        SwitchModuleGroup(0, out errStr);
                        System.Threading.Thread.Sleep(20);
                        SwitchModuleGroup(0, out errStr);
                        System.Threading.Thread.Sleep(20);
                        if (this.group != 0)
                        {
                            continue;
                        }
                    }
                    cAnt %= 8;
                    var ant = new WorkAntennaConfig(cAnt);
                    // The antenna select gets a 200 ms timeout, and the inventory is sent only
                    // when its reply's ConfigResult equals 0x10.
                    ant.Timeout = 200;
                    if (Send(ant) && ant.ReceivedMessage.ConfigResult == 0x10)
                    {
                        // Unlike mode 1, session, target and repeat are passed from inventoryParam
                        // as set.
                        var inv = new CustomizedSessionTargetInventory((byte)inventoryParam.sessionMode, (byte)inventoryParam.targetSide, inventoryParam.repeatTimes);
                        inv.IsReturn = false;
                        Send(inv);
                        inventoryEnd = false;
                        while (!inventoryEnd && count++ < 50)
                        {
                            if (isStop)
                                return;
                            Thread.Sleep(10);
                        }
                    }
                    // Moves to the next enabled antenna whether or not the inventory went out.
                    count = 0;
                    i++;
                    i %= antValidList.Count;
                    cAnt = antValidList[i];
                }
            } while (!isStop);
        }

        /// <summary>
        /// 6B标签盘存
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr">出错信息</param>
        /// <returns>成功或者失败</returns>
        public bool Inventory6BTag(ScanTagParameter param, out string errStr)
        {
            errStr = string.Empty;
            return true;
        }
        /// <summary>
        /// Per-antenna inventory with fixed session 0x01, target 0x00 and repeat 0x01. It switches
        /// group only when the cached group differs, with one call and a 50 ms pause. It then waits
        /// up to 30 polls of 10 ms for inventoryEnd even when the antenna select failed. The wait
        /// does not check isStop, which is tested at the top of each pass instead.
        /// </summary>
        private void inventory6BTag(object obj)
        {
            string errStr = "";
            ScanTagParameter param = (ScanTagParameter)obj;
            bool useExtAnt = false;
            List<byte> antValidList = new List<byte>();
            if ((param.Antenna & 0x01) > 0) antValidList.Add(0);
            if ((param.Antenna & 0x02) > 0) antValidList.Add(1);
            if ((param.Antenna & 0x04) > 0) antValidList.Add(2);
            if ((param.Antenna & 0x08) > 0) antValidList.Add(3);
            if ((param.Antenna & 0x10) > 0) antValidList.Add(4);
            if ((param.Antenna & 0x20) > 0) antValidList.Add(5);
            if ((param.Antenna & 0x40) > 0) antValidList.Add(6);
            if ((param.Antenna & 0x80) > 0) antValidList.Add(7);
            if ((param.Antenna & 0x100) > 0) { useExtAnt = true; antValidList.Add(8); }
            if ((param.Antenna & 0x200) > 0) { useExtAnt = true; antValidList.Add(9); }
            if ((param.Antenna & 0x400) > 0) { useExtAnt = true; antValidList.Add(10); }
            if ((param.Antenna & 0x800) > 0) { useExtAnt = true; antValidList.Add(11); }
            if ((param.Antenna & 0x1000) > 0) { useExtAnt = true; antValidList.Add(12); }
            if ((param.Antenna & 0x2000) > 0) { useExtAnt = true; antValidList.Add(13); }
            if ((param.Antenna & 0x4000) > 0) { useExtAnt = true; antValidList.Add(14); }
            if ((param.Antenna & 0x8000) > 0) { useExtAnt = true; antValidList.Add(15); }
            if (antValidList.Count == 0)
                return;
            int i = 0;
            byte cAnt = antValidList[i];
            do
            {
                int count = 0;
                if (isStop)
                    break;
                inventoryEnd = false;
                if (cAnt >= 8 && useExtAnt && this.group != 1)
                {
                    this.SwitchModuleGroup(1, out errStr);
                    System.Threading.Thread.Sleep(50);
                }
                else if (cAnt < 8 && this.group != 0)
                {
                    this.SwitchModuleGroup(0, out errStr);
                    System.Threading.Thread.Sleep(50);
                }
                cAnt %= 8;
                var ant = new WorkAntennaConfig(cAnt);
                if (Send(ant))
                {
                    var inv = new CustomizedSessionTargetInventory((byte)0x01, (byte)0x00, 0x01);
                    inv.IsReturn = false;
                    Send(inv);
                }
                while (!inventoryEnd && count++ < 30)
                {
                    Thread.Sleep(10);
                }
                count = 0;
                i++;
                i %= antValidList.Count;
                cAnt = antValidList[i];
            } while (!isStop);
        }

        /// <summary>
        /// 设置Match的Epc数据
        /// </summary>
        /// <param name="epc"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool EpcMatch(byte[] epc, out string errStr)
        {
            // errStr stays empty for both outcomes, and the bool from Send is the only result. The
            // first argument to EpcMatchConfig is fixed at 0x00.
            errStr = string.Empty;
            EpcMatchConfig msg = new EpcMatchConfig(0x00, epc);
            return Send(msg);
        }

        /// <summary>
        /// 写入标签数据指令
        /// </summary>
        /// <param name="param">写标签参数</param>
        /// <param name="errStr">出错信息</param>
        /// <returns>成功或者失败</returns>
        public bool WriteTag(WriteTagParameter param, out string errStr)
        {
            bool ret = true;
            errStr = string.Empty;
            // Wraps param in a WriteTagBlock. The result is Send's, with the message's ErrInfo as
            // errStr on failure.
            WriteTagBlock write = new WriteTagBlock(param);
            if (!Send(write))
            {
                errStr = write.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// IReader-获取基带参数
        /// </summary>
        /// <param name="errStr">错误信息</param>
        /// <returns>成功或者失败</returns>
        Dictionary<EpcBasebandParam, byte> IReader.GetEpcBasebandParameter(out string errStr)
        {
            // Answers with null and a fixed message in errStr without contacting the reader.
            errStr = "不支持的指令";
            return null;
        }

        /// <summary>
        /// IReader-获取IP参数
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        IpParameter IReader.GetIpParameter(out string errStr)
        {
            errStr = string.Empty;
            IpParameter ip = null;
            // On failure returns null with the query's ErrInfo; otherwise returns the IP
            // parameters taken from the reply.
            IPQuery query = new IPQuery();
            if (Send(query))
            {
                ip = query.ReceivedMessage.IPParam;
            }
            else
            {
                errStr = query.ErrInfo;
            }
            return ip;
        }

        /// <summary>
        /// IReader-获取读写器能力
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        RfidCapabilityQueryResponse IReader.GetRfidCapability(out string errStr)
        {
            errStr = string.Empty;
            var data = new RfidCapabilityQueryResponse();
            // The eight-antenna power query serves only as a probe. A reply of 1 or 8 values
            // yields AntennaCount 8, and any other length or a failed send returns null with an
            // empty errStr.
            PowerQuery8Ant powerqry = new PowerQuery8Ant();
            if (Send(powerqry))
            {
                var antLen = powerqry.ReceivedMessage.Power.Length;
                if (antLen == 1 || antLen == 8)
                {
                    data.AntennaCount = 8;
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// IReader-读写器心跳
        /// </summary>
        /// <param name="msgSerialNumber"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        bool IReader.KeepAlive(int msgSerialNumber, out string errStr)
        {
            // Returns true while errStr holds a fixed message, so a caller testing only the bool
            // sees success.
            errStr = "不支持的指令";
            return true;
        }

        public bool ResetReader(out string errStr)
        {
            bool ret = false;
            errStr = string.Empty;
            // Returns Send's result, with the message's ErrInfo in errStr on failure.
            ResetReader restm = new ResetReader();
            if (Send(restm))
            {
                ret = true;
            }
            else
            {
                errStr = restm.ErrInfo;
            }
            return ret;
        }

        public bool SetReaderAddress(byte address, out string errStr)
        {
            bool ret = false;
            errStr = string.Empty;
            // Nothing here updates the port's Address, which Send stamps on frames and the receive
            // handler matches against.
            ReaderAddressConfig adr = new ReaderAddressConfig(address);
            if (Send(adr))
            {
                ret = true;
            }
            else
            {
                errStr = adr.ErrInfo;
            }
            return ret;
        }

        public Dictionary<byte, byte> GetGpiLevel(out string errStr)
        {
            errStr = string.Empty;
            Dictionary<byte, byte> ret = null;
            var gpiQry = new GpiQuery();
            if (Send(gpiQry))
            {
                ret = new Dictionary<byte, byte>();
                // Keys 1 and 2 take the first two entries of GpiLevels. On failure the result is
                // null with errStr set.
                var gpiArray = gpiQry.ReceivedMessage.GpiLevels;
                ret.Add(1, gpiArray[0]);
                ret.Add(2, gpiArray[1]);
            }
            else
            {
                errStr = gpiQry.ErrInfo;
            }
            return ret;
        }

        public bool SetGpoLevel(Dictionary<byte, byte> gpoLevel, out string errStr)
        {
            bool ret = true;
            errStr = string.Empty;
            // Sends one GpoConfig per key in the dictionary's order. A failure does not stop later
            // ports, errStr holds the text of the last failure, and an empty dictionary returns
            // true without sending anything.
            foreach (var item in gpoLevel.Keys)
            {
                var gpo = new GpoConfig(item, gpoLevel[item]);
                if (!Send(gpo))
                {
                    ret = false;
                    errStr = gpo.ErrInfo;
                }
            }
            return ret;
        }

        public RxdTagData ReadTag(ReadTagParameter param, out string errStr)
        {
            errStr = string.Empty;
            RxdTagData ret = null;
            // Goes through the overridden Send, so the call blocks until the handler has counted
            // the replies or the timeout passes. The handler copies a reply into tagRead only when
            // the request's IsReturn is set, which decides whether TagData holds the tag.
            var tagRead = new ReadTag(param);
            if (Send(tagRead))
            {
                ret = tagRead.ReceivedMessage.TagData;
            }
            else
            {
                errStr = tagRead.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// 获取读写器频段和指定频段下的频点列表
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public FrequencyParameter GetFrequency(out string errStr)
        {
            errStr = string.Empty;
            var ret = new FrequencyParameter();
            var freq = new FrequencyQuery();
            if (Send(freq))
            {
                // Frequency indexes in the reply are offset per band: FCC subtracts 7, ETSI
                // subtracts nothing and CN1 subtracts 43. The list is every index from start to
                // end, so an FCC reply with start 7 and end 10 gives [0, 1, 2, 3].
                var fband = freq.ReceivedMessage.FrequencyBand;
                switch (fband)
                {
                    case 0x01:
                        ret.FrequencyBand = FrequencyArea.FCC;
                        byte start = (byte)(freq.ReceivedMessage.StartFreqIndex - 7);
                        byte end = (byte)(freq.ReceivedMessage.EndFreqIndex-7);
                        ret.FrequencyList = new byte[end - start + 1];
                        int j = 0;
                        for (byte i = start; i <= end; i++)
                        {
                            ret.FrequencyList[j] = i;
                            j++;
                        }
                        break;
                    case 0x02:
                        ret.FrequencyBand = FrequencyArea.ETSI;
                        start = freq.ReceivedMessage.StartFreqIndex;
                        end = freq.ReceivedMessage.EndFreqIndex;
                        ret.FrequencyList = new byte[end - start + 1];
                        j = 0;
                        for (byte i = start; i <= end; i++)
                        {
                            ret.FrequencyList[j] = i;
                            j++;
                        }
                        break;
                    case 0x03:
                        ret.FrequencyBand = FrequencyArea.CN1;
                        start = (byte)(freq.ReceivedMessage.StartFreqIndex - 43);
                        end = (byte)(freq.ReceivedMessage.EndFreqIndex - 43);
                        ret.FrequencyList = new byte[end - start + 1];
                        j = 0;
                        for (byte i = start; i <= end; i++)
                        {
                            ret.FrequencyList[j] = i;
                            j++;
                        }
                        break;
                    // Band 0x04 returns null with a message. An unlisted band returns the new
                    // FrequencyParameter unfilled, with an empty errStr.
                    case 0x04:  //自定义频点
                        ret = null;
                        errStr = "无法获取自定义频点";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                errStr = freq.ErrInfo;
            }

            return ret;
        }
        /// <summary>
        /// 设置读写器一个频段内的频率
        /// </summary>
        /// <param name="freqParam"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetFrequency(FrequencyParameter freqParam, out string errStr)
        {
            bool ret = true;
            errStr = string.Empty;
            // Only the smallest and largest entries are sent, so gaps are not kept: FCC {2, 5}
            // goes out as start 9 and end 12 and also covers 3 and 4. An empty list leaves start
            // 255 and end 0.
            byte start = 255;
            byte end = 0;
            for (int i = 0; i < freqParam.FrequencyList.Length; i++)
            {
                if (freqParam.FrequencyList[i] < start)
                {
                    start = freqParam.FrequencyList[i];
                }
                if (freqParam.FrequencyList[i] > end)
                {
                    end = freqParam.FrequencyList[i];
                }
            }
            // The offsets mirror GetFrequency, so a list read back from the reader can be written
            // unchanged. A band outside the three cases is sent as 0x01 with no offset.
            byte band = 0x01;
            switch (freqParam.FrequencyBand)
            {
                case FrequencyArea.FCC:
                    band = 0x01;
                    start += 7;
                    end += 7;
                    break;
                case FrequencyArea.ETSI:
                    band = 0x02;
                    break;
                case FrequencyArea.CN1:
                    band = 0x03;
                    start += 43;
                    end += 43;
                    break;
                default:
                    break;
            }
            var config = new FrequencyConfig(band, start, end);
            if (!Send(config))
            {
                errStr = config.ErrInfo;
                ret = false;
            }

            return ret;
        }

        public bool SetFrequencyBand(FrequencyParameter freqParam, out string errStr)
        {
            // Identical to SetFrequency, since band and range go out together in one
            // FrequencyConfig.
            return SetFrequency(freqParam, out errStr);
        }

        public bool FirmwareUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        public bool BasebandUpgrade(Gate_CtrbUpdataAppPackage package, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        /// <summary>
        /// 获取RS485参数
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public RS485Parameter GetRS485Parameter(out string errStr)
        {
            errStr = "不支持的指令";
            return null;
        }

        /// <summary>
        /// 设置RS485参数
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetRS485Parameter(RS485Parameter param, out string errStr)
        {
            bool ret = true;
            errStr = string.Empty;
            // Sends param.Address as a ReaderAddressConfig, the same message SetReaderAddress
            // uses.
            ReaderAddressConfig addressConfig = new ReaderAddressConfig(param.Address);
            if (!Send(addressConfig))
            {
                errStr = addressConfig.ErrInfo;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 设置读写器的韦根参数
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetWGParameter(Gate_WGParameter param, out string errStr)
        {
            bool ret = false;
            errStr = "不支持该指令";
            return ret;
        }

        /// <summary>
        /// 获取读写器的韦根参数
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public Gate_WGParameter GetWGParameter(out string errStr)
        {
            errStr = "不支持该指令";
            return null;
        }

        /// <summary>
        /// 设置读写器上报标签的重复次数门限
        /// </summary>
        /// <param name="repeatTime"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetTagReportParamter(ushort repeatTime, byte rssi, out string errStr)
        {
            errStr = "不支持的消息";
            return false;
        }

        /// <summary>
        /// 获取读写器上报标签的重复次数门限
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public TagReportParameter GetTagReportParamter(out string errStr)
        {
            errStr = "不支持的消息";
            return null;
        }

        /// <summary>
        /// 切换读写器当前工作组
        /// </summary>
        /// <param name="group">要切换的组</param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SwitchModuleGroup(byte group, out string errStr)
        {
            bool ret = true;
            errStr = string.Empty;
            GroupConfig gc = new GroupConfig(group);
            // The cached group changes only when the send succeeds and the status is Success. On
            // failure errStr gets ErrInfo, but the method still returns true, so tagInventory
            // reads the group field to learn the outcome. The parameter shadows the field, hence
            // this.group.
            if (Send(gc) && gc.StatusCode == MsgStatusCode.Success)
            {
                this.group = group;
                return ret;
            }
            else
            {
                errStr = gc.ErrInfo;
            }

            return ret;
        }

        /// <summary>
        /// 读取读写器当前工作组
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns>读写器当前工作组</returns>
        public int GetModuleGroup(out string errStr)
        {
            // Asks the reader for its group without touching the cached field, so the value
            // returned can differ from the one the handler uses for numbering. The reply is read
            // even after a failed send, and any exception yields 0.
            int group = 0;
            errStr = string.Empty;
            try
            {
                var gp = new GroupQuery();
                if (!Send(gp))
                {
                    errStr = gp.ErrInfo;
                }
                group = gp.ReceivedMessage.Group;
            }
            catch (Exception)
            { }
            return group;
        }

        /// <summary>
        /// 读写器信息查询，获取读写器版本等数据
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public ReaderInfo FirmwareVersionQuery(out string errStr)
        {
            errStr = string.Empty;
            ReaderInfo info = new ReaderInfo();
            //查询固件版本
            BaseBandVersionQuery version = new BaseBandVersionQuery();
            // Same query and result as ReaderInfoQuery.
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
        /// 设置读写器盘存模式
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetInventoryMode(GateInventoryModeParameter param, out string errStr)
        {
            errStr = string.Empty;
            return false;
        }

        /// <summary>
        /// 查询读写器盘存模式
        /// </summary>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public GateInventoryModeParameter GetInventoryMode(out string errStr)
        {
            errStr = string.Empty;
            return null;
        }

        public bool SetRFCarrier(uint ant, byte freq, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        public SWRParameter GetSWRParameter(uint ant, byte freq, out string errStr)
        {
            var ret = new SWRParameter();
            errStr = string.Empty;
            // errStr takes the message's ErrInfo when the send fails or when its status is not
            // Success.
            var msgSWR = new MsgSWRQuery();
            if (Send(msgSWR))
            {
                if (msgSWR.StatusCode != MsgStatusCode.Success)
                {
                    errStr = msgSWR.ErrInfo;
                    return ret;
                }
            }
            else
            {
                errStr = msgSWR.ErrInfo;
            }
            return ret;
        }

        /// <summary>
        /// 设置GPIO触发盘存
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool GpiTriggerConfig(Gate_GpiTriggerParameter param, out string errStr)
        {
            errStr = string.Empty;
            return false;
        }

        public Gate_GpiTriggerParameter GpiTriggerQuery(byte port, out string errStr)
        {
            errStr = string.Empty;
            return null;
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

        /// <summary>
        /// 设置读写器协议
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="errStr"></param>
        /// <returns></returns>
        public bool SetProtocolType(ProtocolVersion protocol, out string errStr)
        {
            bool ret = true;
            errStr = string.Empty;
            // Sends the protocol choice to the reader; the ProtocolVer property of this object is
            // not changed here.
            var msg = new MsgProtocolTypeConfig(protocol);
            if (!Send(msg))
            {
                errStr = msg.ErrInfo;
                ret = false;
            }

            return ret;
        }

        public ProtocolVersion GetProtocolType(out string errStr)
        {
            errStr = string.Empty;
            ProtocolVersion ver = ProtocolVersion.Unknown;
            // Returns Unknown on a failed send, with errStr set, and on any exception, with errStr
            // left empty.
            try
            {
                var msg = new MsgProtocolTypeQuery();
                if (Send(msg))
                {
                    ver = msg.ReceivedMessage.Protocol;
                }
                else
                {
                    errStr = msg.ErrInfo;
                }
            }
            catch (Exception)
            { }

            return ver;
        }

        public bool SetReaderPortNum(byte portnum, out string errStr)
        {
            // This setter and the ones below it send nothing. Each reports a fixed message in
            // errStr and returns false, 0, null or an empty string.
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

        public bool SetIdelModeParam(IdelModeParam param, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        public IdelModeParam GetIdelModeParam(out string errStr)
        {
            errStr = "不支持的指令";
            return null;
        }

        public bool SetKeepTimeParam(KeepTimeParam param, out string errStr)
        {
            errStr = "不支持的指令";
            return false;
        }

        public KeepTimeParam GetKeepTimeParam(out string errStr)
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




        /// <summary>
        /// Removing a new delegate for the same method and instance detaches the constructor's
        /// subscription, because delegates compare equal by target and method.
        /// </summary>
        ~Reader()
        {
            OnMessageNotificationReceived -= new MessageNotificationReceivedHandle(Reader_OnMessageNotificationReceived);
        }
    }
}
