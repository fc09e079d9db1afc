using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ReaderAPI;
using ReaderAPI.EntityClass;
using ReaderDevice;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// A reader of each protocol, configured through ReaderConfigFile.xml and driven through
    /// CommonReader, against the stand-in reader speaking that protocol on 127.0.0.1.
    /// </summary>
    [Collection("ConfigFile")]
    public class ProtocolReaderTests : IDisposable
    {
        /// <summary>
        /// The ConfigFile collection keeps these tests from running alongside others that rewrite
        /// ReaderConfigFile.xml. Each test gets its own file, restored on dispose.
        /// </summary>
        public ProtocolReaderTests() { TestFolder.Create(); }

        public void Dispose() { TestFolder.Restore(); }

        /// <summary>
        /// Every GRP row expects "1.2" whatever the sub-protocol, so the version must come from GRP
        /// itself.
        /// </summary>
        [Theory]
        [InlineData("CRP", "CRP", "V1.0.0.5")]
        [InlineData("LRP", "LRP", "1.0A")]
        [InlineData("RRP", "RRP", "V1.2.3")]
        [InlineData("GRP", "GRP", "1.2")]
        [InlineData("GRP", "LRP", "1.2")]
        [InlineData("GRP", "CRP", "1.2")]
        public void ReaderConnectsAnswersKeepsPowerAndReportsTags(string protocol, string subProtocol, string version)
        {
            using (Device device = new Device(protocol))
            {
                CommonReader reader = TestFolder.Reader("R1", protocol, device.Listen(0), subProtocol);
                var seen = new ConcurrentDictionary<string, byte>();
                // The key is the EPC as hex text because byte[] keys compare by reference. A tag
                // reported on several antennas keeps the last antenna seen.
                reader.OnTagDataReceived += (name, tag) => seen[BitConverter.ToString(tag.EPC)] = tag.Antenna;
                string err;
                Assert.True(reader.Connect(out err), err);

                // RRP has no reader-info query; its version comes from the firmware version query.
                ReaderInfo info = reader.ReaderInfoQuery(out err) ?? reader.FirmwareVersionQuery(out err);
                Assert.Equal(version, info.Version);

                Assert.True(reader.SetPowerList(new Dictionary<byte, byte> { { 1, 20 } }, out err), err);
                Assert.Equal(20, reader.GetPowerList(out err)[1]);

                Assert.True(reader.TagInventory(new ScanTagParameter { Antenna = 3, IsLoop = true }, out err), err);
                // Polls at most 50 × 100 ms = 5 s and stops early once every device tag has been
                // seen. A missed tag surfaces below as a missing key.
                for (int i = 0; i < 50 && seen.Count < device.Tags.Count; i++) Thread.Sleep(100);
                Assert.True(reader.Stop(out err), err);
                reader.Disconnect(out err);

                foreach (Tag t in device.Tags)
                    Assert.Equal(t.Antenna, seen[BitConverter.ToString(t.Epc)]);
            }
        }

        [Theory]
        [InlineData("CRP")]
        [InlineData("LRP")]
        [InlineData("RRP")]
        [InlineData("DRP")]
        public void LostLinkIsReported(string protocol)
        {
            using (Device device = new Device(protocol))
            {
                CommonReader reader = TestFolder.Reader("R1", protocol, device.Listen(0));
                var broken = new ManualResetEventSlim();
                reader.OnBrokenNetwork += (name, info) => broken.Set();
                Assert.True(reader.Connect(out string err), err);
                // Drop breaks the link from the device side. OnBrokenNetwork must fire within 5 s,
                // and Wait returns false on timeout.
                device.Drop();
                Assert.True(broken.Wait(5000));
            }
        }
    }
}
