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
    /// PRP, DRP, VALLEZO and LLRP readers, and the probe mode, through CommonReader configured by
    /// ReaderConfigFile.xml against the stand-in reader.
    /// </summary>
    [Collection("ConfigFile")]
    public class OtherProtocolReaderTests : IDisposable
    {
        public OtherProtocolReaderTests() { TestFolder.Create(); }

        public void Dispose() { TestFolder.Restore(); }

        [Theory]
        [InlineData("PRP")]
        [InlineData("DRP")]
        [InlineData("VALLEZO")]
        [InlineData("LLRP")]
        public void ConnectQueryAndTagReport(string protocol)
        {
            using (Device device = new Device(protocol))
            {
                device.Tags[0].Epc = Device.Hex("E20055172211012345678901"); // 0x55 inside: VALLEZO's frame head
                CommonReader reader = TestFolder.Reader("R", protocol, device.Listen(0));
                var reports = new BlockingCollection<RxdTagData>();
                reader.OnTagDataReceived += (name, tag) => reports.Add(tag);
                Assert.True(reader.Connect(out string err), err);
                Tag first = device.Tags[0];
                switch (protocol)
                {
                    case "PRP": // reader info is not asked; the query it sends is the UID read
                        Assert.Equal(first.Tid.Take(8), reader.ReadTag(new ReadTagParameter { MemoryBank = MemoryBank.TIDMemory }, out err).TID);
                        break;
                    case "DRP": // ReadTag reads 4 blocks of user memory of the tag in the field
                        Assert.Equal(first.User.Concat(new byte[8]), reader.ReadTag(new ReadTagParameter(), out err).UserData);
                        break;
                    case "VALLEZO": // reader info is not asked; the query it sends is the power query
                        Assert.True(reader.SetPowerList(new Dictionary<byte, byte> { { 2, 21 } }, out err), err);
                        Assert.Equal(new byte[] { 30, 21, 30, 30 }, reader.GetPowerList(out err).Values);
                        break;
                    case "LLRP": // the capability query: errStr stays empty only when it is answered
                        reader.ReaderInfoQuery(out err);
                        Assert.Equal("", err);
                        Assert.True(reader.Gate_SetTriggerFrame(new TriggerFrameParameter { Protocol = ProtocolVersion.LLRP, ScanParam = new ScanTagParameter { Antenna = 5 } }, out err), err);
                        Assert.Equal(5u, reader.Gate_GetTriggerFrame(0, out err).ScanParam.Antenna);
                        break;
                }
                // DRP reports tags unasked and answers inventory with its errStr.
                Assert.Equal(protocol != "DRP", reader.TagInventory(new ScanTagParameter(), out err));
                Assert.True(reports.TryTake(out RxdTagData report, 5000));
                if (protocol == "DRP") Assert.Equal(first.Tid.Take(8), report.TID);
                else
                {
                    Assert.Equal(first.Epc.Take(protocol == "PRP" ? 8 : 12), report.EPC);
                    Assert.Equal(1, report.Antenna);
                }
                reader.Stop(out err);
                reader.Disconnect(out err);
            }
        }

        // An LLRP reader found by the probe gets its ROSpec, as when LLRP is configured, and a GRP
        // reader's RF sweep is reported.
        [Theory]
        [InlineData("PRP")]
        [InlineData("LLRP")]
        [InlineData("GRP")]
        public void ProbeFindsTheProtocolTheReaderSpeaks(string protocol)
        {
            using (Device device = new Device(protocol))
            {
                CommonReader reader = TestFolder.Reader("R", "NULL", device.Listen(0));
                Assert.True(reader.Connect(out string err), err);
                Assert.Equal(protocol, reader.Protocol.ToString());
                if (protocol == "LLRP")
                    lock (device.Settings) Assert.True(device.Settings.ContainsKey("antennas"));
                if (protocol == "GRP")
                {
                    var sweeps = new BlockingCollection<RxdRFSignalTest>();
                    reader.OnRFSignalAdjust += (name, sweep) => sweeps.Add(sweep);
                    Assert.True(reader.RFSignalAutoTest(1, 0, 2, false, out err), err);
                    Assert.True(sweeps.TryTake(out _, 5000));
                }
                reader.Disconnect(out err);
            }
        }
    }
}
