using System;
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

        public override bool Open(string connString)
        {
            string[] parts = connString.Split(',');
            port = new SerialPort(parts[0], int.Parse(parts[1]));
            port.ReadTimeout = 100;
            port.Open();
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
                    int n = port.Read(buff, 0, buff.Length);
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
        }

        public override int Send(byte[] data)
        {
            try
            {
                lock (port) port.Write(data, 0, data.Length);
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
