using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ReaderAPI;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using ReaderAPI.Server;
using ReaderDevice;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// Readers that dial in, serial (RS232/RS485) readers over a socat pseudo-terminal pair, and
    /// USB readers, each configured through ReaderConfigFile.xml.
    /// </summary>
    [Collection("ConfigFile")]
    public class LinkTests : IDisposable
    {
        private readonly string dir = TestFolder.Create();
        private Process socat;
        private CommonReader serial;

        public void Dispose()
        {
            // serial is only set by tests that open a serial reader.
            if (serial != null) serial.Disconnect(out string errStr);
            // socat is waited on after Kill so that the process is gone before the next test
            // starts another one.
            if (socat != null) { socat.Kill(); socat.WaitForExit(); }
            TestFolder.Restore();
        }

        private static void AddReader(string name, string type, string connStr, string rs485Address = null, string protocol = "GXP")
        {
            ConfigFileItem item = new ConfigFileItem(name, "G", type, protocol, protocol, 4, connStr);
            new ConfigFile().AddReaderItem(item);
            // Only RS-485 entries get a second write: the entry is stored first and then rewritten
            // under the same name.
            if (rs485Address == null) return;
            item.IsRs485 = true;
            item.Address = rs485Address;
            new ConfigFile().ModifyReaderItem(name, item);
        }

        /// <summary>
        /// Starts socat with a pty pair, serves the stand-in on one end and connects a reader
        /// configured with the other end as its port.
        /// </summary>
        private CommonReader SerialReader(Device device, string rs485Address, string protocol = "GXP")
        {
            string a = Path.Combine(dir, "a"), b = Path.Combine(dir, "b");
            // raw and echo=0 pass bytes through both pty ends unchanged.
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + a + " pty,raw,echo=0,link=" + b) { UseShellExecute = false });
            // This waits up to 5 s for socat to create both links.
            for (int i = 0; i < 50 && !(File.Exists(a) && File.Exists(b)); i++) Thread.Sleep(100);
            // A buffer size of 1 turns off FileStream buffering, so each frame reaches the pty as
            // soon as it is written.
            device.Serve(new FileStream(b, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1));
            // The connection string is the port path, a comma, then the baud rate.
            AddReader("Serial1", "RS232", a + ",115200", rs485Address, protocol);
            serial = new CommonReader("Serial1");
            Assert.True(serial.Connect(out string errStr), errStr);
            return serial;
        }

        /// <summary>
        /// Queries the reader and waits for a tag report from a looping inventory.
        /// </summary>
        private static void QueryAndTags(CommonReader reader)
        {
            Assert.True(reader.IsConnected);
            Assert.Equal(30, reader.GetPowerList(out string errStr)[1]);
            Assert.Equal("", errStr);
            BlockingCollection<RxdTagData> tags = new BlockingCollection<RxdTagData>();
            reader.OnTagDataReceived += (name, tag) => tags.Add(tag);
            Assert.True(reader.ScanEPC(1, true, out errStr), errStr);
            Assert.True(tags.TryTake(out RxdTagData first, 5000));
            Assert.Equal(Device.Hex("E20000172211012345678901"), first.EPC);
            // This ends the loop.
            reader.Stop(out errStr);
        }

        /// <summary>
        /// Adds the TcpServer entry Dial1 for 127.0.0.1 in the stand-in's protocol, has the stand-in
        /// dial in and returns the reader reported as connected.
        /// </summary>
        private static CommonReader DialIn(Device device)
        {
            AddReader("Dial1", "TcpServer", "127.0.0.1", null, device.Protocol);
            BlockingCollection<CommonReader> readers = new BlockingCollection<CommonReader>();
            Action<CommonReader> connected = r => readers.Add(r);
            ServerReaderManager.Instance.OnReaderConnected += connected;
            try
            {
                device.DialIn("127.0.0.1", ServerReaderManager.Instance.Start(0));
                Assert.True(readers.TryTake(out CommonReader reader, 5000));
                Assert.Equal("Dial1", reader.ReaderName);
                return reader;
            }
            finally
            {
                ServerReaderManager.Instance.OnReaderConnected -= connected;
            }
        }

        [Fact]
        public void DialInReaderIsConnectedAnswersReportsTagsAndItsDropIsReported()
        {
            using (Device device = new Device("GXP"))
            {
                CommonReader reader = DialIn(device);
                // The heartbeat's first frame makes the stand-in send its keep-alive, which the
                // reader echoes.
                for (int i = 0; i < 50 && !device.Settings.ContainsKey("1112"); i++) Thread.Sleep(100);
                Assert.True(device.Settings.ContainsKey("1112"));
                QueryAndTags(reader);
                ManualResetEvent broken = new ManualResetEvent(false);
                reader.OnBrokenNetwork += (name, err) => broken.Set();
                device.Drop();
                Assert.True(broken.WaitOne(5000));
            }
        }

        [Fact]
        public void DialInRrpReaderIsConnectedAndAnswers()
        {
            using (Device device = new Device("RRP"))
            {
                CommonReader reader = DialIn(device);
                Thread.Sleep(500); // the answer to the first heartbeat comes in first
                Dictionary<byte, byte> power = reader.GetPowerList(out string errStr);
                Assert.Equal("", errStr);
                Assert.Equal(30, power[1]);
            }
        }

        [Fact]
        public void DialInReaderWithoutSettingsEntryIsRefused()
        {
            AddReader("Client9", "TcpClient", "127.0.0.1:9");
            BlockingCollection<string> errors = new BlockingCollection<string>();
            ApiExceptionHandle onErr = e => errors.Add(e.ErrCode);
            // OnApiException is static, so the handler is removed in finally.
            BaseReader.OnApiException += onErr;
            try
            {
                using (Device device = new Device("GXP"))
                {
                    device.DialIn("127.0.0.1", ServerReaderManager.Instance.Start(0));
                    Assert.True(errors.TryTake(out string code, 5000));
                    Assert.Equal("FFF16", code);
                }
            }
            finally
            {
                BaseReader.OnApiException -= onErr;
            }
        }

        [Theory]
        [InlineData(null)]
        [InlineData("1")]
        public void SerialReaderConnectsAnswersAndReportsTags(string rs485Address)
        {
            using (Device device = new Device("GXP"))
            {
                QueryAndTags(SerialReader(device, rs485Address));
            }
        }

        [Theory]
        [InlineData("LRP")]
        [InlineData("VALLEZO")]
        public void Rs485ReaderOfEachProtocolReportsTags(string protocol)
        {
            using (Device device = new Device(protocol))
            {
                CommonReader reader = SerialReader(device, "1", protocol);
                BlockingCollection<RxdTagData> tags = new BlockingCollection<RxdTagData>();
                reader.OnTagDataReceived += (name, tag) => tags.Add(tag);
                Assert.True(reader.TagInventory(new ScanTagParameter { Antenna = 1, IsLoop = true }, out string errStr), errStr);
                Assert.True(tags.TryTake(out RxdTagData tag, 5000));
                Assert.Equal(device.Tags[0].Epc, tag.EPC);
                reader.Stop(out errStr);
            }
        }

        [Fact]
        public void Rs485ReportsFromAnotherAddressAreIgnored()
        {
            using (Device device = new Device("GXP"))
            {
                CommonReader reader = SerialReader(device, "1");
                BlockingCollection<RxdTagData> tags = new BlockingCollection<RxdTagData>();
                reader.OnTagDataReceived += (name, tag) => tags.Add(tag);
                Assert.True(reader.ScanEPC(1, true, out string errStr), errStr);
                Assert.True(tags.TryTake(out _, 5000));
                lock (device.Settings) device.Settings["0116"] = new byte[] { 2, 2 };
                // Reports already queued are drained before 1 s of silence is required.
                Thread.Sleep(300);
                while (tags.TryTake(out _)) { }
                Assert.False(tags.TryTake(out _, 1000));
                lock (device.Settings) device.Settings["0116"] = new byte[] { 1, 2 };
                Assert.True(tags.TryTake(out _, 5000));
            }
        }

        [Fact]
        public void SerialPortThatDoesNotExistFailsWithItsMessage()
        {
            // Nothing exists at this path, and Connect fails with a message.
            AddReader("Serial1", "RS232", Path.Combine(dir, "none") + ",115200");
            Assert.False(new CommonReader("Serial1").Connect(out string errStr));
            Assert.NotEqual("", errStr);
        }

        [Fact]
        public void UsbReaderWithoutDeviceFailsWithItsMessage()
        {
            AddReader("Usb1", "USBClient", "1003:9249");
            Assert.False(new CommonReader("Usb1").Connect(out string errStr));
            // The error text names the configured id.
            Assert.Contains("1003:9249", errStr);
        }
    }
}
