// Stand-in for a GRP reader (frames EA | length | address | type | body | checksum making the byte
// sum 0) with reader sub-modules. It answers the native GRP commands as 002_ReaderAPI/src/Protocol/GRP
// reads them, for the reader and for the gate (GateSession) alike: each config is kept in
// Device.Settings and returned by its query (Configs; Initial until configured); the antenna powers
// (0x40/0x41); manual inventory (0x57) reporting the device's tags as 0xA3 until stopped; write,
// lock and kill (0x45-0x47) acting on the held tags as GXPSession does; GPO and GPI levels, and a
// GPI trigger held for a port that starts and stops reading (Gpi, reported 0x67 and 0x6A); SWR and
// RF signal tests (a sweep reported as 0xA6) from the antenna powers; a clock set and read (0xF1/0xF2) that moves on with
// time; default parameters (0xF8) putting back what it started with; an upgrade package
// acknowledged (0xFB); a restart (0xF0) that drops the link, the next one being taken as before.
// Pass-through frames (0xA1) go to a GXP, CRP, LRP or RRP sub-module, a GXPSession, CRPSession,
// LRPSession or RRPSession on the same device, whose replies it wraps the same way. Unknown types stay unanswered.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ReaderDevice
{
    public class GRPSession : Session
    {
        protected const byte Ok = 0, Fail = 1;
        static readonly Func<byte[], byte[]> Same = b => b, Rest = b => b.Skip(1).ToArray();

        /// <summary>
        /// Frequency 0x43: addr region auto 00 count list -> 01 (by region) region auto 00 count
        /// list; addr band 00 00 then start end (by index) or spacing count start(3) (custom band
        /// 04; TEST band FF by region) -> 02 band start end | 02 04 … | 01 FF ….
        /// </summary>
        static readonly Func<byte[], byte[]> Frequency = b => b[1] != 0xFF && b[4] == b.Length - 5
            ? Cat(1, b.Skip(1)) : Cat(b[1] == 0xFF ? 1 : 2, b[1], b.Skip(4));

        /// <summary>
        /// Config type → the query type whose reply it sets, and how the config body becomes that
        /// reply after its result byte. Config-only commands keep their body under their own type.
        /// Settings hold them under the query type in hex, with ":" and the key bytes for Keyed.
        /// </summary>
        static readonly Dictionary<int, Tuple<int, Func<byte[], byte[]>>> Configs = new Dictionary<int, Tuple<int, Func<byte[], byte[]>>>
        {
            { 0xF4, Tuple.Create(0xF5, Same) },     // MAC
            { 0xF6, Tuple.Create(0xF7, Same) },     // IP, mask, gateway (4 bytes each), port (2)
            { 0xF9, Tuple.Create(0xFA, Same) },     // module type
            { 0x80, Tuple.Create(0x81, Same) },     // reader address
            { 0x4A, Tuple.Create(0x4B, Same) },     // Wiegand: enable format content 01 width(2) 02 interval(2)
            { 0x4C, Tuple.Create(0x4D, (Func<byte[], byte[]>)(b => new[] { b[1], b[3], b[4] })) },  // idle: 01 mode 01 time(2)
            { 0x4E, Tuple.Create(0x4F, Rest) },     // keep times: address, 01 time(2) [02 time(2)]
            { 0xB8, Tuple.Create(0xB9, Same) },     // device code: length, ASCII
            { 0xBA, Tuple.Create(0xBB, Same) },     // EPC filter: mode length rssi text interval(2)
            { 0x10, Tuple.Create(0x11, Rest) },     // power adjust: subband power offset state
            { 0x14, Tuple.Create(0x15, (Func<byte[], byte[]>)(b => new[] { b[1] })) },  // RSSI adjust(2): read from the result byte on
            { 0x43, Tuple.Create(0x44, Frequency) },
            { 0x50, Tuple.Create(0x51, Same) },     // EAS
            { 0x52, Tuple.Create(0x53, Same) },     // work reader flags
            { 0x55, Tuple.Create(0x56, Same) },     // IR delay, keep
            { 0x58, Tuple.Create(0x59, Same) },     // inventory mode: address mode session target repeat Q rate
            { 0x5E, Tuple.Create(0x5F, Same) },     // buffer mode
            { 0x61, Tuple.Create(0x62, Same) },     // reader client
            { 0x65, Tuple.Create(0x66, Same) },     // GPI trigger: port start stop delay(2) keep(2) autostop
            { 0x68, Tuple.Create(0x69, Same) },     // trigger frame: protocol, frame
            { 0x3F, Tuple.Create(0x3F, Same) },     // port count
            { 0x18, Tuple.Create(0x18, Same) },     // rotation: speed angle(2)
            { 0x48, Tuple.Create(0x48, Same) },     // carrier: 01 antennas(4) channel
        };

        /// <summary>
        /// Queries keyed by their first bytes: power adjust (subband, power), inventory mode
        /// (address), GPI trigger (port), trigger frame (protocol).
        /// </summary>
        static readonly Dictionary<int, int> Keyed = new Dictionary<int, int> { { 0x11, 2 }, { 0x59, 1 }, { 0x66, 1 }, { 0x69, 1 } };

        /// <summary>
        /// What the queries answer after their result byte until configured.
        /// </summary>
        protected static readonly Dictionary<string, byte[]> Initial = new Dictionary<string, byte[]>
        {
            { "7F", Encoding.ASCII.GetBytes("1.2") },                         // baseband version
            { "FE", Encoding.ASCII.GetBytes("V1.0") },                        // controller version
            { "F7", new byte[] { 127, 0, 0, 1, 255, 0, 0, 0, 127, 0, 0, 1, 0x23, 0x82 } },   // port 9090
            { "FA", new byte[] { 6 } },                                       // GRP
            { "81", new byte[] { 1 } },
            { "4B", new byte[] { 0, 0, 0, 1, 0, 0, 2, 0, 0 } },
            { "4D", new byte[] { 0, 0, 0 } },
            { "4F", new byte[] { 1, 0, 0 } },
            { "B9", Cat(4, Encoding.ASCII.GetBytes("0001")) },
            { "BB", new byte[5] },
            { "15", new byte[] { 0 } },
            { "44", new byte[] { 1, 3, 0, 0, 4, 0, 1, 2, 3 } },               // FCC, channels 0-3
            { "59:1", new byte[] { 1, 0, 1, 0, 1, 4, 2 } },
        };

        static readonly DateTime Epoch = new DateTime(1970, 1, 1);
        private readonly Dictionary<int, SubLink> modules = new Dictionary<int, SubLink>();
        private int round;

        public GRPSession(Device device, Stream stream) : base(device, stream)
        {
            Default(false);
        }

        /// <summary>
        /// The settings this device starts with.
        /// </summary>
        protected virtual Dictionary<string, byte[]> Defaults { get { return Initial; } }

        /// <summary>
        /// Puts the defaults into Settings: all of them, or those not kept yet.
        /// </summary>
        private void Default(bool all)
        {
            lock (Device.Settings)
                foreach (var d in Defaults)
                    if (all || !Device.Settings.ContainsKey(d.Key)) Device.Settings[d.Key] = (byte[])d.Value.Clone();
        }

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
        /// Answers one whole frame with a good checksum, to the address it came with.
        /// </summary>
        protected virtual void Answer(byte[] frame)
        {
            byte[] reply = Answer(frame[4], Slice(frame, 5, frame.Length - 6));
            if (reply != null) Reply(frame[4], reply, frame[3]);
            if (frame[4] == 0xF0) Close();      // restarting: the link drops
        }

        /// <summary>
        /// The reply body to one command, or null for none.
        /// </summary>
        protected virtual byte[] Answer(byte type, byte[] body)
        {
            Dictionary<string, byte[]> s = Device.Settings;
            byte[] v;
            switch (type)
            {
                case 0x40: // power list: 01, count, powers
                    lock (s) s["GRP power"] = Slice(body, 2, body[1]);
                    return new[] { Ok };
                case 0x41:
                    return Cat(Ok, Device.Power("GRP power"));
                case 0x57: // manual inventory: start, [antenna mask (4), loop]
                    int mine = ++round;
                    if (body[0] == 0) return new[] { Ok };
                    long mask = body.Length >= 6 ? ((long)body[1] << 24) + (body[2] << 16) + (body[3] << 8) + body[4] : 0xFFFFFFFF;
                    bool loop = body.Length < 6 || body[5] == 1;
                    Repeat(100, () =>
                    {
                        if (mine != round) return false;
                        foreach (Tag t in Device.Tags)
                            if (!t.Killed && (mask & (1L << (t.Antenna - 1))) != 0) Report(t);
                        return loop;
                    });
                    return new[] { Ok };
                case 0x45: // write, lock, kill: 01, then the body of GXP's 0x0211-0x0213
                case 0x46:
                case 0x47:
                    lock (Device.Tags) return new[] { GXPSession.TagCommand(Device, 0x0211 + type - 0x45, Slice(body, 1, body.Length - 1)) };
                case 0x49: // SWR: 01 antennas(4) channel -> forward (the antenna's power), backward (none), calculation 1
                    byte[] power = Device.Power("GRP power");
                    return new byte[] { Ok, power[Math.Min(Antenna(body, 1), power.Length) - 1], 0, 1 };
                case 0x12: // RF signal: antennas(4) channel -> frequency (kHz, channels 500 kHz apart from 902.75 MHz), its tags' signal (dBm)
                    return Cat(Ok, Be((uint)(902750 + 500 * body[4]), 4), (byte)Device.Signal("GRP power", Antenna(body, 0)));
                case 0x13: // RF signal sweep: antennas(4) start(2) end(2) loop -> started, then reports 0xA6: 00 and per
                           // channel 00 frequency (MHz, 2) the antenna's power; again every 100 ms while loop, until stopped
                    int run = ++round;
                    byte[] sweep = { 0 }, powers = Device.Power("GRP power");
                    for (uint c = Be(body, 4, 2); c <= Be(body, 6, 2); c++)
                        sweep = Cat(sweep, 0, Be((902750 + 500 * c) / 1000, 2), powers[Math.Min(Antenna(body, 0), powers.Length) - 1]);
                    Repeat(100, () =>
                    {
                        if (run == round) Reply(0xA6, sweep);
                        return body[8] == 1 && run == round;
                    });
                    return new[] { Ok };
                case 0x63: // GPO: port level
                    lock (s) s["gpo:" + body[0]] = new[] { body[1] };
                    return new[] { Ok };
                case 0x64: // GPI level of a port
                    lock (s) return new[] { Ok, body[0], s.TryGetValue("gpi:" + body[0], out v) ? v[0] : (byte)0 };
                case 0xF0: // restart
                    return new[] { Ok };
                case 0xF1: // clock set: seconds since 1970 (4), microseconds (4); kept as its lead on the host's clock
                    lock (s) s["clock"] = BitConverter.GetBytes((Epoch.AddSeconds(Be(body, 0, 4)).AddTicks(Be(body, 4, 4) * 10L) - DateTime.UtcNow).Ticks);
                    return new[] { Ok };
                case 0xF2:
                    return Cat(Ok, Clock());
                case 0xF8: // default parameters: what was configured gives way to what it started with
                    lock (s)
                        foreach (string k in s.Keys.ToArray())
                            if (k == "GRP power" || Configs.Values.Any(c => k.Split(':')[0] == c.Item1.ToString("X2"))) s.Remove(k);
                    Default(true);
                    return new[] { Ok };
                case 0xFB: // upgrade package: serial(4), data -> serial, accepted
                    return Cat(Ok, body.Take(4), Ok);
                case 0xA1: // pass-through: protocol (00 GXP, 01 CRP, 02 LRP, 03 RRP), module address, 00 00, frame
                    Module(body[0], body[1]).Feed(Slice(body, 4, body.Length - 4));
                    return null;
            }
            lock (s)
            {
                Tuple<int, Func<byte[], byte[]>> config;
                if (Configs.TryGetValue(type, out config))
                {
                    s[Key(config.Item1, body)] = config.Item2(body);
                    return new[] { type == 0x80 ? (byte)0x10 : Ok };  // the address config reads 0x10 as done
                }
                if (s.TryGetValue(Key(type, body), out v)) return Cat(Ok, v);
                return Configs.Values.Any(c => c.Item1 == type) ? new[] { Fail } : null;
            }
        }

        private static string Key(int query, byte[] b)
        {
            int n;
            Keyed.TryGetValue(query, out n);
            return query.ToString("X2") + string.Concat(b.Take(n).Select(x => ":" + x));
        }

        /// <summary>
        /// The highest antenna of the mask at that offset.
        /// </summary>
        private static byte Antenna(byte[] b, int at)
        {
            return (byte)Convert.ToString(GXPSession.Int(b, at), 2).Length;
        }

        /// <summary>
        /// The device's clock: seconds since 1970 (4) and microseconds (4), moved by the last set.
        /// </summary>
        protected byte[] Clock()
        {
            byte[] lead;
            lock (Device.Settings) Device.Settings.TryGetValue("clock", out lead);
            TimeSpan t = DateTime.UtcNow.AddTicks(lead == null ? 0 : BitConverter.ToInt64(lead, 0)) - Epoch;
            return Cat(Be((uint)t.TotalSeconds, 4), Be((uint)(t.Ticks % 10000000 / 10), 4));
        }

        /// <summary>
        /// A GPI port changes level: the state report 0x67 says whether it meets the port's trigger
        /// start; at the trigger's start level reading starts, at its stop level it stops, each
        /// told by 0x6A (port, 0 start / 1 stop).
        /// </summary>
        public void Gpi(byte port, byte level)
        {
            byte[] trigger;
            lock (Device.Settings)
            {
                Device.Settings["gpi:" + port] = new[] { level };
                Device.Settings.TryGetValue("66:" + port, out trigger);
            }
            bool start = trigger != null && trigger[1] == level;
            Reply(0x67, Cat(port, start ? 1 : 0, level, Clock()));
            if (!start && (trigger == null || trigger[2] != level)) return;
            Reply(0x6A, new[] { port, (byte)(start ? 0 : 1) });
            Answer(0x57, start ? new byte[] { 1, 0xFF, 0xFF, 0xFF, 0xFF, 1 } : new byte[] { 0 });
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
        /// The link to the sub-module of that protocol (00 GXP, 01 CRP, 02 LRP, 03 RRP) at that address.
        /// </summary>
        protected SubLink Module(byte protocol, byte address)
        {
            SubLink link;
            lock (modules)
            if (!modules.TryGetValue(protocol << 8 | address, out link))
            {
                link = new SubLink(frame => Reply(0xA1, Concat(new byte[] { protocol, address, 0, 0 }, frame)));
                Session s = protocol == 0 ? new GXPSession(Device, link) : protocol == 1 ? (Session)new CRPSession(Device, link) : protocol == 3 ? new RRPSession(Device, link) : new LRPSession(Device, link);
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

        protected static byte[] Be(uint v, int n)
        {
            return Enumerable.Range(0, n).Select(i => (byte)(v >> (8 * (n - 1 - i)))).ToArray();
        }

        protected static uint Be(byte[] b, int at, int n)
        {
            return b.Skip(at).Take(n).Aggregate(0u, (v, x) => v << 8 | x);
        }

        /// <summary>
        /// Bytes, numbers (one byte each) and byte sequences, joined.
        /// </summary>
        protected static byte[] Cat(params object[] parts)
        {
            List<byte> f = new List<byte>();
            foreach (object p in parts)
                if (p is IEnumerable<byte>) f.AddRange((IEnumerable<byte>)p); else f.Add(Convert.ToByte(p));
            return f.ToArray();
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
