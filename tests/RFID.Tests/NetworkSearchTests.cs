using System;
using ReaderAPI;
using ReaderAPI.EntityClass;
using ReaderDevice;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// The settings window's network search and IP change through Util, against the stand-in
    /// reader answering on 127.0.0.1.
    /// </summary>
    public class NetworkSearchTests : IDisposable
    {
        private readonly Device device = new Device("GXP");

        public NetworkSearchTests()
        {
            // Searches go to loopback on whatever port the device's search answerer returns, so
            // each test uses a fresh port.
            Util.SearchAddress = "127.0.0.1";
            Util.SearchPort = device.AnswerSearch(0);
        }

        /// <summary>
        /// xUnit builds a new instance per test, so a Silent flag set in one test never reaches the
        /// next.
        /// </summary>
        public void Dispose() { device.Dispose(); }

        [Fact]
        public void SearchListsTheReaderWithIpPortAndMac()
        {
            ReaderServerInfo info = Assert.Single(Util.ScanReaderServer());
            Assert.Equal("127.0.0.10", info.reader_IP);
            Assert.Equal(9090, info.reader_Port);
            Assert.Equal("020000000001", Util.ConvertByteArrayToHexString(info.reader_MAC));
        }

        [Fact]
        public void ChangedIpAndClientModeShowInTheNextSearch()
        {
            ReaderServerInfo info = Util.ScanReaderServer()[0];
            info.reader_IP = "127.0.0.20";
            info.reader_GateWay = "127.0.0.1";
            info.work_Mode = (int)NetWorkMode.TcpClient;
            info.target_IP = "127.0.0.1";
            info.target_Port = 9100;
            Assert.True(Util.SetReaderIpPort(info));

            ReaderServerInfo now = Assert.Single(Util.ScanReaderServer());
            Assert.Equal("127.0.0.20", now.reader_IP);
            // 1 is the value NetWorkMode.TcpClient was given above, read back as a plain int.
            Assert.Equal(1, now.work_Mode);
            Assert.Equal("127.0.0.1:9100", now.target_IP + ":" + now.target_Port);
        }

        [Fact]
        public void NoReaderAnsweringGivesAnEmptyList()
        {
            device.Silent = true;
            Assert.Empty(Util.ScanReaderServer());
        }

        [Fact]
        public void UnacknowledgedChangeFails()
        {
            ReaderServerInfo info = Util.ScanReaderServer()[0];
            // Silenced only after the scan, so the reader is found but its change goes
            // unacknowledged. SetReaderIpPort must return false rather than throw.
            device.Silent = true;
            info.work_Mode = (int)NetWorkMode.TcpServer;
            Assert.False(Util.SetReaderIpPort(info));
        }
    }
}
