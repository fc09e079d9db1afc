using System;
using System.IO;
using ReaderAPI;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// The reader list in ReaderConfigFile.xml through ConfigFile, in a folder the test owns.
    /// </summary>
    [Collection("ConfigFile")]
    public class ConfigFileTests : IDisposable
    {
        /// <summary>
        /// The ConfigFile collection runs these tests one at a time, so this folder stays theirs
        /// until Restore.
        /// </summary>
        private readonly string dir = TestFolder.Create();

        public void Dispose() { TestFolder.Restore(); }

        [Fact]
        public void MissingFileIsWrittenWithTheDefaultReader()
        {
            // The first lookup writes a missing file with a default reader, Client1.
            ConfigFileItem item = new ConfigFile().FindReaderItem("Client1");
            Assert.True(File.Exists(Path.Combine(dir, "ReaderConfigFile.xml")));
            Assert.Equal("CRP", item.Protocol);
            Assert.Equal("TcpClient", item.PortType);
        }

        [Fact]
        public void ReaderIsAddedFoundModifiedAndRemoved()
        {
            ConfigFile conf = new ConfigFile();
            // A name with a quote must still be found, modified and removed.
            conf.AddReaderItem(new ConfigFileItem("R'1", "G", "TcpClient", "GXP", "GXP", 4, "127.0.0.1:9000"));
            // A fresh ConfigFile reads back from the file, not from memory.
            ConfigFileItem found = new ConfigFile().FindReaderItem("R'1");
            Assert.Equal("R'1", found.ReaderName);
            Assert.Equal("127.0.0.1:9000", found.ConnStr);

            found.ConnStr = "COM3,115200";
            found.PortType = "RS232";
            found.IsRs485 = true;
            found.Address = "5";
            conf = new ConfigFile();
            conf.ModifyReaderItem("R'1", found);
            ConfigFileItem changed = new ConfigFile().FindReaderItem("R'1");
            Assert.Equal("COM3,115200", changed.ConnStr);
            Assert.True(changed.IsRs485);
            Assert.Equal("5", changed.Address);

            new ConfigFile().RemoveReaderItem("R'1");
            Assert.Null(new ConfigFile().FindReaderItem("R'1"));
        }
    }
}
