// Stand-in for a CRP reader (the device, not rebuilt; also a GRP reader's CRP module), speaking CRP
// as 002_ReaderAPI/src/Protocol/CRP defines it. Frame: AA | type(2; +0x20 and an address byte after
// it on RS485) | length(2) | body | CRC-16 XModem (GXP's); frames with a bad CRC are dropped. Most
// config and query bodies are GXP's, so settings are kept in Device.Settings by GXPSession's
// Configs/Initial tables under the query type that reads them back ("0204", ...); antenna powers
// under "CRP power". Inventory (0x0210, 6B 0x0240) reports the live tags of Device.Tags on the
// chosen antennas until stopped; write, lock and kill act on a tag of the field; upgrade packages
// are acknowledged; the carrier's antenna is kept and the SWR read on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ReaderDevice
{
    public class CRPSession : Session
    {
        private static readonly byte[] Version = { 1, 0, 0, 5 };

        /// <summary>
        /// GXP's config table, with EPC baseband ids past the four its query reads (DR 7, TREXT 8,
        /// which CRP's SetEpcBasebandParameter sends) kept after them, and the trigger frame:
        /// protocol, frame -> 00 protocol frame.
        /// </summary>
        static readonly Dictionary<int, Tuple<int, GXPSession.Store>> Configs = new Dictionary<int, Tuple<int, GXPSession.Store>>(GXPSession.Configs)
        {
            [0x020B] = Tuple.Create(0x020C, (GXPSession.Store)((s, c) =>
            {
                byte[] r = (byte[])s.Clone();
                for (int i = 0; i + 1 < c.Length; i += 2)
                {
                    if (r.Length < c[i]) Array.Resize(ref r, c[i]);
                    r[c[i] - 1] = c[i + 1];
                }
                return r;
            })),
            [0x0902] = Tuple.Create(0x0903, (GXPSession.Store)((s, c) => new byte[] { 0 }.Concat(c).ToArray())),
        };

        /// <summary>
        /// Replies to queries never configured: GXP's, with CRP's keep-time layout and protocol type.
        /// </summary>
        static readonly Dictionary<int, byte[]> Initial = new Dictionary<int, byte[]>(GXPSession.Initial)
        {
            [0x02E1] = new byte[] { 3, 0, 1, 0, 0 },    // antenna keep time 0
            [0x04FA] = new byte[] { 1 },                // CRP
            [0x0903] = new byte[] { 0, 0 },             // no trigger frame
        };

        private byte[] header;
        private int round;

        public CRPSession(Device device, Stream stream) : base(device, stream)
        {
            lock (Device.Settings)
                foreach (var i in Initial)
                    if (!Device.Settings.ContainsKey(i.Key.ToString("X4"))) Device.Settings[i.Key.ToString("X4")] = i.Value;
        }

        protected override void Received()
        {
            while (true)
            {
                while (Buffer.Count > 0 && Buffer[0] != 0xAA) Buffer.RemoveAt(0);
                int at = Buffer.Count > 1 && (Buffer[1] & 0x20) != 0 ? 4 : 3;
                if (Buffer.Count < at + 4) return;
                int n = at + 4 + (Buffer[at] << 8) + Buffer[at + 1];
                if (Buffer.Count < n) return;
                byte[] frame = Buffer.GetRange(0, n).ToArray();
                Buffer.RemoveRange(0, n);
                if (GXPSession.Crc(frame, 1, n - 2) != (frame[n - 2] << 8) + frame[n - 1]) continue;
                header = new byte[at];
                Array.Copy(frame, header, at);
                byte[] body = new byte[n - at - 4];
                Array.Copy(frame, at + 2, body, 0, body.Length);
                Answer(((frame[1] & 0x1F) << 8) + frame[2], body);
            }
        }

        private void Answer(int type, byte[] body)
        {
            byte[] power = Device.Power("CRP power");
            switch (type)
            {
                case 0x0100: // reader info
                case 0x0101: // baseband version
                    Reply(type, Version);
                    break;
                case 0x0202: // power query: antenna, power pairs
                    byte[] pairs = new byte[power.Length * 2];
                    for (int i = 0; i < power.Length; i++) { pairs[2 * i] = (byte)(i + 1); pairs[2 * i + 1] = power[i]; }
                    Reply(type, pairs);
                    break;
                case 0x0201: // power config
                    for (int i = 0; i + 1 < body.Length; i += 2)
                        if (body[i] >= 1 && body[i] <= power.Length) power[body[i] - 1] = body[i + 1];
                    Reply(type, new byte[] { 0 });
                    break;
                case 0x0112: // keep-alive: the serial comes back
                    Reply(type, body);
                    break;
                case 0x0210:
                case 0x0240:
                    Inventory(type, body);
                    break;
                case 0x02FF: // stop
                    round++;
                    Reply(type, new byte[] { 0 });
                    break;
                case 0x0211:
                case 0x0212:
                case 0x0213:
                    lock (Device.Tags) Reply(type, new[] { GXPSession.TagCommand(Device, type, new byte[3].Concat(body).ToArray()) });   // GXP's body with a 4-byte antenna mask
                    break;
                case 0x0400: // firmware and baseband upgrade package: serial(4), data -> serial, result 0
                case 0x0401:
                    Reply(type, body.Take(4).Concat(new byte[] { 0 }).ToArray());
                    break;
                case 0x0500: // carrier: antenna mask, channel -> 0, or 1 when no antenna of its own is in the mask
                    bool own = body[0] != 0 && body[0] < 1 << power.Length;
                    if (own) lock (Device.Settings) Device.Settings["0500"] = body;
                    Reply(type, new[] { (byte)(own ? 0 : 1) });
                    break;
                case 0x0505: // SWR on the carrier's (first) antenna: forward = its power, reflected 0
                    byte mask = (Get("0500") ?? new byte[] { 1 })[0];
                    Reply(type, new[] { power[Enumerable.Range(0, power.Length).First(i => (mask >> i & 1) == 1)], (byte)0 });
                    break;
                default:
                    Tuple<int, GXPSession.Store> config;
                    byte[] kept = Get(type.ToString("X4"));
                    if (Configs.TryGetValue(type, out config))
                    {
                        string key = config.Item1.ToString("X4");
                        lock (Device.Settings) Device.Settings[key] = config.Item2(Get(key) ?? new byte[0], body);
                        Reply(type, new byte[] { 0 });
                    }
                    else if (kept != null) Reply(type, kept);     // a query: what is kept
                    break;
            }
        }

        /// <summary>
        /// Inventory 0x0210: antenna mask, loop [01 LL LL select] [02 x words: TID] [03 ptr(2) words:
        /// user]; 6B inventory 0x0240: antenna mask, loop. Answers 00, then reports each live tag on
        /// those antennas that the select matches; again every 100 ms while loop = 1.
        /// </summary>
        private void Inventory(int type, byte[] b)
        {
            byte[] select = type == 0x0210 ? GXPSession.Block(b, 2) : null;
            int tid = -1, userPtr = 0, user = -1;
            for (int p = select == null ? 2 : 5 + select.Length; type == 0x0210 && p + 2 < b.Length; p += b[p] == 2 ? 3 : 4)
            {
                if (b[p] == 2) tid = b[p + 2];
                if (b[p] == 3) { userPtr = b[p + 1] << 8 | b[p + 2]; user = b[p + 3]; }
            }
            Reply(type, new byte[] { 0 });
            int mine = ++round;
            bool loop = b[1] == 1;
            Repeat(100, () =>
            {
                foreach (Tag t in GXPSession.InField(Device, b[0], select))
                    if (mine == round) Reply(type == 0x0210 ? 0x1200 : 0x1220, type == 0x0210 ? Report(t, tid, userPtr, user) : Report6B(t));
                return loop && mine == round;
            });
        }

        /// <summary>
        /// Tag report 0x1200: EPC length(2), EPC, PC(2), antenna, RSSI record (01, exponent and
        /// mantissa), [03 LL LL TID] [04 LL LL user]; a word count of 0 gives the whole bank.
        /// </summary>
        private byte[] Report(Tag t, int tid, int userPtr, int user)
        {
            var r = new List<byte> { (byte)(t.Epc.Length >> 8), (byte)t.Epc.Length };
            r.AddRange(t.Epc);
            r.AddRange(new byte[] { (byte)(t.Epc.Length << 2), 0, t.Antenna, 1, Rssi(t) });
            if (tid >= 0) GXPSession.Tlv(r, 3, t.Tid.Take(tid == 0 ? t.Tid.Length : tid * 2));
            if (user >= 0) GXPSession.Tlv(r, 4, t.User.Skip(userPtr * 2).Take(user == 0 ? t.User.Length : user * 2));
            return r.ToArray();
        }

        /// <summary>
        /// 6B tag report 0x1220: UID (the first 8 TID bytes), antenna, RSSI record.
        /// </summary>
        private byte[] Report6B(Tag t)
        {
            return t.Tid.Take(8).Concat(new byte[] { t.Antenna, 1, Rssi(t) }).ToArray();
        }

        /// <summary>
        /// The tag's signal as exponent (5 bits) and mantissa (3 bits) of 10^((dBm + 110) / 20).
        /// </summary>
        private byte Rssi(Tag t)
        {
            double x = Math.Pow(10, (Device.Signal("CRP power", t.Antenna) + 110) / 20.0);
            int e = (int)Math.Log(x, 2);
            return (byte)((e << 3) + (int)((x / (1 << e) - 1) * 8));
        }

        private byte[] Get(string key)
        {
            lock (Device.Settings) return Device.Settings.TryGetValue(key, out byte[] v) ? v : null;
        }

        private void Reply(int type, byte[] body)
        {
            int at = header.Length;
            byte[] frame = new byte[at + 4 + body.Length];
            Array.Copy(header, frame, at);
            frame[1] = (byte)((header[1] & 0x20) + (type >> 8));
            frame[2] = (byte)type;
            frame[at] = (byte)(body.Length >> 8);
            frame[at + 1] = (byte)body.Length;
            Array.Copy(body, 0, frame, at + 2, body.Length);
            int crc = GXPSession.Crc(frame, 1, frame.Length - 2);
            frame[frame.Length - 2] = (byte)(crc >> 8);
            frame[frame.Length - 1] = (byte)crc;
            Write(frame);
        }

    }
}
