using System;
using System.Collections.Concurrent;
using System.Threading;
using ReaderAPI;
using ReaderAPI.EntityClass;
using ReaderDevice;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// CommonGate driving the stand-in gate's CRP, LRP and RRP reader modules through 0xA1 pass-through.
    /// </summary>
    [Collection("ConfigFile")]
    public class GateModuleTests : IDisposable
    {
        private readonly Device device = new Device("Gate");
        private readonly CommonGate gate;
        private readonly BlockingCollection<RxdTagData> tags = new BlockingCollection<RxdTagData>();
        private string err;

        public GateModuleTests()
        {
            TestFolder.Create();
            // The gate's entry points at the port the device chose; CommonGate reads this entry by
            // the name Gate1.
            new ConfigFile().AddReaderItem(new ConfigFileItem("Gate1", "G", "TcpClient", "GRP", "GRP", 4, "127.0.0.1:" + device.Listen(0)));
            gate = new CommonGate("Gate1");
            // The handler is attached before Connect, so reports from the first inventory are
            // already caught.
            gate.OnTagDataReceived += (name, tag) => tags.Add(tag);
            Assert.True(gate.Connect());
        }

        public void Dispose()
        {
            gate.Disconnect();
            device.Dispose();
            TestFolder.Restore();
        }

        /// <summary>
        /// Sets the gate's module type and connects anew, as the type is read at Connect.
        /// </summary>
        private void Modules(ProtocolVersion type)
        {
            Assert.True(gate.Gate_Ctrb_SetModuleType(type, out err), err);
            Assert.True(gate.Connect());
            Assert.Equal(type, gate.ReaderProtocol);
        }

        private RxdTagData Next()
        {
            // A 5 s limit turns a missing report into a failure instead of a hang.
            Assert.True(tags.TryTake(out RxdTagData tag, 5000), "nothing reported");
            return tag;
        }

        [Theory]
        [InlineData(ProtocolVersion.GXP)]
        [InlineData(ProtocolVersion.CRP)]
        [InlineData(ProtocolVersion.RRP)]
        public void InventoryReportsTagsUntilStopped(ProtocolVersion type)
        {
            Modules(type);
            Assert.True(gate.Gate_Inventory(new ScanTagParameter { Antenna = 2, IsLoop = true }, 1, out err), err);
            RxdTagData tag = Next();
            Assert.Equal(device.Tags[1].Epc, tag.EPC);
            Assert.Equal(2, tag.Antenna);
            Assert.True(gate.Gate_StopInventory(out err), err);
            // Reports already on their way can still arrive after Stop. The test waits 300 ms,
            // drains them, and only then requires 500 ms of quiet.
            Thread.Sleep(300);
            while (tags.TryTake(out _)) { }
            Assert.False(tags.TryTake(out _, 500));
        }

        [Fact]
        public void RrpInventoryThatGetsNoAnswerFails()
        {
            Modules(ProtocolVersion.RRP);
            // With no answer from the device, starting an RRP inventory must fail and leave a
            // non-empty error.
            device.Silent = true;
            Assert.False(gate.Gate_Inventory(new ScanTagParameter { Antenna = 2, IsLoop = true }, 1, out err));
            Assert.NotEqual("", err);
        }

        [Fact]
        public void RrpSingleInventoryReportsTheTag()
        {
            Modules(ProtocolVersion.RRP);
            Assert.True(gate.RrpTagInventory(new ScanTagParameter { Antenna = 1, IsLoop = false, TidParameter = new byte[] { 0, 6 } }, 2, out err), err);
            RxdTagData tag = Next();
            Assert.Equal(device.Tags[0].Epc, tag.EPC);
            Assert.Equal(device.Tags[0].Tid, tag.TID);
            Assert.Equal(1, tag.Antenna);
        }

        [Theory]
        [InlineData(ProtocolVersion.CRP, 2)]
        [InlineData(ProtocolVersion.RRP, 6)]
        [InlineData(ProtocolVersion.LRP, 4)]
        public void TriggerFrameReadsBack(ProtocolVersion type, byte protocolNumber)
        {
            Modules(type);
            var frame = new TriggerFrameParameter { Protocol = type, Address = 2, ScanParam = new ScanTagParameter { Antenna = 3, IsLoop = true, TidParameter = new byte[] { 0, 6 } } };
            Assert.True(gate.Gate_SetTriggerFrame(frame, out err), err);
            // The query takes a protocol number, not the type: CRP is 2, LRP is 4 and RRP is 6.
            TriggerFrameParameter back = gate.Gate_GetTriggerFrame(protocolNumber, out err);
            Assert.Equal(type, back.Protocol);
            // The values are boxed, so the types must match exactly: Address is a byte and Antenna
            // a uint (3u).
            Assert.Equal(new object[] { (byte)2, 3u, true, (byte)6 }, new object[] { back.Address, back.ScanParam.Antenna, back.ScanParam.IsLoop, back.ScanParam.TidParameter?[1] });
        }
    }
}
