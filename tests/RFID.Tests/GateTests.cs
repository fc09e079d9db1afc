using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ReaderAPI;
using ReaderAPI.EntityClass;
using ReaderDevice;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// CommonGate configured through ReaderConfigFile.xml, driving the stand-in gate over GRP.
    /// </summary>
    [Collection("ConfigFile")]
    public class GateTests : IDisposable
    {
        private readonly Device device = new Device("Gate");
        private readonly CommonGate gate;
        /// <summary>
        /// Field initializers run before the constructor body, so the settings folder exists before
        /// the config file is edited.
        /// </summary>
        private readonly string dir = TestFolder.Create();
        private string err;

        public GateTests()
        {
            // Removes the Client1 entry so that the file holds only the entries these tests add.
            new ConfigFile().RemoveReaderItem("Client1");
            new ConfigFile().AddReaderItem(new ConfigFileItem("Gate1", "G", "TcpClient", "GRP", "GRP", 4, "127.0.0.1:" + device.Listen(0)));
            gate = new CommonGate("Gate1");
            Assert.True(gate.Connect());
        }

        public void Dispose()
        {
            gate.Disconnect();
            device.Dispose();
            TestFolder.Restore();
        }

        /// <summary>
        /// Every connect, including a reconnect after a restart, adds a session, so the last one is
        /// the gate's current link.
        /// </summary>
        private GateSession Session { get { return (GateSession)device.Sessions.Last(); } }

        private byte[] Setting(string key)
        {
            // Settings is locked because the device updates it while the test reads it; a missing
            // key gives null.
            lock (device.Settings) return device.Settings.TryGetValue(key, out byte[] v) ? v : null;
        }

        private static T Next<T>(BlockingCollection<T> q)
        {
            // A 5 s limit turns a missing report into a failure instead of a hang.
            Assert.True(q.TryTake(out T item, 5000), "nothing reported");
            return item;
        }

        [Fact]
        public void ConnectReadsWorkReadersAndModuleTypeAndDisconnects()
        {
            Assert.True(gate.IsConnected);
            // After Connect, a fresh device reports both work readers enabled and module type LRP.
            Assert.True(gate.Reader1Enable && gate.Reader2Enable);
            Assert.Equal(ProtocolVersion.LRP, gate.ReaderProtocol);
            gate.Disconnect();
            Assert.False(gate.IsConnected);
        }

        [Fact]
        public void VersionRestartAndLinkConfirm()
        {
            Assert.Equal("V1.0", gate.Gate_Ctrb_VersionQuery(out err));
            Assert.True(gate.Gate_Ctrb_Restart(out err));
            Assert.True(gate.Connect());    // the restart dropped the link
            Assert.True(gate.Gate_Ctrb_LinkConfirm(out err));
            // the gate's own confirm, sent on connect, is echoed
            for (int i = 0; i < 50 && Setting("F3") == null; i++) Thread.Sleep(100);
            // The gate's own confirm may arrive late, so this is polled for up to 50 × 100 ms = 5
            // s.
            Assert.NotNull(Setting("F3"));
        }

        [Fact]
        public void SettingsRoundTrip()
        {
            var ip = new Gate_IpParameter { IP = "127.0.0.2", Subnet = "255.255.255.0", Gateway = "127.0.0.1", Port = 4001 };
            Assert.True(gate.Gate_Ctrb_SetIP(ip, out err));
            var ipBack = gate.Gate_Ctrb_GetIP(out err);
            Assert.Equal(new[] { "127.0.0.2", "255.255.255.0", "127.0.0.1", "4001" }, new[] { ipBack.IP, ipBack.Subnet, ipBack.Gateway, ipBack.Port.ToString() });

            var eas = new EasParameter { Enable = true, Time = 3 };
            eas.EPC[0] = 0xE2; eas.Mask[0] = 0xFF;
            Assert.True(gate.Gate_SetEas(eas, out err));
            var easBack = gate.Gate_GetEas(out err);
            Assert.True(easBack.Enable);
            Assert.Equal(new byte[] { 3, 0xE2, 0xFF }, new[] { easBack.Time, easBack.EPC[0], easBack.Mask[0] });

            // The work-reader bytes must come back byte for byte, including the 0xFF entries.
            byte[] work = { 0, 1, 0, 0, 1, 0xFF, 0xFF, 0, 1, 2, 3 };
            Assert.True(gate.Gate_SetWorkReader(work, out err));
            Assert.Equal(work, gate.Gate_GetWorkReader(out err));

            Assert.True(gate.Gate_SetIrDelay(9, out err));
            Assert.Equal(9, gate.Gate_GetIrDelay(out err));
            // The device stores the delay 9 followed by a second byte of 5.
            Assert.Equal(new byte[] { 9, 5 }, Setting("56"));

            var mode = new GateInventoryModeParameter { Address = 2, Mode = 1, Session = 2, Target = 1, Repeat = 3, Q = 4, BandRate = 5 };
            Assert.True(gate.Gate_SetInventoryMode(mode, out err));
            var modeBack = gate.Gate_GetInventoryMode(2, out err);
            Assert.Equal(new byte[] { 2, 1, 2, 1, 3, 4, 5 }, new[] { modeBack.Address, modeBack.Mode, modeBack.Session, modeBack.Target, modeBack.Repeat, modeBack.Q, modeBack.BandRate });

            // Inter 70000 is above 65535, so it only reads back unchanged if the count is carried
            // in more than two bytes.
            Assert.True(gate.Gate_SetPeopleCount(new Gate_PeopleCountParameter { Inter = 70000, In = 5, Out = 0, DisplayMode = 2 }, out err));
            var people = gate.Gate_GetPeopleCount(out err);
            Assert.Equal(new[] { 70000, 5, 0, 2 }, new[] { people.Inter, people.In, people.Out, people.DisplayMode });

            Assert.True(gate.Gate_SetBufMode(new Gate_BufModeInfo { IsEnable = true }, out err));
            Assert.True(gate.Gate_GetBufMode(out err).IsEnable);

            Assert.True(gate.Gate_SetReaderClient(new Gate_ReaderClientParameter { IsEnable = true, IP = "127.0.0.1", Port = 9090 }, out err));
            var client = gate.Gate_GetReaderClient(out err);
            Assert.Equal("127.0.0.1:9090", client.IP + ":" + client.Port);

            Assert.True(gate.Gate_SetGpiTrigger(new Gate_GpiTriggerParameter { Port = 2, Start = 1, Stop = 0, Delay = 500, KeepTime = 3000, AutoStop = 1 }, out err));
            var trig = gate.Gate_GetGpiTrigger(2, out err);
            Assert.Equal(new[] { 2, 1, 0, 500, 3000, 1 }, new int[] { trig.Port, trig.Start, trig.Stop, trig.Delay, trig.KeepTime, trig.AutoStop });

            var frame = new TriggerFrameParameter { Protocol = ProtocolVersion.CRP, Address = 2, ScanParam = new ScanTagParameter { Antenna = 3, IsLoop = true } };
            Assert.True(gate.Gate_SetTriggerFrame(frame, out err));
            var frameBack = gate.Gate_GetTriggerFrame(2, out err);
            Assert.Equal(ProtocolVersion.CRP, frameBack.Protocol);
            Assert.Equal(3u, frameBack.ScanParam.Antenna);

            // The outer key is the reader and the inner map is antenna to power; only reader 1 is
            // compared.
            var powers = new Dictionary<byte, Dictionary<byte, byte>> { { 1, new Dictionary<byte, byte> { { 1, 20 }, { 2, 21 } } } };
            Assert.True(gate.Gate_SetPowerList(powers, out err));
            var powersBack = gate.Gate_GetPowerList(out err);
            Assert.Equal(powers[1], powersBack[1]);
        }

        [Fact]
        public void GpoIsDriven()
        {
            Assert.True(gate.Gate_SetGpo(3, 1, out err));
            Assert.Equal(new byte[] { 1 }, Setting("gpo:3"));
        }

        [Fact]
        public void WhitelistAddUpdateDeleteClean()
        {
            byte[] epc = Device.Hex("E20000172211012345678901");
            Assert.True(gate.Gate_TagAdd(epc, 3, out err));
            Assert.True(gate.Gate_TagAdd(Device.Hex("E2000017"), 1, out err));
            // An update by the 2-byte prefix E200 still reaches the full 12-byte EPC, which ends
            // up holding 2.
            Assert.True(gate.Gate_TagUpdate(Device.Hex("E200"), 1, 2, out err));
            Assert.Equal(new byte[] { 2 }, Setting("tag:E20000172211012345678901"));
            Assert.True(gate.Gate_TagDelete(epc, 0, out err));
            Assert.Null(Setting("tag:E20000172211012345678901"));
            // Clean removes what Delete left, the shorter E2000017 entry.
            Assert.True(gate.Gate_TagClean(out err));
            Assert.Null(Setting("tag:E2000017"));
        }

        [Fact]
        public void ManualInventoryReportsTags()
        {
            var tags = new BlockingCollection<RxdTagData>();
            gate.OnTagDataReceived += (name, tag) => tags.Add(tag);
            Assert.True(gate.Gate_ManualInventory(true, out err));
            RxdTagData first = Next(tags);
            // Tags may be reported in any order, so the report is matched to a held tag by its EPC
            // rather than by index.
            Tag held = device.Tags.Single(t => t.Epc.SequenceEqual(first.EPC));
            Assert.Equal(held.Tid, first.TID);
            Assert.Equal(held.Antenna, first.Antenna);
            Assert.True(gate.Gate_ManualInventory(false, out err));
            Thread.Sleep(300);
            while (tags.TryTake(out _)) { }
            Assert.False(tags.TryTake(out _, 500));
        }

        [Fact]
        public void WalkAndGpiReachTheirHandlers()
        {
            var inOut = new BlockingCollection<Gate_InOutStateParameter>();
            var ir = new BlockingCollection<Dictionary<byte, bool>>();
            var gpi = new BlockingCollection<Gate_GpiTriggerStateParameter>();
            gate.OnRxdInOutState += (n, s) => inOut.Add(s);
            gate.OnRxdIrTriggerState += (n, s) => ir.Add(s);
            gate.OnRxdGpiTriggerState += (n, s) => gpi.Add(s);
            // The trigger on port 1 must be set before the GPI level changes; otherwise the gate
            // has nothing to report for it.
            gate.Gate_SetGpiTrigger(new Gate_GpiTriggerParameter { Port = 1, Start = 1 }, out err);

            Session.Walk(true);
            Session.Walk(false);
            Session.Gpi(1, 1);
            Assert.True(Next(ir)[1]);
            var s1 = Next(inOut);
            var s2 = Next(inOut);
            // A walk in, then a walk out, gives Inter 1, In 1, Out 0, State 1, then Inter 2, In 1,
            // Out 1, State 2. Inter counts both directions.
            Assert.Equal(new[] { 1, 1, 0, 1, 2, 1, 1, 2 }, new[] { s1.Inter, s1.In, s1.Out, s1.State, s2.Inter, s2.In, s2.Out, s2.State });
            var g = Next(gpi);
            Assert.Equal(new byte[] { 1, 1, 1 }, new[] { g.Port, g.Trigger, g.Level });
            // The report time only has to be within 60 s of now, which allows for clock drift
            // between the two sides.
            Assert.True(Math.Abs((DateTime.UtcNow - g.Time).TotalSeconds) < 60);
        }

        [Fact]
        public void BufferedRecordsAreReadAndAcknowledged()
        {
            var records = new BlockingCollection<Gate_RxdBuffData>();
            gate.OnGateBuffTagDataReceived += (n, r) => records.Add(r);
            // With buffer mode on, the walk is delivered as numbered records: TagNUM 1 and 2, both
            // with InOutState 2 for the walk out.
            Assert.True(gate.Gate_SetBufMode(new Gate_BufModeInfo { IsEnable = true }, out err));
            Session.Walk(false);
            var r1 = Next(records);
            var r2 = Next(records);
            Assert.Equal(new[] { 1, 2 }, new[] { (int)r1.TagNUM, r2.TagNUM });
            Assert.Equal(2, r1.InOutState);
            Assert.Equal(device.Tags[1].Epc, r2.EPC);
            Assert.Equal(device.Tags[1].Tid, r2.TID);
            // The records are acknowledged after they are delivered, so the offline count is
            // polled for up to 5 s until it reaches 0.
            for (int i = 0; i < 50 && gate.Gate_GetBufMode(out err).OffLineDataCount > 0; i++) Thread.Sleep(100);
            Assert.Equal(0, gate.Gate_GetBufMode(out err).OffLineDataCount);
        }

        [Fact]
        public void CommonInitGateBuildsTheGatesFromTheSettingsFile()
        {
            using (Device second = new Device("Gate"))
            {
                new ConfigFile().AddReaderItem(new ConfigFileItem("Gate2", "G", "TcpClient", "GRP", "GRP", 4, "127.0.0.1:" + second.Listen(0)));
                // DemoConfig is reloaded so that it sees Gate2, and Gates is cleared so that
                // InitGate starts from nothing; the keys must come out in file order.
                RFIDDemo.Common.DemoConfig = new RFIDDemo.DemoConfigFile();
                RFIDDemo.Common.Gates.Clear();
                RFIDDemo.Common.InitGate();
                Assert.Equal(new[] { "Gate1", "Gate2" }, RFIDDemo.Common.Gates.Keys);
                CommonGate gate2 = RFIDDemo.Common.Gates["Gate2"];
                Assert.True(gate2.Connect());
                // A single session on the second device shows that gate2 connected there and not
                // to the first device.
                Assert.Single(second.Sessions);
                gate2.Disconnect();
            }
        }

        [Fact]
        public void ConnectToNothingListeningFails()
        {
            // Binding port 0 and stopping again gives a port that was free a moment ago and now
            // has no listener.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            new ConfigFile().AddReaderItem(new ConfigFileItem("Gate3", "G", "TcpClient", "GRP", "GRP", 4, "127.0.0.1:" + port));
            Assert.False(new CommonGate("Gate3").Connect());
        }

        [Theory]
        [InlineData(false, "GRP01")]
        [InlineData(true, "GRP00")]
        public void FailureResultAndNoAnswer(bool silent, string expected)
        {
            device.Silent = silent;
            Assert.False(gate.Gate_TagDelete(Device.Hex("0102"), 0, out err));
            // An answered failure gives GRP01 and no answer gives GRP00. The error is the
            // dictionary text for that code, or the code itself if the dictionary has no entry.
            Assert.Equal(ErrInfoList.ErrDictionary.TryGetValue(expected, out string text) ? text : expected, err);
        }
    }
}
