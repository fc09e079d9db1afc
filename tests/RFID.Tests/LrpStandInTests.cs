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
    /// An LRP reader, and a GRP reader whose modules speak LRP where GRP's code takes its own path,
    /// driven through CommonReader against the stand-in on 127.0.0.1.
    /// </summary>
    [Collection("ConfigFile")]
    public class LrpStandInTests : IDisposable
    {
        private readonly List<Device> devices = new List<Device>();
        private string err;

        /// <summary>
        /// Every test gets a fresh config folder, which Dispose restores.
        /// </summary>
        public LrpStandInTests() { TestFolder.Create(); }

        public void Dispose()
        {
            foreach (Device d in devices) d.Dispose();
            TestFolder.Restore();
        }

        private CommonReader Connect(string protocol, out Device device)
        {
            devices.Add(device = new Device(protocol));
            CommonReader reader = TestFolder.Reader("R" + devices.Count, protocol, device.Listen(0), "LRP");
            Assert.True(reader.Connect(out err), err);
            return reader;
        }

        /// <summary>
        /// Four bytes the LRP reader skips, then the EPC it matches.
        /// </summary>
        private static byte[] Select(byte[] epc)
        {
            return new byte[] { 1, 0, 0x20, 96 }.Concat(epc).ToArray();
        }

        [Fact]
        public void OneShotInventoryOutsideFastModeReportsTags()
        {
            CommonReader reader = Connect("LRP", out Device device);
            var tags = new BlockingCollection<RxdTagData>();
            reader.OnTagDataReceived += (name, tag) => tags.Add(tag);
            // inventoryMode 0 keeps the one-shot inventory outside fast mode.
            reader.inventoryParam = new InventoryParam { inventoryMode = 0 };
            Assert.True(reader.TagInventory(new ScanTagParameter { Antenna = 2, IsLoop = false }, out err), err);
            Assert.True(tags.TryTake(out RxdTagData tag, 5000));
            Assert.Equal(device.Tags[1].Epc, tag.EPC);
        }

        /// <summary>
        /// An LRP ScanEPC reports whole EPCs, and a GRP ScanTID through its LRP module reports TIDs.
        /// </summary>
        [Theory]
        [InlineData("LRP")]
        [InlineData("GRP")]
        public void ScanReportsTheWholeTagData(string protocol)
        {
            CommonReader reader = Connect(protocol, out Device device);
            var tags = new BlockingCollection<RxdTagData>();
            reader.OnTagDataReceived += (name, tag) => tags.Add(tag);
            Assert.True(protocol == "LRP" ? reader.ScanEPC(1, true, out err) : reader.ScanTID(1, true, 6, out err), err);
            Assert.True(tags.TryTake(out RxdTagData tag, 5000), "no tag report");
            // Stop comes before the assertion, so the loop ends even if the assertion fails.
            reader.Stop(out err);
            Assert.Equal(protocol == "LRP" ? device.Tags[0].Epc : device.Tags[0].Tid, protocol == "LRP" ? tag.EPC : tag.TID);
        }

        [Fact]
        public void GrpFrequencyConfigThatGetsNoAnswerFails()
        {
            CommonReader reader = Connect("GRP", out Device device);
            device.Silent = true;
            Assert.False(reader.SetFrequency(new FrequencyParameter { FrequencyBand = FrequencyArea.CN1, FrequencyList = new byte[] { 4, 2, 3 } }, out err));
            Assert.NotEqual("", err);
        }

        [Theory]
        [InlineData("LRP", "Frequency", "CN1 2,3,4")]
        [InlineData("GRP", "Frequency", "CN1 2,3,4")]
        [InlineData("LRP", "Ip", "10.1.2.3 255.255.0.0 10.1.0.1")]
        [InlineData("LRP", "Gpo", "0 1")]
        [InlineData("LRP", "ProtocolType", "CRP")]
        public void ConfigIsKeptAndItsQueryReturnsIt(string protocol, string config, string expected)
        {
            CommonReader reader = Connect(protocol, out Device device);
            // The list is given as 4, 2, 3, and the query returns it as 2,3,4.
            bool set = config == "Frequency" ? reader.SetFrequencyBand(new FrequencyParameter { FrequencyBand = FrequencyArea.CN1, FrequencyList = new byte[] { 4, 2, 3 } }, out err)
                : config == "Ip" ? reader.SetIpParameter(new IpParameter { IP = "10.1.2.3", Subnet = "255.255.0.0", Gateway = "10.1.0.1" }, out err)
                : config == "Gpo" ? reader.SetGpoLevel(new Dictionary<byte, byte> { { 2, 1 } }, out err)
                : reader.SetProtocolType(ProtocolVersion.CRP, out err);
            Assert.True(set, err);
            string got;
            if (config == "Frequency")
            {
                FrequencyParameter freq = reader.GetFrequency(out err);
                got = freq.FrequencyBand + " " + string.Join(",", freq.FrequencyList);
            }
            else if (config == "Ip")
            {
                IpParameter ip = reader.GetIpParameter(out err);
                got = ip.IP + " " + ip.Subnet + " " + ip.Gateway;
            }
            else if (config == "Gpo")
            {
                Dictionary<byte, byte> gpi = reader.GetGpiLevel(out err);
                // Only output 2 was set, so input 1 reads 0 and input 2 reads 1.
                got = gpi[1] + " " + gpi[2];
            }
            else got = reader.GetProtocolType(out err).ToString();
            Assert.Equal(expected, got);
        }

        [Fact]
        public void MatchedTagIsWrittenReadLockedAndKilled()
        {
            CommonReader reader = Connect("LRP", out Device device);
            Tag held = device.Tags[1];
            // held is taken before the insert, so it still names the same tag even though that tag
            // moves from index 1 to index 2. The blank tag is now first.
            device.Tags.Insert(0, new Tag { Epc = new byte[12], Tid = new byte[12], User = new byte[8], Antenna = 2 });
            var write = new WriteTagParameter { Antenna = 2, MemoryBank = MemoryBank.UserMemory, MemoryBankPtr = 1, WriteData = new byte[] { 0xAA, 0xBB }, AccessPassword = new byte[4], SelectTagParameter = Select(held.Epc) };
            // The read carries no selection, so it relies on EpcMatch to aim at held.
            var read = new ReadTagParameter { Antenna = 2, MemoryBank = MemoryBank.UserMemory, MemoryBankLen = 3, AccessPassword = new byte[4] };

            Assert.True(reader.WriteTag(write, out err), err);
            Assert.True(reader.EpcMatch(held.Epc, out err), err);
            RxdTagData tag = reader.ReadTag(read, out err);
            // Word 1 was written, so bytes 2 and 3 read AA BB.
            Assert.Equal(new byte[] { 0x11, 0x12, 0xAA, 0xBB, 0x15, 0x16 }, tag.UserData);
            Assert.Equal(held.Epc, tag.EPC);

            Assert.True(reader.LockTag(new LockTagParameter { Antenna = 2, LockMemory = LockMemory.User, LockType = LockType.Lock, AccessPassword = new byte[4], SelectTagParameter = Select(held.Epc) }, out err), err);
            Assert.False(reader.WriteTag(write, out err));
            // A write after the lock fails with "LRP32".
            Assert.Equal("LRP32", err);

            Assert.True(reader.KillTag(new KillTagParameter { Antenna = 2, KillPassword = new byte[4], SelectTagParameter = Select(held.Epc) }, out err), err);
            Assert.True(reader.EpcMatch(held.Epc, out err), err);
            // A killed tag reads back as null with "LRP31".
            Assert.Null(reader.ReadTag(read, out err));
            Assert.Equal("LRP31", err);
        }

        [Fact]
        public void GrpReadsTheTagItsLrpModuleMatches()
        {
            CommonReader reader = Connect("GRP", out Device device);
            Tag held = device.Tags[1];
            Assert.True(reader.EpcMatch(held.Epc, out err), err);
            RxdTagData tag = reader.ReadTag(new ReadTagParameter { Antenna = 2, MemoryBank = MemoryBank.UserMemory, MemoryBankLen = 2, AccessPassword = new byte[4] }, out err);
            // Two words are 4 bytes from the start of user memory.
            Assert.Equal(held.User.Take(4), tag.UserData);
            Assert.Equal(2, tag.Antenna);
        }
    }
}
