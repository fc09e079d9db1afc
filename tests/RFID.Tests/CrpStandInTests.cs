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
    /// A CRP reader, and a GRP reader whose sub-protocol is CRP (CRP frames in GRP's pass-through),
    /// driven through CommonReader against the stand-in reader on 127.0.0.1.
    /// </summary>
    [Collection("ConfigFile")]
    public class CrpStandInTests : IDisposable
    {
        private Device device;
        private CommonReader reader;
        private readonly BlockingCollection<RxdTagData> tags = new BlockingCollection<RxdTagData>();
        private string err;

        /// <summary>
        /// Each test has its own config folder, restored in Dispose.
        /// </summary>
        public CrpStandInTests() { TestFolder.Create(); }

        public void Dispose()
        {
            // Every test calls Open first, so reader and device are set here.
            reader.Disconnect(out err);
            device.Dispose();
            TestFolder.Restore();
        }

        private void Open(string protocol, string module = "CRP")
        {
            device = new Device(protocol);
            reader = TestFolder.Reader("R", protocol, device.Listen(0), module);
            // Reports are queued so a test can wait for one with a time limit.
            reader.OnTagDataReceived += (name, tag) => tags.Add(tag);
            // err is the assertion message, so a failed connect shows its reason.
            Assert.True(reader.Connect(out err), err);
        }

        /// <summary>
        /// Gives the lambdas their delegate types, which Tuple.Create alone cannot infer.
        /// </summary>
        private static Tuple<Func<CommonReader, bool>, Func<CommonReader, string>, string> Pair(Func<CommonReader, bool> set, Func<CommonReader, string> get, string expected)
        {
            return Tuple.Create(set, get, expected);
        }

        /// <summary>
        /// Per setting: its config, its query shown as text, and the text after the config (unlike
        /// the stand-in's first value).
        /// </summary>
        private static readonly Dictionary<string, Tuple<Func<CommonReader, bool>, Func<CommonReader, string>, string>> Pairs = new Dictionary<string, Tuple<Func<CommonReader, bool>, Func<CommonReader, string>, string>>
        {
            ["Ip"] = Pair(r => r.SetIpParameter(new IpParameter { IP = "10.1.2.3", Subnet = "255.255.0.0", Gateway = "10.1.0.1" }, out _),
                r => { IpParameter p = r.GetIpParameter(out _); return p.IP + " " + p.Subnet + " " + p.Gateway; }, "10.1.2.3 255.255.0.0 10.1.0.1"),
            ["Com"] = Pair(r => r.SetComParameter(BaudRate.R9600, out _), r => r.GetComParameter(out _).ToString(), "R9600"),
            ["RS485"] = Pair(r => r.SetRS485Parameter(new RS485Parameter { Address = 7, BaudRate = BaudRate.R19200 }, out _),
                r => { RS485Parameter p = r.GetRS485Parameter(out _); return p.Address + " " + p.BaudRate; }, "7 R19200"),
            ["Frequency"] = Pair(r => r.SetFrequency(new FrequencyParameter { FrequencyBand = FrequencyArea.ETSI, FrequencyList = new byte[] { 1, 2, 3 } }, out _),
                r => { FrequencyParameter p = r.GetFrequency(out _); return p.FrequencyBand + " " + p.IsAutoSet + " " + string.Join(",", p.FrequencyList); }, "ETSI False 1,2,3"),
            ["TagReport"] = Pair(r => r.SetTagReportParamter(300, 40, out _),
                r => { TagReportParameter p = r.GetTagReportParamter(out _); return p.repeatTime + " " + p.rssi; }, "300 40"),
            ["IdleMode"] = Pair(r => r.SetIdelModeParam(new IdelModeParam { IdelMode = 1, IdelTime = 500 }, out _),
                r => { IdelModeParam p = r.GetIdelModeParam(out _); return p.IdelMode + " " + p.IdelTime; }, "1 500"),
            ["KeepTime"] = Pair(r => r.SetKeepTimeParam(new KeepTimeParam { AntKeepTime = 200 }, out _), r => r.GetKeepTimeParam(out _).AntKeepTime.ToString(), "200"),
            ["WG"] = Pair(r => r.SetWGParameter(new Gate_WGParameter { isenable = Gate_WGParameter.WGEnable.enable, format = Gate_WGParameter.WGConnFormat.WG_34, transcontent = Gate_WGParameter.TransContent.TID_Tail }, out _),
                r => { Gate_WGParameter p = r.GetWGParameter(out _); return p.isenable + " " + p.format + " " + p.transcontent; }, "enable WG_34 TID_Tail"),
            ["Gpo"] = Pair(r => r.SetGpoLevel(new Dictionary<byte, byte> { { 2, 1 } }, out _), r => string.Join(",", r.GetGpiLevel(out _)), "[1, 0],[2, 1],[3, 0],[4, 0]"),
            ["ProtocolType"] = Pair(r => r.SetProtocolType(ProtocolVersion.GXP, out _), r => r.GetProtocolType(out _).ToString(), "GXP"),
            ["TriggerFrame"] = Pair(r => r.Gate_SetTriggerFrame(new TriggerFrameParameter { Protocol = ProtocolVersion.GRP, Address = 1, ScanParam = new ScanTagParameter { Antenna = 5, IsLoop = true } }, out _),
                r => { TriggerFrameParameter p = r.Gate_GetTriggerFrame(11, out _); return p.Protocol + " " + p.ScanParam.Antenna + " " + p.ScanParam.IsLoop; }, "GRP 5 True"),
        };

        [Theory]
        [InlineData("CRP", "Ip")]
        [InlineData("CRP", "Com")]
        [InlineData("CRP", "RS485")]
        [InlineData("CRP", "Frequency")]
        [InlineData("CRP", "TagReport")]
        [InlineData("CRP", "IdleMode")]
        [InlineData("CRP", "KeepTime")]
        [InlineData("CRP", "WG")]
        [InlineData("CRP", "Gpo")]
        [InlineData("CRP", "ProtocolType")]
        [InlineData("CRP", "TriggerFrame")]
        [InlineData("GRP", "Frequency")]
        [InlineData("GRP", "TagReport")]
        public void AConfigIsKeptAndItsQueryReturnsIt(string protocol, string pair)
        {
            Open(protocol);
            // Item1 applies the setting, Item2 reads it back as text, and Item3 is the text
            // expected, for TagReport "300 40".
            Assert.True(Pairs[pair].Item1(reader));
            Assert.Equal(Pairs[pair].Item3, Pairs[pair].Item2(reader));
        }

        /// <summary>
        /// A CRP IP query, and a power change through a GRP reader's CRP or GXP module, that get no
        /// answer give the timeout text.
        /// </summary>
        [Theory]
        [InlineData("CRP", "CRP")]
        [InlineData("GRP", "CRP")]
        [InlineData("GRP", "GXP")]
        public void ACallThatGetsNoAnswerGivesItsErrorText(string protocol, string module)
        {
            Open(protocol, module);
            // From here the device answers nothing, so each call must time out.
            device.Silent = true;
            // The CRP query's result is not checked, only err; the GRP power change must also
            // return false.
            if (protocol == "CRP")
                reader.GetIpParameter(out err);
            else
                Assert.False(reader.SetPowerList(new Dictionary<byte, byte> { { 2, 25 } }, out err));
            // Any non-empty text passes; its wording is not compared.
            Assert.NotEqual("", err);
        }

        /// <summary>
        /// User memory of the tags on antenna 2 (the device's second tag), read by an inventory.
        /// </summary>
        private byte[] UserMemory()
        {
            Assert.True(reader.TagInventory(new ScanTagParameter { Antenna = 2, UserDataParameter = new byte[] { 0, 0, 0 } }, out err), err);
            // Waits at most 5 s for the first report; later reports stay queued.
            Assert.True(tags.TryTake(out RxdTagData tag, 5000), "no tag report");
            return tag.UserData;
        }

        [Theory]
        [InlineData("CRP")]
        [InlineData("GRP")]
        public void WriteShowsInAReadLockStopsWritesKillStopsReports(string protocol)
        {
            Open(protocol);
            // A selection by the EPC of the device's tag 1; the write with twelve zero bytes in
            // its place must fail.
            byte[] select = new byte[] { 1, 0, 0x20, 96 }.Concat(device.Tags[1].Epc).ToArray();
            Func<byte[], bool> write = s => reader.WriteTag(new WriteTagParameter { Antenna = 2, MemoryBank = MemoryBank.UserMemory, MemoryBankPtr = 1, WriteData = new byte[] { 0xAA, 0xBB }, SelectTagParameter = s }, out err);
            Assert.False(write(new byte[] { 1, 0, 0x20, 96 }.Concat(new byte[12]).ToArray()));
            Assert.True(write(select), err);
            // Pointer and length count 16-bit words: 2 words read back as 4 bytes, and pointer 1
            // put AA BB in bytes 2 and 3.
            Assert.Equal(new byte[] { 0x11, 0x12, 0xAA, 0xBB }, reader.ReadTag(new ReadTagParameter { Antenna = 2, MemoryBank = MemoryBank.UserMemory, MemoryBankLen = 2 }, out err)?.UserData);
            // A read that no tag answers times out, and later reports still come through.
            Assert.Null(reader.ReadTag(new ReadTagParameter { Antenna = 2, MemoryBank = MemoryBank.UserMemory, MemoryBankLen = 2, SelectTagParameter = new byte[] { 1, 0, 0x20, 96 }.Concat(new byte[12]).ToArray() }, out err));
            // An inventory returns the whole user bank: the written word and the bytes the device
            // started with.
            Assert.Equal(new byte[] { 0x11, 0x12, 0xAA, 0xBB, 0x15, 0x16, 0x17, 0x18 }, UserMemory());

            Assert.True(reader.LockTag(new LockTagParameter { Antenna = 2, LockMemory = LockMemory.User, LockType = LockType.Lock, SelectTagParameter = select }, out err), err);
            // Once user memory is locked, the same write is refused.
            Assert.False(write(select));

            Assert.True(reader.KillTag(new KillTagParameter { Antenna = 2, KillPassword = new byte[4], SelectTagParameter = select }, out err), err);
            Assert.True(reader.TagInventory(new ScanTagParameter { Antenna = 2 }, out err), err);
            // A killed tag no longer answers, so no report comes within 500 ms.
            Assert.False(tags.TryTake(out RxdTagData more, 500));
        }

        [Theory]
        [InlineData("CRP")]
        [InlineData("GRP")]
        public void UpgradeIsAcknowledgedAndRfCallsAnswerFromTheAntennasAndTags(string protocol)
        {
            Open(protocol);
            Assert.True(reader.SetPowerList(new Dictionary<byte, byte> { { 2, 25 } }, out err), err);
            Assert.True(reader.SetRFCarrier(2, 0, out err), err);
            // Forward power reads back the 25 set for antenna 2 above.
            Assert.Equal(25, reader.GetSWRParameter(2, 0, out err).Forward);
            Assert.False(reader.SetRFCarrier(0x10, 0, out err));
            if (protocol != "CRP") return;  // GRP upgrades itself, and answers 6B inventory without its module

            var package = new Gate_CtrbUpdataAppPackage { SerialNumber = 3, UpdataPackage = new byte[] { 1, 2, 3, 4 } };
            // The package contents are not checked, only that both upgrades are acknowledged.
            Assert.True(reader.FirmwareUpgrade(package, out err), err);
            Assert.True(reader.BasebandUpgrade(package, out err), err);
            Assert.True(reader.Inventory6BTag(new ScanTagParameter { Antenna = 2, IsLoop = true }, out err), err);
            Assert.True(tags.TryTake(out RxdTagData tag, 5000), "no 6B tag report");
            // The 6B report's TID holds the first 8 bytes of the tag's TID.
            Assert.Equal(device.Tags[1].Tid.Take(8), tag.TID);
            Assert.Equal(2, tag.Antenna);
            // Stop ends the looping 6B inventory started above.
            Assert.True(reader.Stop(out err), err);
        }
    }
}
