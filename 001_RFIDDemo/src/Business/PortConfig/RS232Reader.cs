/*
 * Wraps two native ReaderAPI.dll calls: OpenRS232 turns a port number into a null-terminated name
 * such as "COM3\0" in the default code page and returns OpenSerial's handle, and CloseRS232 hands
 * that handle back to CloseSerial.
 */
using System;
using System.Text;

using System.IO.Ports;
using System.Runtime.InteropServices;

namespace RFIDDemo.Business.PortConfig
{
    public class RS232Reader
    {
        #region reader rs232 com port

        public RS232Reader() { }

        [DllImport("ReaderAPI.dll", EntryPoint = "OpenSerial")]
        private static extern IntPtr OpenSerial(byte[] portName, int baudRate);

        public IntPtr OpenRS232(int port, int baudRate)
        {
            string strPort = "COM" + port;
            IntPtr portHandle = OpenSerial(Encoding.Default.GetBytes(strPort + "\0"), baudRate);

            return portHandle;
        }

        [DllImport("ReaderAPI.dll", EntryPoint = "CloseSerial")]
        private static extern int CloseSerial(IntPtr portHandle);

        public bool CloseRS232(IntPtr portHandle)
        {
            // A zero handle is rejected without any native call; otherwise only a CloseSerial
            // result of 0 counts as success.
            if ((int)portHandle == 0)
            {
                return false;
            }
            if (CloseSerial(portHandle) == 0)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
