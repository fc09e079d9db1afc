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
    /// The GXP RF test and upgrade calls, and the RRP, PRP and VALLEZO settings, tag memory and
    /// reset calls, through CommonReader against the stand-in reader.
    /// </summary>
    [Collection("ConfigFile")]
    public class StandInCallsTests : IDisposable
    {
        /// <summary>
        /// Tag reports from the event queue here so that Next can wait on them. The class is
        /// rebuilt per test, so reports never carry over.
        /// </summary>
        private readonly BlockingCollection<RxdTagData> tags = new BlockingCollection<RxdTagData>();
        private string err;

        public StandInCallsTests() { TestFolder.Create(); }

        public void Dispose() { TestFolder.Restore(); }

        private CommonReader Open(Device device)
        {
            CommonReader reader = TestFolder.Reader("R", device.Protocol, device.Listen(0));
            reader.OnTagDataReceived += (name, tag) => tags.Add(tag);
            Assert.True(reader.Connect(out err), err);
            return reader;
        }

        private RxdTagData Next()
        {
            // Waits at most 5 s so a missing report fails the test instead of blocking it.
            Assert.True(tags.TryTake(out RxdTagData tag, 5000), "no tag report");
            return tag;
        }

        [Fact]
        public void GxpRfTestsFollowTheAntennaPowerAndBandAndUpgradesAreAcknowledged()
        {
            using (Device device = new Device("GXP"))
            {
                CommonReader reader = Open(device);
                var adjust = new BlockingCollection<RxdRFSignalTest>();
                reader.OnRFSignalAdjust += (name, test) => adjust.Add(test);
                // The RF test results below are checked against antenna 2 at power 25 in the ETSI
                // band. Both settings must be in place first.
                Assert.True(reader.SetPowerList(new Dictionary<byte, byte> { { 2, 25 } }, out err), err);
                Assert.True(reader.SetFrequencyBand(new FrequencyParameter { FrequencyBand = FrequencyArea.ETSI }, out err), err);

                Assert.True(reader.SetRFCarrier(2, 0, out err), err);
                SWRParameter swr = reader.GetSWRParameter(2, 0, out err);
                Assert.Equal("100 25", swr.Forward + " " + swr.Backward);
                Assert.InRange(swr.SWR, 1, 3);

                RFSignalTest one = reader.RFSignalTest(2, 3, out err);
                Assert.Equal("867500 55", one.freq + " " + one.rssi);
                // The auto test only acknowledges here. Its results arrive later through
                // OnRFSignalAdjust.
                Assert.True(reader.RFSignalAutoTest(2, 0, 2, false, out err), err);
                Assert.True(adjust.TryTake(out RxdRFSignalTest auto, 5000));
                Assert.Equal("865:55 866:55 866:55", string.Join(" ", auto.RFSignalTestList.Select(t => t.freq + ":" + t.rssi)));

                // One package serves both upgrades; each only needs to be acknowledged.
                var package = new Gate_CtrbUpdataAppPackage { SerialNumber = 7, UpdataPackage = new byte[] { 1, 2, 3, 4 } };
                Assert.True(reader.FirmwareUpgrade(package, out err), err);
                Assert.True(reader.BasebandUpgrade(package, out err), err);
                reader.Disconnect(out err);
            }
        }

        [Theory]
        [InlineData("Frequency")]
        [InlineData("Baseband")]
        [InlineData("Gpio")]
        public void RrpSettingsAreKeptAndReadBack(string setting)
        {
            using (Device device = new Device("RRP"))
            {
                CommonReader reader = Open(device);
                switch (setting)
                {
                    case "Frequency":
                        Assert.True(reader.SetFrequency(new FrequencyParameter { FrequencyBand = FrequencyArea.ETSI, FrequencyList = new byte[] { 1, 3 } }, out err), err);
                        FrequencyParameter freq = reader.GetFrequency(out err);
                        Assert.Equal("ETSI 1 3", freq.FrequencyBand + " " + string.Join(" ", freq.FrequencyList));
                        break;
                    case "Baseband":
                        var set = new Dictionary<EpcBasebandParam, byte> { { EpcBasebandParam.BasebandRate, 1 }, { EpcBasebandParam.Q, 6 }, { EpcBasebandParam.Session, 2 }, { EpcBasebandParam.Flag, 1 } };
                        Assert.True(reader.SetEpcBasebandParameter(set, out err), err);
                        // Both sides are ordered by key because dictionary order is not
                        // guaranteed. Every parameter must come back with the value set.
                        Assert.Equal(set.OrderBy(p => p.Key), reader.GetEpcBasebandParameter(out err).OrderBy(p => p.Key));
                        break;
                    case "Gpio": // outputs 1-4 are wired to inputs 1-4
                        Assert.True(reader.SetGpoLevel(new Dictionary<byte, byte> { { 2, 1 }, { 3, 0 } }, out err), err);
                        // Output 2 high and output 3 low leave inputs 1-4 reading 0,1,0,0 once
                        // ordered by input number.
                        Assert.Equal(new byte[] { 0, 1, 0, 0 }, reader.GetGpiLevel(out err).OrderBy(p => p.Key).Select(p => p.Value));
                        break;
                }
                reader.Disconnect(out err);
            }
        }

        [Fact]
        public void RrpTagMemoryIsReadWrittenLockedAndKilled()
        {
            using (Device device = new Device("RRP"))
            {
                CommonReader reader = Open(device);
                // The selector is this fixed 4-byte prefix followed by the EPC of the tag to act
                // on.
                byte[] second = new byte[] { 1, 0, 0x20, 96 }.Concat(device.Tags[1].Epc).ToArray();
                Assert.True(reader.WriteTag(new WriteTagParameter { Antenna = 3, MemoryBank = MemoryBank.UserMemory, WriteData = new byte[] { 0xCC, 0xDD }, AccessPassword = new byte[4], SelectTagParameter = second }, out err), err);
                // With no pointer the write starts at word 0. Tag 1's user memory 1112131415161718
                // becomes CCDD131415161718.
                Assert.Equal(Device.Hex("CCDD131415161718"), device.Tags[1].User);
                byte[] select = new byte[] { 1, 0, 0x20, 96 }.Concat(device.Tags[0].Epc).ToArray();
                // The pointer counts 16-bit words, so word 1 puts AA BB at bytes 2-3.
                var write = new WriteTagParameter { Antenna = 1, MemoryBank = MemoryBank.UserMemory, MemoryBankPtr = 1, WriteData = new byte[] { 0xAA, 0xBB }, AccessPassword = new byte[4], SelectTagParameter = select };
                Assert.True(reader.WriteTag(write, out err), err);
                RxdTagData read = reader.ReadTag(new ReadTagParameter { Antenna = 1, MemoryBank = MemoryBank.UserMemory, MemoryBankLen = 3, AccessPassword = new byte[4], SelectTagParameter = select }, out err);
                // Three words read from word 0 give 6 bytes: the two written bytes sit between the
                // untouched ones.
                Assert.Equal(new byte[] { 1, 2, 0xAA, 0xBB, 5, 6 }, read.UserData);

                Assert.True(reader.LockTag(new LockTagParameter { Antenna = 1, LockMemory = LockMemory.User, LockType = LockType.Lock, AccessPassword = new byte[4], SelectTagParameter = select }, out err), err);
                // Once user memory is locked, the very same write must fail.
                Assert.False(reader.WriteTag(write, out err));

                // After the kill, the first report from the scan on antenna 3 must be tag 1.
                Assert.True(reader.KillTag(new KillTagParameter { Antenna = 1, SelectTagParameter = select }, out err), err);
                Assert.True(reader.ScanEPC(3, false, out err), err);
                Assert.Equal(device.Tags[1].Epc, Next().EPC);
                reader.Disconnect(out err);
            }
        }

        [Fact]
        public void PrpUserMemoryOfTheTagWithTheUidIsWrittenAndRead()
        {
            using (Device device = new Device("PRP"))
            {
                device.Tags[1].Tid = Device.Hex("E2801105200074D0"); // a UID (the first 8 TID bytes) of its own
                CommonReader reader = Open(device);
                // The UID is the first 8 TID bytes of tag 0. Tag 1's TID was just set to 8 bytes,
                // so it serves as its UID whole.
                byte[] uid = device.Tags[0].Tid.Take(8).ToArray(), other = device.Tags[1].Tid;
                byte[] data = Device.Hex("AABBCCDD11223344");
                Assert.True(reader.WriteTag(new WriteTagParameter { Antenna = 1, MemoryBank = MemoryBank.UserMemory, WriteData = data, SelectTagParameter = uid }, out err), err);
                // Reads return 16 bytes: the 8 written and then 8 zero bytes.
                Assert.Equal(data.Concat(new byte[8]), reader.ReadTag(new ReadTagParameter { MemoryBank = MemoryBank.UserMemory, SelectTagParameter = uid }, out err).UserData);
                // Tag 1 still holds its own data, so the write reached only the tag with the given
                // UID.
                Assert.Equal(Device.Hex("1112131415161718").Concat(new byte[8]), reader.ReadTag(new ReadTagParameter { MemoryBank = MemoryBank.UserMemory, SelectTagParameter = other }, out err).UserData);
                reader.Disconnect(out err);
            }
        }

        [Fact]
        public void VallezoLocksAndKillsTheTagsInTheField()
        {
            using (Device device = new Device("VALLEZO"))
            {
                CommonReader reader = Open(device);
                // Neither parameter selects a tag, so each call acts on the tags in the field,
                // using zero passwords.
                var kill = new KillTagParameter { KillPassword = new byte[4] };
                var lockUser = new LockTagParameter { LockMemory = LockMemory.User, LockType = LockType.Lock, AccessPassword = new byte[4] };
                Assert.True(reader.LockTag(lockUser, out err), err);
                Assert.True(device.Tags[0].Locked);
                // This kill takes tag 0 only, so the inventory's first report is tag 1.
                Assert.True(reader.KillTag(kill, out err), err);
                Assert.True(reader.TagInventory(new ScanTagParameter { Antenna = 1 }, out err), err);
                Assert.Equal(device.Tags[1].Epc, Next().EPC);
                Assert.True(reader.Stop(out err), err);

                Assert.True(reader.KillTag(kill, out err), err);
                // With both tags killed, a further kill or lock finds no tag and must fail.
                Assert.False(reader.KillTag(kill, out err));
                Assert.False(reader.LockTag(lockUser, out err));
                reader.Disconnect(out err);
            }
        }

        [Theory]
        [InlineData("RRP")]
        [InlineData("VALLEZO")]
        public void ResetIsAcknowledgedThenTheLinkDropsAndANewOneIsTaken(string protocol)
        {
            using (Device device = new Device(protocol))
            {
                CommonReader reader = Open(device);
                Assert.True(reader.ReaderReset(out err), err);
                // After a reset the link is gone. The query returns an empty list rather than
                // throwing.
                Assert.Empty(reader.GetPowerList(out err));
                Assert.True(reader.Connect(out err), err);
                // The reconnected reader reports power for 4 antennas again.
                Assert.Equal(4, reader.GetPowerList(out err).Count);
                reader.Disconnect(out err);
            }
        }
    }
}
