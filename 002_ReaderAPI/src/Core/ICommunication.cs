using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace ReaderAPI.Core
{
    /// <summary>
    /// A live link to a reader. Subclasses open the link and queue every received chunk through
    /// BufferQueue; process() splits the chunks into frames with iProcess, hands each reply to the
    /// Send(IMessage, int) that waits for its message ID, raises the other frames as notifications
    /// on their own thread, and raises OnBrokenConnect once the link has dropped.
    /// </summary>
    internal abstract class ICommunication
    {
        protected Socket socket;
        protected string readerName;
        public volatile bool isConnected;
        public IProcess iProcess { get; set; }
        public Thread threadProcess { get; set; }

        public event MsgReceivedHandle OnMsgReceived;
        public event BuffReceivedHandle OnBuffReceived;
        public event BrokenConnetHandle OnBrokenConnect;

        private readonly Queue<byte[]> chunks = new Queue<byte[]>();
        private readonly AutoResetEvent chunkArrived = new AutoResetEvent(false);
        private readonly List<KeyValuePair<IMessage, ManualResetEvent>> pending = new List<KeyValuePair<IMessage, ManualResetEvent>>();

        /// <summary>
        /// Queues one received chunk.
        /// </summary>
        public byte[] BufferQueue
        {
            set
            {
                lock (chunks) chunks.Enqueue(value);
                chunkArrived.Set();
            }
        }

        public abstract bool Open(string connString);
        public abstract void Close();
        /// <summary>
        /// Returns the number of bytes sent.
        /// </summary>
        public abstract int Send(byte[] data);

        /// <summary>
        /// Sends msg; when it expects a reply, waits up to timeout ms for the frame with its message
        /// ID and returns whether it came with a success status.
        /// </summary>
        public bool Send(IMessage msg, int timeout)
        {
            byte[] data = msg.TransmitterData;
            if (!msg.IsReturn) return Send(data) == data.Length;
            var wait = new KeyValuePair<IMessage, ManualResetEvent>(msg, new ManualResetEvent(false));
            lock (pending) pending.Add(wait);
            bool replied = Send(data) == data.Length && wait.Value.WaitOne(timeout);
            lock (pending) pending.Remove(wait);
            return replied && msg.StatusCode == MsgStatusCode.Success;
        }

        /// <summary>
        /// The body of threadProcess.
        /// </summary>
        public void process()
        {
            Thread.CurrentThread.IsBackground = true;
            var notifications = new BlockingCollection<IMessageNotification>();
            Thread notifier = new Thread(() =>
            {
                foreach (IMessageNotification n in notifications.GetConsumingEnumerable())
                {
                    try { OnMsgReceived?.Invoke(n); }
                    catch (System.Exception ex) { Log.Error(readerName + ":" + ex.Message); }
                }
            }) { IsBackground = true };
            notifier.Start();
            bool wasConnected = false;
            try
            {
                while (true)
                {
                    chunkArrived.WaitOne(50);
                    byte[] chunk;
                    while ((chunk = NextChunk()) != null)
                    {
                        iProcess.Parse(chunk, out List<byte[]> frames);
                        if (frames == null) continue;
                        foreach (byte[] frame in frames) Dispatch(frame, notifications);
                    }
                    // Once the link is down, replies still awaited (Disconnect's last message)
                    // are taken before the loop ends.
                    if (isConnected) wasConnected = true;
                    else if (wasConnected && PendingCount() == 0) break;
                }
            }
            finally
            {
                notifications.CompleteAdding();
            }
            OnBrokenConnect?.Invoke(null);
        }

        private int PendingCount()
        {
            lock (pending) return pending.Count;
        }

        private byte[] NextChunk()
        {
            lock (chunks) return chunks.Count > 0 ? chunks.Dequeue() : null;
        }

        private void Dispatch(byte[] frame, BlockingCollection<IMessageNotification> notifications)
        {
            try
            {
                OnBuffReceived?.Invoke(frame);
                uint id = iProcess.GetMessageID(frame);
                lock (pending)
                {
                    int i = pending.FindIndex(p => p.Key.MessageID == id);
                    if (i >= 0)
                    {
                        pending[i].Key.ReceivedData = frame;
                        pending[i].Value.Set();
                        pending.RemoveAt(i);
                        return;
                    }
                }
                IMessageNotification n = iProcess.ParseMessageNotification(frame);
                if (n != null) notifications.Add(n);
            }
            catch (System.Exception ex)
            {
                Log.Error(readerName + ":" + ex.Message);
            }
        }
    }
}
