using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ReaderAPI;
using ReaderAPI.EntityClass;
using ReaderDevice;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// The native GRP calls of CommonReader (GRP, sub-protocol GRP) and CommonGate against the
    /// stand-in reader and gate of stubs/ReaderDevice.
    /// </summary>
    [Collection("ConfigFile")]
    public class GrpStandInTests : IDisposable
    {
        private readonly Device device = new Device("GRP");
        private readonly CommonReader reader;
        private string err;

        public GrpStandInTests()
        {
            TestFolder.Create();
            reader = TestFolder.Reader("GRP1", "GRP", device.Listen(0));
            Assert.True(reader.Connect(out err), err);
        }

        public void Dispose()
        {
            reader.Disconnect(out err);
            device.Dispose();
            TestFolder.Restore();
        }

        private static byte[] Select(byte[] epc)
        {
            // Builds the select bytes for one tag: a fixed prefix followed by its EPC.
            return new byte[] { 1, 0, 0x20, 96 }.Concat(epc).ToArray();
        }

        /// <summary>
        /// Sets one config and reads it back: the set's result and what the query gives, as text.
        /// </summary>
        [Theory]
        [InlineData("Ip", "10.1.2.3 255.255.0.0 10.1.0.1")]
        [InlineData("Address", "7")]
        [InlineData("IdleMode", "2 600")]
        [InlineData("KeepTime", "200 300")]
        [InlineData("Wiegand", "enable WG_34 TID_Tail 100 1600")]
        [InlineData("DeviceCode", "DEV001")]
        [InlineData("ModuleType", "CRP")]
        [InlineData("PowerAdjust", "5")]
        [InlineData("RssiAdjust", "40")]
        [InlineData("Frequency", "CN2 1,2,3")]
        [InlineData("CustomBand", "CUSTOM 915000 5 3")]
        [InlineData("InventoryMode", "1 2 1 3 6 1")]
        [InlineData("EpcFilter", "300 40")]
        [InlineData("GpiTrigger", "2 1 0 500 3000 1")]
        [InlineData("TriggerFrame", "GRP 1 3 True")]
        [InlineData("TriggerFrame12", "GRP 2 3 True")]
        public void WhatIsSetIsReadBack(string config, string expected)
        {
            // get is kept as a lambda so that the set's result and error are asserted before
            // anything is read back.
            bool set;
            Func<string> get;
            switch (config)
            {
                case "Ip":
                    set = reader.SetIpParameter(new IpParameter { IP = "10.1.2.3", Subnet = "255.255.0.0", Gateway = "10.1.0.1" }, out err);
                    get = () => { var p = reader.GetIpParameter(out err); return p.IP + " " + p.Subnet + " " + p.Gateway; };
                    break;
                case "Address":
                    set = reader.SetRS485Parameter(new RS485Parameter { Address = 7 }, out err);
                    get = () => reader.GetRS485Parameter(out err).Address.ToString();
                    break;
                case "IdleMode":
                    set = reader.SetIdelModeParam(new IdelModeParam { IdelMode = 2, IdelTime = 600 }, out err);
                    get = () => { var p = reader.GetIdelModeParam(out err); return p.IdelMode + " " + p.IdelTime; };
                    break;
                case "KeepTime":
                    set = reader.SetKeepTimeParam(new KeepTimeParam { AntKeepTime = 200, FreqKeepTime = 300 }, out err);
                    get = () => { var p = reader.GetKeepTimeParam(out err); return p.AntKeepTime + " " + p.FreqKeepTime; };
                    break;
                case "Wiegand":
                    set = reader.SetWGParameter(new Gate_WGParameter { isenable = Gate_WGParameter.WGEnable.enable, format = Gate_WGParameter.WGConnFormat.WG_34, transcontent = Gate_WGParameter.TransContent.TID_Tail, NegativePulseWith = 100, PulseInterval = 1600 }, out err);
                    get = () => { var p = reader.GetWGParameter(out err); return p.isenable + " " + p.format + " " + p.transcontent + " " + p.NegativePulseWith + " " + p.PulseInterval; };
                    break;
                case "DeviceCode":
                    set = reader.SetDeviceCode("DEV001", out err);
                    get = () => reader.GetDeviceCode(out err);
                    break;
                case "ModuleType":
                    set = reader.SetProtocolType(ProtocolVersion.CRP, out err);
                    get = () => reader.GetProtocolType(out err).ToString();
                    break;
                case "PowerAdjust":
                    // The first two arguments pick the entry; the query with 1 and 30 returns the
                    // 5 set for it.
                    set = reader.SetPowerAjustParam(1, 30, 5, 1, out err);
                    get = () => reader.GetPowerAjustParam(1, 30, out err).ToString();
                    break;
                case "RssiAdjust":
                    set = reader.SetRSSIAjustParam(40, out err);
                    get = () => reader.GetRSSIAjustParam(out err).ToString();
                    break;
                case "Frequency":
                    // FreqType 1 sends a band with a channel list.
                    set = reader.SetFrequency(new FrequencyParameter { FreqType = 1, FrequencyBand = FrequencyArea.CN2, FrequencyList = new byte[] { 1, 2, 3 } }, out err);
                    get = () => { var p = reader.GetFrequency(out err); return p.FrequencyBand + " " + string.Join(",", p.FrequencyList); };
                    break;
                case "CustomBand":
                    // FreqType 3 sends a custom band by start, spacing and count, with an empty
                    // channel list; it reads back as CUSTOM.
                    set = reader.SetFrequencyBand(new FrequencyParameter { FreqType = 3, StartFreq = 915000, FreqSpace = 5, FreqCount = 3, FrequencyList = new byte[0] }, out err);
                    get = () => { var p = reader.GetFrequency(out err); return p.FrequencyBand + " " + p.StartFreq + " " + p.FreqSpace + " " + p.FreqCount; };
                    break;
                case "InventoryMode":
                    set = reader.SetInventoryMode(new GateInventoryModeParameter { Address = 1, Mode = 2, Session = 1, Target = 3, Repeat = 6, Q = 1 }, out err);
                    get = () => { var p = reader.GetInventoryMode(out err); return string.Join(" ", p.Address, p.Mode, p.Session, p.Target, p.Repeat, p.Q); };
                    break;
                case "EpcFilter":
                    set = reader.SetTagReportParamter(300, 40, out err);
                    get = () => { var p = reader.GetTagReportParamter(out err); return p.repeatTime + " " + p.rssi; };
                    break;
                case "GpiTrigger":
                    set = reader.GpiTriggerConfig(new Gate_GpiTriggerParameter { Port = 2, Start = 1, Stop = 0, Delay = 500, KeepTime = 3000, AutoStop = 1 }, out err);
                    get = () => { var p = reader.GpiTriggerQuery(2, out err); return string.Join(" ", p.Port, p.Start, p.Stop, p.Delay, p.KeepTime, p.AutoStop); };
                    break;
                default:
                    // The query number is 10 + address: address 1 is read as 11 and address 2 as
                    // 12.
                    byte address = (byte)(config == "TriggerFrame12" ? 2 : 1);
                    set = reader.Gate_SetTriggerFrame(new TriggerFrameParameter { Protocol = ProtocolVersion.GRP, Address = address, ScanParam = new ScanTagParameter { Antenna = 3, IsLoop = true } }, out err);
                    get = () => { var p = reader.Gate_GetTriggerFrame((byte)(10 + address), out err); return p.Protocol + " " + p.Address + " " + p.ScanParam.Antenna + " " + p.ScanParam.IsLoop; };
                    break;
            }
            Assert.True(set, err);
            Assert.Equal(expected, get());
        }

        [Fact]
        public void WriteLockAndKillActOnTheSelectedTag()
        {
            Tag held = device.Tags[1];
            var write = new WriteTagParameter { Antenna = 3, MemoryBank = MemoryBank.UserMemory, MemoryBankPtr = 1, WriteData = new byte[] { 0xAA, 0xBB }, SelectTagParameter = Select(held.Epc) };
            Assert.True(reader.WriteTag(write, out err), err);
            Assert.Equal(Device.Hex("1112AABB15161718"), held.User);
            byte[] data = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            // Without a pointer, the write starts at the beginning, so 256 bytes replace the whole
            // user memory.
            Assert.True(reader.WriteTag(new WriteTagParameter { Antenna = 3, MemoryBank = MemoryBank.UserMemory, WriteData = data, SelectTagParameter = Select(held.Epc) }, out err), err);
            Assert.Equal(data, held.User);
            Assert.True(reader.LockTag(new LockTagParameter { Antenna = 3, LockMemory = LockMemory.User, LockType = LockType.Lock, SelectTagParameter = Select(held.Epc) }, out err), err);
            // Once user memory is locked, the same write must fail and leave a non-empty error.
            Assert.False(reader.WriteTag(write, out err));
            Assert.NotEqual("", err);
            Assert.True(reader.KillTag(new KillTagParameter { Antenna = 3, SelectTagParameter = Select(held.Epc) }, out err), err);
            // A killed tag can't be killed again, so the second kill fails.
            Assert.False(reader.KillTag(new KillTagParameter { Antenna = 3, SelectTagParameter = Select(held.Epc) }, out err));
        }

        [Fact]
        public void RfSignalSweepIsReported()
        {
            var sweeps = new BlockingCollection<RxdRFSignalTest>();
            reader.OnRFSignalAdjust += (name, sweep) => sweeps.Add(sweep);
            Assert.True(reader.RFSignalAutoTest(1, 0, 2, false, out err), err);
            Assert.True(sweeps.TryTake(out RxdRFSignalTest reported, 5000));
            Assert.Equal("902:30 903:30 903:30", string.Join(" ", reported.RFSignalTestList.Select(t => t.freq + ":" + t.rssi)));
        }

        /// <summary>
        /// A GPI trigger held for port 1 starts reading at level 1 and stops it at level 0.
        /// </summary>
        [Fact]
        public void TriggerReadStateIsReportedAsTheGpiTriggerStartsAndStops()
        {
            var states = new BlockingCollection<Gate_TriggerRxdDataStateParameter>();
            var tags = new BlockingCollection<RxdTagData>();
            reader.OnTriggerRxdDataState += (name, state) => states.Add(state);
            reader.OnTagDataReceived += (name, tag) => tags.Add(tag);
            Assert.True(reader.GpiTriggerConfig(new Gate_GpiTriggerParameter { Port = 1, Start = 1, Stop = 0 }, out err), err);
            // The last session is the reader's connection, which is where the GPI level is driven.
            GRPSession session = (GRPSession)device.Sessions.Last();

            session.Gpi(1, 1);
            Assert.True(states.TryTake(out var started, 5000));
            Assert.True(tags.TryTake(out _, 5000));
            session.Gpi(1, 0);
            Assert.True(states.TryTake(out var stopped, 5000));
            Assert.Equal("1 True 1 False", started.Channel + " " + started.IsStart + " " + stopped.Channel + " " + stopped.IsStart);
            // Reports already on their way can still arrive after the stop. The test waits 300 ms,
            // drains them, and only then requires 500 ms of quiet.
            System.Threading.Thread.Sleep(300);
            while (tags.TryTake(out _)) { }
            Assert.False(tags.TryTake(out _, 500));
        }

        [Fact]
        public void GateClockDefaultsAndUpgrade()
        {
            using (Device gateDevice = new Device("Gate"))
            {
                new ConfigFile().AddReaderItem(new ConfigFileItem("Gate1", "G", "TcpClient", "GRP", "GRP", 4, "127.0.0.1:" + gateDevice.Listen(0)));
                CommonGate gate = new CommonGate("Gate1");
                Assert.True(gate.Connect());

                DateTime set = new DateTime(2030, 1, 2, 3, 4, 5);
                Assert.True(gate.Gate_Ctrb_SetUtcTime(set, out err), err);
                // the library gives the clock 8 hours ahead
                Assert.InRange((gate.Gate_Ctrb_GetUtcTime(out err).AddHours(-8) - set).TotalSeconds, 0, 5);

                Assert.True(gate.Gate_Ctrb_SetIP(new Gate_IpParameter { IP = "10.1.2.3", Subnet = "255.0.0.0", Gateway = "10.0.0.1", Port = 4001 }, out err), err);
                Assert.True(gate.Gate_Ctrb_DefaultParam(out err), err);
                Assert.Equal("127.0.0.1 9090", gate.Gate_Ctrb_GetIP(out err).IP + " " + gate.Gate_Ctrb_GetIP(out err).Port);

                Assert.True(gate.Gate_Ctrb_UpdataApp(new Gate_CtrbUpdataAppPackage { SerialNumber = 3, UpdataPackage = new byte[] { 1, 2, 3 } }, out err), err);
                gate.Disconnect();
            }
        }
    }
}
