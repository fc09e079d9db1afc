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

        public static void Restore()
        {
            ConfigFile.SetPath(APIPath.folderName);
        }
    }
}
