using System;
using System.IO;
using ReaderAPI;

namespace RFID.Tests
{
    /// <summary>
    /// Points ConfigFile at a fresh folder of the test's own.
    /// </summary>
    static class TestFolder
    {
        public static string Create()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rfidtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            ConfigFile.SetPath(dir);
            return dir;
        }

        /// <summary>
        /// Adds a TcpClient reader for 127.0.0.1:port to the settings file, as the program does, and
        /// returns its CommonReader.
        /// </summary>
        public static CommonReader Reader(string name, string protocol, int port, string subProtocol = null)
        {
            new ConfigFile().AddReaderItem(new ConfigFileItem(name, "G", "TcpClient", protocol, subProtocol ?? protocol, 4, "127.0.0.1:" + port));
            return new CommonReader(name);
        }

        public static void Restore()
        {
            ConfigFile.SetPath(APIPath.folderName);
        }
    }
}
