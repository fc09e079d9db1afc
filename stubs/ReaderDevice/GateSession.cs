// Stand-in for an access gate's controller speaking GRP (EA | len(2) = n-3 | addr | type | body |
// sum, the two's complement of the byte sum). What the GRP reader answers it answers the same way
// (GRPSession: configs kept and returned by their queries, clock, defaults, upgrade, restart, GPO/GPI
// and GPI triggers); besides, it keeps a tag whitelist, confirms the link, and reports tags while
// inventorying, and people walking through (IR beams, in/out counts, buffered records). Its reader
// modules are of the type it is set to (0xF9; LRP until then), and 0xA1 frames are passed through
// to the GXPSession, CRPSession, LRPSession or RRPSession at their address as the GRP reader does. LRP modules
// need no trigger frame: the query for 3 or 4 answers the gate's own inventory until one is set.
// new Device("Gate").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ReaderDevice
{
    public class GateSession : GRPSession
    {
        /// <summary>
        /// The reader's defaults, and the gate's own.
        /// </summary>
        static readonly Dictionary<string, byte[]> GateDefaults = new Dictionary<string, byte[]>(Initial)
        {
            ["FA"] = new byte[] { 2 },                                   // LRP modules
            ["53"] = new byte[] { 0, 1, 1, 0, 1, 2, 3, 0, 1, 2, 3 },     // readers 1 and 2, antennas 0-3
            ["56"] = new byte[] { 2, 5 },                                // IR delay 2 s, keep 5 s
            ["5D"] = new byte[13],                                       // people: all, in, out, display
            ["5F"] = new byte[] { 2, 0 },                                // no buffering
        };
        private volatile bool inventory;
        private uint antennas, link = 0x10000;
        private int runs;
        private ushort recordNo;
        private readonly List<byte[]> records = new List<byte[]>();

        public GateSession(Device device, Stream stream) : base(device, stream)
        {
            Repeat(30000, () => { Reply(0xF3, Be(link++, 4)); return true; });
        }

        protected override Dictionary<string, byte[]> Defaults { get { return GateDefaults; } }

        /// <summary>
        /// The reply body to one command, or null for none; what the reader answers as it does.
        /// </summary>
        protected override byte[] Answer(byte type, byte[] b)
        {
            Dictionary<string, byte[]> s = Device.Settings;
            lock (s)
            {
                switch (type)
                {
                    case 0x57:  // manual inventory: start [ant(4) loop …] or stop
                        inventory = b.Length > 0 && b[0] == 1;
                        antennas = b.Length >= 5 ? (uint)((b[1] << 24) | (b[2] << 16) | (b[3] << 8) | b[4]) : 0xFFFFFFFF;
                        int run = ++runs;
                        if (inventory) Repeat(100, () => Report(run));
                        return null;
                    case 0xF3:  // the host's echo of our confirm, or its own to echo back
                        if (b.Length == 4 && Be(b, 0, 4) == link - 1) { s["F3"] = b; return null; }
                        return Cat(Ok, b);
                    case 0xB0:  // tag add: len EPC uidLen UID status
                        s["tag:" + Hex(b.Skip(1).Take(b[0]))] = new[] { b[b[0] + b[b[0] + 1] + 2] };
                        return new[] { Ok };
                    case 0xB1:  // tag update: flag len tag status (flag 0 exact, 1 prefix)
                    case 0xB2:  // tag delete: flag len tag (flag 2 all)
                    case 0xB3:  // tag clean
                        string tag = type == 0xB3 || b[0] == 2 ? "tag:" : "tag:" + Hex(b.Skip(2).Take(b[1]));
                        string[] hit = s.Keys.Where(k => k.StartsWith("tag:") && (type == 0xB3 || b[0] > 0 ? k.StartsWith(tag) : k == tag)).ToArray();
                        foreach (string k in hit)
                            if (type == 0xB1) s[k] = new[] { b[b[1] + 2] }; else s.Remove(k);
                        return new[] { hit.Length > 0 || type == 0xB3 ? Ok : Fail };
                    case 0x5C:  // people counts: flag value(4) ×3, flag display; flagged fields are set
                        for (int i = 0; i < 4; i++)
                            if (b[i * 5] == 1) Array.Copy(b, i * 5 + 1, s["5D"], i * 4, i < 3 ? 4 : 1);
                        return new[] { Ok };
                    case 0x5F:  // buffer mode and the records held
                        return Cat(Ok, s["5F"][0], Be((uint)records.Count, 2));
                    case 0x60:  // a buffered record acknowledged: drop it, upload the next
                        records.RemoveAll(r => r[0] == b[1] && r[1] == b[2]);
                        if (records.Count > 0) Reply(0x60, records[0]);
                        return null;
                    case 0x69:  // trigger frame 3 or 4 of LRP modules, never set: the gate's own inventory, 0x57 start
                        if (b[0] >= 3 && b[0] <= 4 && s["FA"][0] == 2 && !s.ContainsKey("69:" + b[0])) return Cat(Ok, b[0], 0x57, 1);
                        break;
                    case 0xA1:  // pass-through to the module of the type set (GXP, set as 4, passes through as 00) at address b[1]
                        Module(s["FA"][0] == 4 ? (byte)0 : s["FA"][0], b[1]).Feed(b.Skip(4).ToArray());
                        return null;
                }
            }
            return base.Answer(type, b);
        }

        /// <summary>
        /// One round of tag reports 0xA3 for the tags on the antennas inventoried.
        /// </summary>
        private bool Report(int run)
        {
            if (!inventory || run != runs) return false;
            foreach (Tag t in Device.Tags.ToArray())
                if ((antennas >> (t.Antenna - 1) & 1) == 1)
                    Reply(0xA3, Cat(Be((uint)t.Epc.Length, 2), t.Epc, Read(t)));
            return true;
        }

        /// <summary>
        /// What follows a tag's EPC in a report: PC, antenna, RSSI in tenths, state 0, TID block.
        /// </summary>
        private static byte[] Read(Tag t)
        {
            return Cat(Be((uint)t.Epc.Length << 10, 2), t.Antenna, Be((uint)(-500 - 50 * t.Antenna), 2), 0, 3, Be((uint)t.Tid.Length, 2), t.Tid);
        }

        /// <summary>
        /// Someone carrying the tags in the field walks through: the IR beams report it, the people
        /// counts go up and are reported, and with buffering on each tag is kept as a record 0x60
        /// and uploaded one at a time, each after the last is acknowledged.
        /// </summary>
        public void Walk(bool inward)
        {
            byte[] counts;
            bool idle;
            lock (Device.Settings)
            {
                counts = Device.Settings["5D"];
                foreach (int i in new[] { 0, inward ? 4 : 8 })
                    Array.Copy(Be(Be(counts, i, 4) + 1, 4), 0, counts, i, 4);
                idle = records.Count == 0;
                if (Device.Settings["5F"][0] == 1)
                    foreach (Tag t in Device.Tags)
                        records.Add(Cat(Be(++recordNo, 2), Clock().Take(4), 1, inward ? 1 : 2,
                            Be((uint)t.Epc.Length, 2), t.Epc, Read(t)));
                counts = Cat(counts.Take(12).ToArray(), inward ? 1 : 2);
            }
            Reply(0x5A, inward ? new byte[] { 1, 0 } : new byte[] { 0, 1 });
            Reply(0x5B, counts);
            Reply(0x5A, new byte[] { 0, 0 });
            lock (Device.Settings)
                if (idle && records.Count > 0) Reply(0x60, records[0]);
        }

        private static string Hex(IEnumerable<byte> b)
        {
            return BitConverter.ToString(b.ToArray()).Replace("-", "");
        }
    }
}
