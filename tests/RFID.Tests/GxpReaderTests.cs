using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ReaderAPI;
using ReaderAPI.EntityClass;
using ReaderDevice;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// CommonReader's jobs over TCP with GXP, configured through ReaderConfigFile.xml, against the
    /// stand-in reader of stubs/ReaderDevice on 127.0.0.1.
    /// </summary>
    [Collection("ConfigFile")]
    public class GxpReaderTests : IDisposable
    {
        private readonly Device device = new Device("GXP");
        private readonly CommonReader reader;
        /// <summary>
        /// Tag reports are raised on the reader's receive thread. The test thread takes them with a
        /// timeout, so a missing report fails the test instead of hanging it.
        /// </summary>
        private readonly BlockingCollection<RxdTagData> tags = new BlockingCollection<RxdTagData>();
        private string err;

        public GxpReaderTests()
        {
            TestFolder.Create();
            // Port 0 lets the OS pick a free port. Listen hands back the port that was bound, and
            // the reader's entry is configured with it.
            reader = TestFolder.Reader("GXP1", "GXP", device.Listen(0));
            // This is subscribed before Connect so that no early report is lost.
            reader.OnTagDataReceived += (name, tag) => tags.Add(tag);
            Assert.True(reader.Connect(out err), err);
        }

        public void Dispose()
        {
            reader.Disconnect(out err);
            device.Dispose();
            TestFolder.Restore();
        }

        /// <summary>
        /// Selects the tag by its EPC: bank 1, bit pointer 0x20, 96 bits.
        /// </summary>
        private static byte[] Select(byte[] epc)
        {
            // The result is 4 + epc.Length bytes, which is 16 for a 12-byte EPC.
            return new byte[] { 1, 0, 0x20, 96 }.Concat(epc).ToArray();
        }

        private RxdTagData Next()
        {
            // This waits up to 5 s for the next report.
            Assert.True(tags.TryTake(out RxdTagData tag, 5000), "no tag report");
            return tag;
        }

        [Fact]
        public void ConnectsDisconnectsAndSeesTheLinkDrop()
        {
            Assert.True(reader.IsConnected);
            // Disconnecting and then connecting again checks that the same CommonReader can be
            // reused.
            reader.Disconnect(out err);
            Assert.False(reader.IsConnected);
            Assert.True(reader.Connect(out err), err);
            var broken = new ManualResetEventSlim();
            // This is hooked before Drop so that the broken-link event cannot fire unobserved.
            reader.OnBrokenNetwork += (name, info) => broken.Set();
            device.Drop();
            Assert.True(broken.Wait(5000));
        }

        [Fact]
        public void ConnectToAPortWhereNothingListensFails()
        {
            // Binding port 0 and stopping at once yields a port that is expected to have no
            // listener.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            CommonReader other = TestFolder.Reader("GXP2", "GXP", port);
            Assert.False(other.Connect(out err));
            Assert.False(other.IsConnected);
        }

        [Fact]
        public void ReaderInfoAndFirmwareVersionAreRead()
        {
            lock (device.Settings) device.Settings["0101"] = new byte[] { 2, 1, 0, 9 };
            Assert.Equal("V2.1.0.9", reader.ReaderInfoQuery(out err).Version);
            Assert.Equal("V2.1.0.9", reader.FirmwareVersionQuery(out err).Version);
        }

        [Fact]
        public void PowerListAndFrequencyAreSetAndReadBack()
        {
            Assert.True(reader.SetPowerList(new Dictionary<byte, byte> { { 1, 20 }, { 3, 25 } }, out err), err);
            Dictionary<byte, byte> power = reader.GetPowerList(out err);
            Assert.Equal(new byte[] { 20, 30, 25, 30 }, new byte[] { power[1], power[2], power[3], power[4] });

            Assert.True(reader.SetFrequency(new FrequencyParameter { FrequencyBand = FrequencyArea.ETSI, FrequencyList = new byte[] { 1, 2, 3 } }, out err), err);
            FrequencyParameter freq = reader.GetFrequency(out err);
            Assert.Equal(FrequencyArea.ETSI, freq.FrequencyBand);
            // An explicit channel list means the band is not auto-set.
            Assert.False(freq.IsAutoSet);
            Assert.Equal(new byte[] { 1, 2, 3 }, freq.FrequencyList);
        }

        [Fact]
        public void OtherSettingPairsRoundTrip()
        {
            Assert.True(reader.SetIpParameter(new IpParameter { IP = "10.1.2.3", Subnet = "255.255.0.0", Gateway = "10.1.0.1" }, out err), err);
            IpParameter ip = reader.GetIpParameter(out err);
            Assert.Equal("10.1.2.3 255.255.0.0 10.1.0.1", ip.IP + " " + ip.Subnet + " " + ip.Gateway);
            // A bad octet is refused, and nothing is sent.
            Assert.Throws<FormatException>(() => reader.SetIpParameter(new IpParameter { IP = "10.1.2.300", Subnet = "255.255.0.0", Gateway = "10.1.0.1" }, out err));
            Assert.Equal("10.1.2.3", reader.GetIpParameter(out err).IP);
            Assert.True(reader.SetComParameter(BaudRate.R9600, out err), err);
            Assert.Equal(BaudRate.R9600, reader.GetComParameter(out err));
            Assert.True(reader.SetRS485Parameter(new RS485Parameter { Address = 7, BaudRate = BaudRate.R19200 }, out err), err);
            RS485Parameter rs485 = reader.GetRS485Parameter(out err);
            Assert.Equal("7 R19200", rs485.Address + " " + rs485.BaudRate);
            Assert.True(reader.SetTagReportParamter(300, 40, out err), err);
            TagReportParameter report = reader.GetTagReportParamter(out err);
            Assert.Equal("300 40", report.repeatTime + " " + report.rssi);
            Assert.True(reader.SetIdelModeParam(new IdelModeParam { IdelMode = 1, IdelTime = 500 }, out err), err);
            IdelModeParam idle = reader.GetIdelModeParam(out err);
            Assert.Equal("1 500", idle.IdelMode + " " + idle.IdelTime);
            Assert.True(reader.SetKeepTimeParam(new KeepTimeParam { AntKeepTime = 200, FreqKeepTime = 300 }, out err), err);
            KeepTimeParam keep = reader.GetKeepTimeParam(out err);
            Assert.Equal("200 300", keep.AntKeepTime + " " + keep.FreqKeepTime);
            Assert.True(reader.SetWGParameter(new Gate_WGParameter { isenable = Gate_WGParameter.WGEnable.enable, format = Gate_WGParameter.WGConnFormat.WG_34, transcontent = Gate_WGParameter.TransContent.TID_Tail }, out err), err);
            Gate_WGParameter wg = reader.GetWGParameter(out err);
            Assert.Equal("enable WG_34 TID_Tail", wg.isenable + " " + wg.format + " " + wg.transcontent);
            Assert.True(reader.SetGpoLevel(new Dictionary<byte, byte> { { 2, 1 } }, out err), err);
            Assert.Equal(1, reader.GetGpiLevel(out err)[2]);
            Assert.True(reader.SetEpcBasebandParameter(new Dictionary<EpcBasebandParam, byte> { { EpcBasebandParam.Q, 6 } }, out err), err);
            Assert.Equal(6, reader.GetEpcBasebandParameter(out err)[EpcBasebandParam.Q]);
            Assert.True(reader.SetProtocolType(ProtocolVersion.CRP, out err), err);
            Assert.Equal(ProtocolVersion.CRP, reader.GetProtocolType(out err));
        }

        [Theory]
        [InlineData("EPC")]
        [InlineData("TID")]
        [InlineData("User")]
        [InlineData("Inventory")]
        public void ScanReportsTagsUntilStopped(string scan)
        {
            // A scan on antenna 2 is expected to report Tags[1].
            Tag held = device.Tags[1];
            // TID and user lengths count 16-bit words: 6 words of TID is 12 bytes, and 4 words of
            // user memory is 8 bytes.
            bool started = scan == "EPC" ? reader.ScanEPC(2, true, out err)
                : scan == "TID" ? reader.ScanTID(2, true, 6, out err)
                : scan == "User" ? reader.ScanUserData(2, true, 4, out err)
                : reader.TagInventory(new ScanTagParameter { Antenna = 2, IsLoop = true, TidParameter = new byte[] { 0, 6 }, UserDataParameter = new byte[] { 0, 0, 4 } }, out err);
            Assert.True(started, err);
            RxdTagData tag = Next();
            // A second report shows that the loop keeps running after the first one.
            Next();
            Assert.Equal(held.Epc, tag.EPC);
            Assert.Equal(2, tag.Antenna);
            Assert.InRange(tag.RSSI, -100, -30);
            // Only scans that ask for TID or user memory fill those fields. The others leave them
            // null.
            Assert.Equal(scan == "TID" || scan == "Inventory" ? held.Tid : null, tag.TID);
            Assert.Equal(scan == "User" || scan == "Inventory" ? held.User : null, tag.UserData);

            Assert.True(reader.Stop(out err), err);
            // Reports already in flight when Stop is sent may still arrive. They are drained
            // first, and then 500 ms of silence is required.
            Thread.Sleep(300);
            while (tags.TryTake(out tag)) { }
            Assert.False(tags.TryTake(out tag, 500));
        }

        [Fact]
        public void ReadTagReadsTidAndUserMemory()
        {
            Tag held = device.Tags[1];
            // MemoryBankLen counts words, so 6 words is the whole 12-byte TID.
            RxdTagData tid = reader.ReadTag(new ReadTagParameter { Antenna = 3, MemoryBank = MemoryBank.TIDMemory, MemoryBankLen = 6, SelectTagParameter = Select(held.Epc) }, out err);
            Assert.Equal(held.Tid, tid.TID);
            // Word pointer 1 with length 2 covers bytes 2 to 5, which is why Skip(2).Take(4) is
            // used.
            RxdTagData user = reader.ReadTag(new ReadTagParameter { Antenna = 3, MemoryBank = MemoryBank.UserMemory, MemoryBankPtr = 1, MemoryBankLen = 2, SelectTagParameter = Select(held.Epc) }, out err);
            Assert.Equal(held.User.Skip(2).Take(4), user.UserData);
        }

        [Fact]
        public void WrittenUserMemoryReadsBack()
        {
            byte[] epc = device.Tags[1].Epc;
            Assert.True(reader.WriteTag(new WriteTagParameter { Antenna = 3, MemoryBank = MemoryBank.UserMemory, MemoryBankPtr = 1, WriteData = new byte[] { 0xAA, 0xBB }, SelectTagParameter = Select(epc) }, out err), err);
            RxdTagData user = reader.ReadTag(new ReadTagParameter { Antenna = 3, MemoryBank = MemoryBank.UserMemory, MemoryBankLen = 3, SelectTagParameter = Select(epc) }, out err);
            // Two bytes written at word 1 replace bytes 2 and 3. Reading 3 words from 0 gives 11
            // 12 AA BB 15 16.
            Assert.Equal(new byte[] { 0x11, 0x12, 0xAA, 0xBB, 0x15, 0x16 }, user.UserData);
        }

        // With 16 antennas WriteTag sends the form with the 4-byte antenna mask.
        [Fact]
        public void SixteenPortReaderWritesUserMemory()
        {
            // The pairs are antenna number then power, for antennas 1 to 16, each at 30.
            lock (device.Settings) device.Settings["0202"] = Enumerable.Range(1, 16).SelectMany(a => new[] { (byte)a, (byte)30 }).ToArray();
            // The power list is read before WriteTag, and its 16 entries confirm the port count
            // the reader now sees.
            Assert.Equal(16, reader.GetPowerList(out err).Count);
            Assert.True(reader.WriteTag(new WriteTagParameter { Antenna = 3, MemoryBank = MemoryBank.UserMemory, MemoryBankPtr = 1, WriteData = new byte[] { 0xAA, 0xBB }, SelectTagParameter = Select(device.Tags[1].Epc) }, out err), err);
            // All 8 user bytes are shown, with only bytes 2 and 3 changed.
            Assert.Equal(Device.Hex("1112AABB15161718"), device.Tags[1].User);
        }

        [Fact]
        public void LockedTagRefusesWrites()
        {
            Assert.True(reader.LockTag(new LockTagParameter { Antenna = 1, LockMemory = LockMemory.User, LockType = LockType.Lock }, out err), err);
            // Once user memory is locked, a write fails and err is not empty.
            Assert.False(reader.WriteTag(new WriteTagParameter { Antenna = 1, MemoryBank = MemoryBank.UserMemory, WriteData = new byte[] { 1, 2 } }, out err));
            Assert.NotEqual("", err);
        }

        [Fact]
        public void KilledTagIsNoLongerReported()
        {
            Assert.True(reader.KillTag(new KillTagParameter { Antenna = 1 }, out err), err);
            Assert.True(reader.ScanEPC(3, false, out err), err);
            Assert.Equal(device.Tags[1].Epc, Next().EPC);
            // The one-shot scan yields exactly one report, Tags[1], and nothing follows within 500
            // ms.
            Assert.False(tags.TryTake(out RxdTagData more, 500));
        }

        [Theory]
        [InlineData(0x0211)]
        [InlineData(0x0212)]
        [InlineData(0x0213)]
        public void FailureResultGivesFalseWithErrStr(int type)
        {
            byte[] none = Select(new byte[12]);
            bool ok = type == 0x0211 ? reader.WriteTag(new WriteTagParameter { Antenna = 3, MemoryBank = MemoryBank.UserMemory, WriteData = new byte[] { 1, 2 }, SelectTagParameter = none }, out err)
                : type == 0x0212 ? reader.LockTag(new LockTagParameter { Antenna = 3, LockMemory = LockMemory.User, LockType = LockType.Lock, SelectTagParameter = none }, out err)
                : reader.KillTag(new KillTagParameter { Antenna = 3, SelectTagParameter = none }, out err);
            Assert.False(ok);
            // The error is "CRP", then the type as 4 hex digits, then "01". For example, 0x0211
            // gives "CRP021101".
            Assert.Equal("CRP" + type.ToString("X4") + "01", err);
        }

        [Fact]
        public void KeepAliveIsEchoedAndTheDevicesKeepAliveAnswered()
        {
            Assert.True(reader.KeepAlive(1234, out err), err);
            Func<bool> answered = () => { lock (device.Settings) return device.Settings.ContainsKey("1112"); };
            // This polls for at most 50 × 100 ms = 5 s.
            for (int i = 0; i < 50 && !answered(); i++) Thread.Sleep(100);
            Assert.True(answered());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SilenceOrABadChecksumTimesOutAndTheNextReplyIsRead(bool silent)
        {
            device.Silent = silent;
            device.BadChecksum = !silent;
            // With no reply, or a reply with a bad checksum, the call returns an empty list and
            // the timeout message.
            Assert.Empty(reader.GetPowerList(out err));
            Assert.Equal("The reader did not answer in time.", err);
            device.Silent = device.BadChecksum = false;
            // After a timeout, the next request still gets its own 4-antenna reply.
            Assert.Equal(4, reader.GetPowerList(out err).Count);
        }
    }
}
