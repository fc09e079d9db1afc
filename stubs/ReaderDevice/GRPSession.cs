// Stand-in for a GRP reader (frames EA | length | address | type | body | checksum making the byte
// sum 0) with reader sub-modules: answers its own version queries (0x7F, 0xFE), keeps its antenna
// powers (0x40/0x41), runs manual inventory (0x57) reporting the device's tags as 0xA3 until
// stopped, and hands pass-through frames (0xA1) to a CRP, LRP or RRP sub-module, a CRPSession,
// LRPSession or RRPSession on the same device, whose replies it wraps the same way.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ReaderDevice
{
    public class GRPSession : Session
    {
        private readonly Dictionary<int, SubLink> modules = new Dictionary<int, SubLink>();
        private int round;

        public GRPSession(Device device, Stream stream) : base(device, stream) { }

        protected override void Received()
        {
            while (true)
            {
                int start = Buffer.IndexOf(0xEA);
                Buffer.RemoveRange(0, start < 0 ? Buffer.Count : start);
                if (Buffer.Count < 3 || Buffer.Count < (Buffer[1] << 8) + Buffer[2] + 3) return;
                byte[] frame = Buffer.GetRange(0, (Buffer[1] << 8) + Buffer[2] + 3).ToArray();
                int sum = 0;
                foreach (byte b in frame) sum += b;
                if ((sum & 0xFF) != 0 || frame.Length < 6) { Buffer.RemoveAt(0); continue; }
                Buffer.RemoveRange(0, frame.Length);
                Answer(frame);
            }
        }

        /// <summary>
        /// Answers one whole frame with a good checksum.
        /// </summary>
        protected virtual void Answer(byte[] frame)
        {
            Answer(frame[4], Slice(frame, 5, frame.Length - 6));
        }

        private void Answer(byte type, byte[] body)
        {
            switch (type)
            {
                case 0x7F: // baseband version
                    Reply(type, Concat(new byte[] { 0 }, Encoding.ASCII.GetBytes("1.2")));
                    break;
                case 0xFE: // controller version
                    Reply(type, Concat(new byte[] { 0 }, Encoding.ASCII.GetBytes("V1.0")));
                    break;
                case 0x40: // power list: 01, count, powers
                    Device.Settings["GRP power"] = Slice(body, 2, body[1]);
                    Reply(type, new byte[] { 0 });
                    break;
                case 0x41:
                    Reply(type, Concat(new byte[] { 0 }, Device.Power("GRP power")));
                    break;
                case 0x52: // work reader flags
                    Reply(type, new byte[] { 0 });
                    break;
                case 0x57: // manual inventory: start, [antenna mask (4), loop]
                    Reply(type, new byte[] { 0 });
                    int mine = ++round;
                    if (body[0] == 0) break;
                    long mask = body.Length >= 6 ? ((long)body[1] << 24) + (body[2] << 16) + (body[3] << 8) + body[4] : 0xFFFFFFFF;
                    bool loop = body.Length < 6 || body[5] == 1;
                    Repeat(100, () =>
                    {
                        if (mine != round) return false;
                        foreach (Tag t in Device.Tags)
                            if (!t.Killed && (mask & (1L << (t.Antenna - 1))) != 0) Report(t);
                        return loop;
                    });
                    break;
                case 0xA1: // pass-through: protocol (01 CRP, 02 LRP, 03 RRP), module address, 00 00, frame
                    Module(body[0], body[1]).Feed(Slice(body, 4, body.Length - 4));
                    break;
            }
        }

        /// <summary>
        /// Tag report 0xA3: EPC length, EPC, CRC (not kept), antenna, RSSI (1/10 dBm), state 0.
        /// </summary>
        private void Report(Tag t)
        {
            int rssi = Device.Signal("GRP power", t.Antenna) * 10;
            Reply(0xA3, Concat(new byte[] { 0, (byte)t.Epc.Length }, t.Epc,
                new byte[] { 0, 0, t.Antenna, (byte)(rssi >> 8), (byte)rssi, 0 }));
        }

        protected void Reply(byte type, byte[] body, byte address = 0xFF)
        {
            byte[] frame = Concat(new byte[] { 0xEA, (byte)((body.Length + 3) >> 8), (byte)(body.Length + 3), address, type }, body, new byte[1]);
            int sum = 0;
            foreach (byte b in frame) sum += b;
            frame[frame.Length - 1] = (byte)-sum;
            Write(frame);
        }

        /// <summary>
        /// The link to the sub-module of that protocol (01 CRP, 02 LRP, 03 RRP) at that address.
        /// </summary>
        protected SubLink Module(byte protocol, byte address)
        {
            SubLink link;
            lock (modules)
            if (!modules.TryGetValue(protocol << 8 | address, out link))
            {
                link = new SubLink(frame => Reply(0xA1, Concat(new byte[] { protocol, address, 0, 0 }, frame)));
                Session s = protocol == 1 ? (Session)new CRPSession(Device, link) : protocol == 3 ? new RRPSession(Device, link) : new LRPSession(Device, link);
                modules[protocol << 8 | address] = link;
                new System.Threading.Thread(s.Run) { IsBackground = true }.Start();
            }
            return link;
        }

        public override void Close()
        {
            base.Close();
            lock (modules) foreach (SubLink link in modules.Values) link.Close();
        }

        private static byte[] Slice(byte[] b, int start, int length)
        {
            byte[] r = new byte[length];
            Array.Copy(b, start, r, 0, length);
            return r;
        }

        private static byte[] Concat(params byte[][] parts)
        {
            List<byte> r = new List<byte>();
            foreach (byte[] p in parts) r.AddRange(p);
            return r.ToArray();
        }

        /// <summary>
        /// The line between the reader and a sub-module: the module reads what Feed hands it, and
        /// what it writes goes to send.
        /// </summary>
        protected class SubLink : Stream
        {
            private readonly BlockingCollection<byte[]> incoming = new BlockingCollection<byte[]>();
            private readonly Action<byte[]> send;
            private byte[] pending = new byte[0];
            private int offset;

            public SubLink(Action<byte[]> send) { this.send = send; }

            public void Feed(byte[] frame) { incoming.Add(frame); }

            public override int Read(byte[] buffer, int index, int count)
            {
                if (offset == pending.Length)
                {
                    if (!incoming.TryTake(out pending, -1)) return 0;
                    offset = 0;
                }
                int n = Math.Min(count, pending.Length - offset);
                Array.Copy(pending, offset, buffer, index, n);
                offset += n;
                return n;
            }

            public override void Write(byte[] buffer, int index, int count) { send(Slice(buffer, index, count)); }
            public override void Close() { incoming.CompleteAdding(); }
            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() { }
            public override long Seek(long o, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
        }
    }
}
