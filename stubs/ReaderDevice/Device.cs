// Stand-in for the RFID reader hardware, which is a device and is not rebuilt. It listens on
// 127.0.0.1 (or dials in, or serves a serial line) and speaks one of the readers' wire protocols,
// computing every answer from what it is sent and from the tags and settings it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ReaderDevice
{
    /// <summary>
    /// A tag in the stand-in's field.
    /// </summary>
    public class Tag
    {
        public byte[] Epc;
        public byte[] Tid;
        public byte[] User;
        public byte Antenna = 1;
        public bool Killed;
        public bool Locked;
    }

    public partial class Device : IDisposable
    {
        /// <summary>
        /// The protocol spoken: the name of a Session class, e.g. "GXP" for GXPSession.
        /// </summary>
        public readonly string Protocol;
        public readonly List<Tag> Tags = new List<Tag>
        {
            new Tag { Epc = Hex("E20000172211012345678901"), Tid = Hex("E2801105200074CF085A0000"), User = Hex("0102030405060708"), Antenna = 1 },
            new Tag { Epc = Hex("300833B2DDD9014000000002"), Tid = Hex("E2801105200074CF085A0001"), User = Hex("1112131415161718"), Antenna = 2 },
        };
        /// <summary>
        /// Settings as they were last configured, keyed by the protocol's own key.
        /// </summary>
        public readonly Dictionary<string, byte[]> Settings = new Dictionary<string, byte[]>();
        /// <summary>
        /// While set, nothing is answered.
        /// </summary>
        public volatile bool Silent;
        /// <summary>
        /// While set, the checksum of every frame sent is spoilt.
        /// </summary>
        public volatile bool BadChecksum;

        private readonly List<Session> sessions = new List<Session>();
        private TcpListener listener;

        public Device(string protocol)
        {
            Protocol = protocol;
        }

        public static byte[] Hex(string hex)
        {
            byte[] b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return b;
        }

        /// <summary>
        /// The antenna powers kept under key: 30 dBm on four antennas until configured.
        /// </summary>
        public byte[] Power(string key)
        {
            lock (Settings)
            {
                if (!Settings.ContainsKey(key)) Settings[key] = new byte[] { 30, 30, 30, 30 };
                return Settings[key];
            }
        }

        /// <summary>
        /// The signal a tag returns, in dBm: 80 dB below the power (kept under key) of its antenna.
        /// </summary>
        public int Signal(string key, byte antenna)
        {
            byte[] power = Power(key);
            return (antenna <= power.Length ? power[antenna - 1] : power[0]) - 80;
        }

        /// <summary>
        /// Listens on 127.0.0.1 at port (0 picks a free one) and returns the port.
        /// </summary>
        public int Listen(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread accept = new Thread(() =>
            {
                try
                {
                    while (true) Serve(new NetworkStream(listener.AcceptSocket(), true));
                }
                catch (Exception) { }
            }) { IsBackground = true };
            accept.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>
        /// Connects to a host that waits for readers to dial in, and serves that connection.
        /// </summary>
        public void DialIn(string host, int port)
        {
            System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
            client.Connect(host, port);
            Serve(client.GetStream());
        }

        /// <summary>
        /// Serves one link (a socket or a serial line) on its own thread.
        /// </summary>
        public Session Serve(Stream stream)
        {
            Session s = Session.Create(this, stream);
            lock (sessions) sessions.Add(s);
            new Thread(s.Run) { IsBackground = true }.Start();
            return s;
        }

        /// <summary>
        /// The links open now.
        /// </summary>
        public Session[] Sessions
        {
            get { lock (sessions) return sessions.ToArray(); }
        }

        /// <summary>
        /// Drops every open link.
        /// </summary>
        public void Drop()
        {
            lock (sessions)
            {
                foreach (Session s in sessions) s.Close();
                sessions.Clear();
            }
        }

        public void Dispose()
        {
            if (listener != null) listener.Stop();
            if (search != null) search.Close();
            Drop();
        }
    }

    /// <summary>
    /// One link to the host. Subclasses named after the protocol (GXPSession, …) take whole frames
    /// off Buffer and answer them.
    /// </summary>
    public abstract class Session
    {
        protected readonly Device Device;
        protected readonly List<byte> Buffer = new List<byte>();
        private readonly Stream stream;
        private volatile bool closed;

        protected Session(Device device, Stream stream)
        {
            Device = device;
            this.stream = stream;
        }

        public static Session Create(Device device, Stream stream)
        {
            Type t = Type.GetType("ReaderDevice." + device.Protocol + "Session", true);
            return (Session)Activator.CreateInstance(t, device, stream);
        }

        public bool IsClosed { get { return closed; } }

        public void Run()
        {
            byte[] buff = new byte[4096];
            try
            {
                int n;
                while (!closed && (n = stream.Read(buff, 0, buff.Length)) > 0)
                {
                    for (int i = 0; i < n; i++) Buffer.Add(buff[i]);
                    Received();
                }
            }
            catch (Exception) { }
            Close();
        }

        /// <summary>
        /// Takes every whole frame off Buffer and answers it.
        /// </summary>
        protected abstract void Received();

        /// <summary>
        /// Sends a frame unless the device is silent; with BadChecksum the last byte is spoilt.
        /// </summary>
        protected void Write(byte[] frame)
        {
            if (Device.Silent || closed) return;
            if (Device.BadChecksum) frame[frame.Length - 1] ^= 0xFF;
            try
            {
                lock (stream) stream.Write(frame, 0, frame.Length);
            }
            catch (Exception) { Close(); }
        }

        /// <summary>
        /// Runs report on a background thread every interval ms until it returns false or the link
        /// closes.
        /// </summary>
        protected void Repeat(int interval, Func<bool> report)
        {
            new Thread(() =>
            {
                while (!closed && report()) Thread.Sleep(interval);
            }) { IsBackground = true }.Start();
        }

        public virtual void Close()
        {
            closed = true;
            try { stream.Close(); } catch (Exception) { }
        }
    }
}
