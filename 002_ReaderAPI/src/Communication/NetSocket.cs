using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ReaderAPI.Core;

namespace ReaderAPI.Communication
{
    /// <summary>
    /// TCP client link; connString is "ip:port". A read thread queues each received chunk.
    /// </summary>
    internal class NetSocket : ICommunication
    {
        private readonly object lockObj = new object();

        public override bool Open(string connString)
        {
            string[] parts = connString.Split(':');
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Only a numeric IPv4 address works; IPAddress.Parse throws on a host name.
            socket.Connect(IPAddress.Parse(parts[0]), int.Parse(parts[1]));
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
            isConnected = true;
            // Started after isConnected is set, so errors in Receive get logged.
            new Thread(Receive) { IsBackground = true }.Start();
            return true;
        }

        private void Receive()
        {
            byte[] buff = new byte[1024];
            try
            {
                int n;
                while ((n = socket.Receive(buff)) > 0)
                {
                    // A fresh copy per chunk, since buff is reused by the next Receive.
                    byte[] chunk = new byte[n];
                    Array.Copy(buff, chunk, n);
                    BufferQueue = chunk;
                }
            }
            catch (Exception ex)
            {
                // Not after Close: a program ending right after Disconnect would abort this thread
                // inside the log's first load of the trace settings.
                if (isConnected) Log.Debug(readerName + ":" + ex.Message);
            }
            isConnected = false;
        }

        public override void Close()
        {
            // Cleared first so the read thread's error from this close is not logged.
            isConnected = false;
            if (socket == null) return;
            // Shutdown throws on a socket that is not connected; Close must still run.
            try { socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
            socket.Close();
        }

        public override int Send(byte[] data)
        {
            try
            {
                // The lock keeps sends from several threads from interleaving.
                lock (lockObj) return socket.Send(data);
            }
            catch (Exception ex)
            {
                Util.logAndTriggerApiErr(readerName, "FFF21", ex.Message, LogType.Error);
                return 0;
            }
        }
    }
}
