/*
 * Serves one accepted TCP connection from two threads that Open starts. RunClient owns the stream:
 * it wraps the socket in a NetworkStream, creates the shared reader and writer, hands each
 * received chunk to BufferQueue and resets TestCount. TimerThread sends
 * iProcess.ConnectMessage.TransmitterData through Send every 3 seconds and counts those sends.
 * Three sends in a row with no inbound data close the connection. All writes go through send,
 * which serializes them on lockObj.
 */
using ReaderAPI;
using ReaderAPI.Core;
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ReaderAPI.Communication
{
    /// <summary>
    /// Wraps an already accepted socket. Reading and the heartbeat start in Open, once iProcess
    /// is set.
    /// </summary>
    internal class  Server : ICommunication
    {
        public Server(Socket socket)
        {
            this.socket = socket;
            // Twelve bytes hold three uints back to back in machine byte order: an enable flag of
            // 1, an idle time of 5000 and a probe interval of 1000. This is the layout of the
            // Windows tcp_keepalive structure.
            inOptionValues = new byte[sizeof(uint) * 3];
            BitConverter.GetBytes(((uint)1)).CopyTo(inOptionValues, 0);//是否启用Keep-Alive
            BitConverter.GetBytes(((uint)5000)).CopyTo(inOptionValues, sizeof(uint));//多长时间没数据
            BitConverter.GetBytes(((uint)1000)).CopyTo(inOptionValues, sizeof(uint) * 2);//每隔1 秒探测一次
        }
        private void TimerThread()
        {
            while (true)
            {
                // The loop returns once the socket is gone or disconnected, so the next pass after
                // Destroy ends the thread. It also returns if iProcess is still null.
                if (socket == null || !socket.Connected || iProcess == null) return;
                try
                {
                    var data = iProcess.ConnectMessage.TransmitterData;
                    Send(data);
                    int len = (int)data.Length;
                    // TestCount counts heartbeats since RunClient last received data. With no
                    // reply, sends at 0, 3 and 6 seconds bring it to 3 and the third send closes
                    // the connection. A silent peer is therefore dropped roughly 6 to 9 seconds
                    // after its last data.
                    TestCount++;
                    if(TestCount==3){
                        Destroy();
                    }
                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
                Thread.Sleep(3000);
            }
        }
        private void Destroy()
        {
            // Only IOException is caught here. Closing the socket also ends the connection that
            // RunClient is reading from.
            try
            {
                if (socket != null)
                    socket.Close();
                if (writer != null)
                    writer.Close();
                if (reader != null)
                    reader.Close();
            }
            catch (System.IO.IOException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
        }
        public override void Close()
        {
            Destroy();
        }

        /// <summary>
        /// connString is not read, because the socket came from the constructor. RunClient starts
        /// first because it creates the writer. A heartbeat that runs before the writer exists only
        /// prints a message in send.
        /// </summary>
        public override bool Open(string connString)
        {
            if (socket.Connected)
            {
                threadRun = new Thread(RunClient);
                threadRun.Start();
                timerThread = new Thread(TimerThread);
                timerThread.Start();
            }
            return socket.Connected;
        }
        private void RunClient()
        {
            threadIsAlive = true;
            try
            {
                using (NetworkStream ntStream = new NetworkStream(this.socket))
                {
                    this.writer = new BinaryWriter(ntStream);
                    this.reader = new BinaryReader(ntStream);
                    // Each Read returns up to 1024 bytes of whatever has arrived so far. One chunk
                    // may hold part of a message or several messages.
                    int inLen = 1024;
                    byte[] messageData = new byte[inLen];
                    isConnected = socket.Connected;
                    Log.Debug(readerName + " is running.Connected:" + isConnected.ToString());
                    while (isConnected)
                    {
                        int inCount = reader.Read(messageData, 0, inLen);

                        // Read returns 0 when the peer has closed the stream.
                        if (inCount <= 0)
                        {
                            isConnected = false;
                            Util.logAndTriggerApiErr(readerName, "FFF22", ErrInfoList.ErrDictionary["FFF24"], LogType.Warn);
                            break;
                        }
                        else
                        {
                            // Copying into an array sized to the received count gives BufferQueue
                            // just the received bytes in its own array. messageData is reused by
                            // the next Read.
                            byte[] buff = new byte[inCount];
                            Array.Copy(messageData, 0, buff, 0, inCount);
                            TestCount = 0;
                            BufferQueue = buff;
                        }
                    }
                }
            }
            catch (ThreadAbortException ex)
            {
                isConnected = false;
                Util.logAndTriggerApiErr(readerName, "FFF22", ex.Message, LogType.Warn);
            }
            catch (SocketException ex)
            {
                isConnected = false;
                Util.logAndTriggerApiErr(readerName, "FFF22", ex.Message, LogType.Warn);
            }
            catch (System.IO.IOException ex)
            {
                isConnected = false;
                Util.logAndTriggerApiErr(readerName, "FFF22", ex.Message, LogType.Warn);
            }
            catch (System.Exception ex)
            {
                isConnected = false;
                Util.logAndTriggerApiErr(readerName, "FFF22", ex.Message, LogType.Warn);
            }
            finally
            {
                // Runs on every exit, so the connection is torn down and closeEvent, if assigned,
                // is signalled before threadIsAlive turns false.
                if (writer != null)
                {
                    writer.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
                if (socket != null)
                {
                    socket.Close();
                }
                isConnected = false;
                if (closeEvent != null) { closeEvent.Set(); }
                threadIsAlive = false;
            }
            Log.Debug(readerName + " RunClient stoped.");
        }

        public override int Send(byte[] data)
        {
            // Returns 0 with no connected socket, the full length after a completed write, and 0
            // for null data or a throwing write. Failures are reported through
            // Util.logAndTriggerApiErr rather than thrown.
            if ((socket == null) || (socket != null && !socket.Connected))
            {
                isConnected = false;
                Util.logAndTriggerApiErr(readerName, "FFF22", "", LogType.Warn);
                return (0);
            }
            int sentCount = 0;
            if (data != null)
            {
                try
                {
                    send(data);
                    sentCount = data.Length;
                }
                catch (System.Exception e)
                {
                    Util.logAndTriggerApiErr(readerName, "FFF21", e.Message, LogType.Error);
                    sentCount = 0;
                }
            }
            else
            {
                Util.logAndTriggerApiErr(readerName, "FFF23", "", LogType.Info);
            }
            return sentCount;
        }
        private void send(byte[] sendMsg)
        {
            try
            {
                // The lock keeps TimerThread heartbeats and caller writes from interleaving on the
                // shared stream.
                lock (lockObj)
                {
                    if (writer != null)
                    {
                        writer.Write(sendMsg, 0, sendMsg.Length);
                    }
                    else
                    {
                        System.Console.WriteLine("socket 异常");
                    }
                }
            }
            catch (SocketException ex)
            {
                throw (ex);
            }
            catch (System.Exception ex)
            {
                throw (ex);
            }

        }
        private int portNum = 7086;
        private string hostName = "192.168.0.210";
        private int localPort;
        private string localIP = "";
        private Thread threadRun;
        private BinaryReader reader;
        private BinaryWriter writer;
        /// <summary>
        /// Incremented by the heartbeat thread and zeroed by RunClient on every receive.
        /// </summary>
        private int TestCount = 0;
        private byte[] inOptionValues;
        private AutoResetEvent closeEvent;
        private object lockObj = new object();

        private volatile bool threadIsAlive;
        private volatile bool threadIsRunning;
        private Thread timerThread; //计时器

    }


}
