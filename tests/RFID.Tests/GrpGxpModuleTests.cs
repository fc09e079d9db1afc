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
    /// CommonReader on a GRP reader with a GXP module: the calls GRP's code sends to the module
    /// through the pass-through, against the stand-in reader on 127.0.0.1.
    /// </summary>
    [Collection("ConfigFile")]
    public class GrpGxpModuleTests
    {
        [Fact]
        public void ModuleSettingsRoundTripAndTagCallsAct()
        {
            // Using wraps try, so the folder is restored even on failure, before the device is
            // disposed.
            TestFolder.Create();
            using (Device device = new Device("GRP"))
            try
            {
                // The reader speaks GRP and hands the module calls through to a GXP module.
                CommonReader reader = TestFolder.Reader("R1", "GRP", device.Listen(0), "GXP");
                var reports = new BlockingCollection<RxdTagData>();
                reader.OnTagDataReceived += (name, tag) => reports.Add(tag);
                string err;
                Assert.True(reader.Connect(out err), err);
                Assert.True(reader.TagInventory(new ScanTagParameter { Antenna = 1, IsLoop = false }, out err), err);
                Assert.True(reports.TryTake(out RxdTagData seen, 5000), "no tag report");
                Assert.Equal(device.Tags[0].Epc, seen.EPC);

                Assert.Equal(33, reader.GetRfidCapability(out err).MaxPower);
                Assert.True(reader.SetPowerList(new Dictionary<byte, byte> { { 2, 21 } }, out err), err);
                Dictionary<byte, byte> power = reader.GetPowerList(out err);
                // Only antenna 2 is changed, to 21; the other antennas keep 30.
                Assert.Equal(new byte[] { 30, 21, 30, 30 }, new byte[] { power[1], power[2], power[3], power[4] });
                Assert.True(reader.SetFrequency(new FrequencyParameter { FrequencyBand = FrequencyArea.ETSI, FrequencyList = new byte[] { 1, 2 } }, out err), err);
                FrequencyParameter freq = reader.GetFrequency(out err);
                // Sending a channel list reads back with IsAutoSet false.
                Assert.Equal("ETSI False 1,2", freq.FrequencyBand + " " + freq.IsAutoSet + " " + string.Join(",", freq.FrequencyList));
                Assert.True(reader.SetTagReportParamter(300, 40, out err), err);
                TagReportParameter report = reader.GetTagReportParamter(out err);
                Assert.Equal("300 40", report.repeatTime + " " + report.rssi);
                Assert.True(reader.SetRFCarrier(1, 0, out err), err);

                Tag held = device.Tags[1];
                // The select prefix followed by the held tag's EPC picks that one tag for the
                // write, lock and kill.
                byte[] select = new byte[] { 1, 0, 0x20, 96 }.Concat(held.Epc).ToArray();
                Assert.True(reader.WriteTag(new WriteTagParameter { Antenna = 2, MemoryBank = MemoryBank.UserMemory, MemoryBankPtr = 1, WriteData = new byte[] { 0xAA, 0xBB }, SelectTagParameter = select }, out err), err);
                // MemoryBankPtr counts 16-bit words: pointer 1 writes AA BB at byte offset 2, and
                // the other bytes are unchanged.
                Assert.Equal(new byte[] { 0x11, 0x12, 0xAA, 0xBB, 0x15, 0x16, 0x17, 0x18 }, held.User);
                // MemoryBankLen is in words too: 2 words read back as 4 bytes.
                Assert.Equal(new byte[] { 0x11, 0x12, 0xAA, 0xBB }, reader.ReadTag(new ReadTagParameter { Antenna = 2, MemoryBank = MemoryBank.UserMemory, MemoryBankLen = 2 }, out err)?.UserData);
                Assert.True(reader.LockTag(new LockTagParameter { Antenna = 2, LockMemory = LockMemory.User, LockType = LockType.Lock, SelectTagParameter = select }, out err), err);
                Assert.True(held.Locked);
                Assert.True(reader.KillTag(new KillTagParameter { Antenna = 2, SelectTagParameter = select }, out err), err);
                Assert.True(held.Killed);
                Assert.True(reader.ScanEPC(2, false, out err), err);     // antenna 2 now has no live tag to report
                Assert.True(reader.Stop(out err), err);
                reader.Disconnect(out err);
            }
            finally { TestFolder.Restore(); }
        }
    }
}
