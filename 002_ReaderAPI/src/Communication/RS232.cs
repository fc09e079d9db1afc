using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using ReaderAPI.Core;

namespace ReaderAPI.Communication
{
    /// <summary>
    /// Serial link (RS232, and RS485 through Rs485Port); connString is "port,baud". A read thread
    /// queues each received chunk.
    /// </summary>
    internal class RS232 : ICommunication
    {
        private SerialPort port;
        private Stream stream;

        public override bool Open(string connString)
        {
            string[] parts = connString.Split(',');
            port = new SerialPort(parts[0], int.Parse(parts[1]));
            port.ReadTimeout = 100;
            try
            {
                port.Open();
                stream = port.BaseStream;
            }
            catch (IOException) when (File.Exists(parts[0]))
            {
                // Mono's SerialPort cannot open a pseudo-terminal (setting DTR there fails after
                // the line is already set up), so the device is then used as a plain file,
                // unbuffered: Mono's buffered FileStream writes the bytes it has read back out.
                stream = new FileStream(parts[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            }
            isConnected = true;
            new Thread(Receive) { IsBackground = true }.Start();
            return true;
        }

        private void Receive()
        {
            byte[] buff = new byte[1024];
            while (isConnected)
            {
                try
                {
                    int n = stream.Read(buff, 0, buff.Length);
                    byte[] chunk = new byte[n];
                    Array.Copy(buff, chunk, n);
                    BufferQueue = chunk;
                }
                catch (TimeoutException) { }
                catch (Exception ex)
                {
                    Log.Debug(readerName + ":" + ex.Message);
                    isConnected = false;
                }
            }
        }

        public override void Close()
        {
            isConnected = false;
            if (port != null) port.Close();
            if (stream != null) stream.Close();
        }

        public override int Send(byte[] data)
        {
            try
            {
                lock (port) stream.Write(data, 0, data.Length);
                return data.Length;
            }
            catch (Exception ex)
            {
                Util.logAndTriggerApiErr(readerName, "FFF21", ex.Message, LogType.Error);
                return 0;
            }
        }
    }
}
