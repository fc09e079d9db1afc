// Stand-in for an RRP reader (frames A5 5A | length of the whole frame | type | body | XOR | 0D 0A;
// a reply carries the request's type + 1): answers the firmware version query, keeps read and
// write power per antenna, the antenna mask and the EPC+TID mode, keeps the configs it is sent
// (Device.Settings "RRP " + config type) and answers their queries from them, runs inventory
// (single, or reporting the tags of the device's list on the chosen antennas until stopped), reads,
// writes, locks and kills the tags (GXPSession's memory banks), and drops the link after
// acknowledging a reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ReaderDevice
{
    public class RRPSession : Session
    {
        private static readonly byte[] Version = { 1, 2, 3 };
        private int antennas = 1;
        private bool withTid;
        private int round;

        /// <summary>
        /// Configs before any is sent: no frequency list; Gen2 auto Q starting at 4 (0-15), session 1;
        /// area FCC; baseband rate 2; GPIO levels all low.
        /// </summary>
        static readonly Dictionary<byte, byte[]> Initial = new Dictionary<byte, byte[]>
        {
            { 0x14, new byte[] { 0 } },
            { 0x20, new byte[] { 0x01, 0x40, 0xF0, 0x10, 0, 0, 0, 0 } },
            { 0x2C, new byte[] { 0, 0x08 } },
            { 0x52, new byte[] { 0, 0, 2 } },
            { 0x46, new byte[] { 0 } },
        };

        public RRPSession(Device device, Stream stream) : base(device, stream)
        {
            lock (Device.Settings)
                foreach (var i in Initial)
                    if (!Device.Settings.ContainsKey("RRP " + i.Key.ToString("X2"))) Device.Settings["RRP " + i.Key.ToString("X2")] = i.Value;
        }

        protected override void Received()
        {
            while (true)
            {
                while (Buffer.Count > 1 && (Buffer[0] != 0xA5 || Buffer[1] != 0x5A)) Buffer.RemoveAt(0);
                if (Buffer.Count < 4) return;
                int n = (Buffer[2] << 8) + Buffer[3];
                if (n < 8) { Buffer.RemoveAt(0); continue; }
                if (Buffer.Count < n) return;
                byte[] frame = Buffer.GetRange(0, n).ToArray();
                Buffer.RemoveRange(0, n);
                if (Xor(frame) != frame[n - 3] || frame[n - 2] != 0x0D || frame[n - 1] != 0x0A) continue;
                byte[] body = new byte[n - 8];
                Array.Copy(frame, 5, body, 0, body.Length);
                Answer(frame[4], body);
            }
        }

        private void Answer(byte type, byte[] body)
        {
            byte[] power = Power();
            byte reply = (byte)(type + 1);
            switch (type)
            {
                case 0x02: // firmware version
                    Reply(reply, Version);
                    break;
                case 0x10: // power config: flags, antenna, read power, write power (1/100 dBm)
                    if (body[1] >= 1 && body[1] * 4 <= power.Length) Array.Copy(body, 2, power, body[1] * 4 - 4, 4);
                    Reply(reply, new byte[] { 1 });
                    break;
                case 0x12: // power query: flags, then antenna, read power, write power
                    byte[] list = new byte[1 + power.Length / 4 * 5];
                    for (int a = 0; a < power.Length / 4; a++)
                    {
                        list[1 + a * 5] = (byte)(a + 1);
                        Array.Copy(power, a * 4, list, 2 + a * 5, 4);
                    }
                    Reply(reply, list);
                    break;
                case 0x28: // antenna mask
                    antennas = (body[1] << 8) + body[2];
                    Reply(reply, new byte[] { 1 });
                    break;
                case 0x2A: // antenna mask query
                    Reply(reply, new[] { (byte)(antennas >> 8), (byte)antennas });
                    break;
                case 0x70: // EPC+TID inventory
                    withTid = body[1] == 1;
                    Reply(reply, new byte[] { 1 });
                    break;
                case 0x72: // EPC+TID inventory query
                    Reply(reply, new byte[] { 1, (byte)(withTid ? 1 : 0) });
                    break;
                case 0x82: // inventory, count rounds (0: until stopped)
                    int mine = ++round, rounds = (body[0] << 8) + body[1];
                    Repeat(100, () =>
                    {
                        if (mine != round) return false;
                        foreach (Tag t in InField()) Report(reply, t);
                        return --rounds != 0;
                    });
                    break;
                case 0x8C: // stop
                    round++;
                    Reply(reply, new byte[] { 1 });
                    break;
                case 0x80: // single inventory: the first tag in the field, or 00 when there is none
                    Tag first = InField().FirstOrDefault();
                    if (first != null) Report(reply, first);
                    else Reply(reply, new byte[] { 0 });
                    break;
                case 0x14: // frequency list: count, 3 bytes (kHz) each
                case 0x20: // Gen2 parameters, 8 bytes
                case 0x2C: // frequency area: save flag, area code
                case 0x52: // baseband rate: save flag, 0, rate
                case 0x58: // IP: remote and own address and port, gateway, mode (no query)
                case 0x66: // serial baud code (no query)
                    Keep(type, body);
                    Reply(reply, new byte[] { 1 });
                    break;
                case 0x16: // frequency list and Gen2 parameters as configured
                case 0x22:
                    Reply(reply, Kept(type - 2));
                    break;
                case 0x2E: // area, baseband rate: 01, then the config without its save flag
                case 0x54:
                    Reply(reply, new byte[] { 1 }.Concat(Kept(type - 2).Skip(1)).ToArray());
                    break;
                case 0x46: // GPIO: port mask, levels of those ports (kept: the levels of ports 1-8)
                    Keep(type, new[] { (byte)(Kept(type)[0] & ~body[0] | body[1] & body[0]) });
                    Reply(reply, new byte[] { 1 });
                    break;
                case 0x48: // GPIO query: port mask -> 01, mask, levels; outputs 1-4 are wired to inputs 5-8
                    byte io = Kept(0x46)[0];
                    Reply(reply, new byte[] { 1, body[0], (byte)((io | io << 4) & body[0]) });
                    break;
                case 0x84:
                case 0x86:
                case 0x88:
                case 0x8A:
                    lock (Device.Tags) Reply(reply, TagCommand(type, body));
                    break;
                case 0x68: // reset: acknowledged, then the reader restarts and the link drops
                    Reply(reply, new byte[] { 1 });
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Acts on the first live tag in the field that the select after the 4-byte password matches:
        /// bank, bit pointer(2), bit length(2), mask (bit length 0: any tag). Then read 0x84: bank,
        /// word pointer(2), word count(2) -> 01 00 count(2) data; write 0x86: bank, word pointer(2),
        /// word count(2), data -> 01 00; lock 0x88: a 2-bit mask and action per bank (3 bytes; EPC,
        /// TID and user: action 2 or 3 locks writes); kill 0x8A. Failure: 00, then 1 no such tag,
        /// 2 memory locked, 3 bank not writable.
        /// </summary>
        private byte[] TagCommand(byte type, byte[] b)
        {
            int bytes = (b[7] << 8 | b[8]) / 8, p = 9 + bytes;
            Tag t = InField().FirstOrDefault(x => GXPSession.Bank(x, b[4]).Skip((b[5] << 8 | b[6]) / 8).Take(bytes).SequenceEqual(b.Skip(9).Take(bytes)));
            if (t == null) return new byte[] { 0, 1 };
            byte result = 0;
            if (type == 0x84)
                return new byte[] { 1, 0, b[p + 3], b[p + 4] }.Concat(GXPSession.Bank(t, b[p]).Skip((b[p + 1] << 8 | b[p + 2]) * 2).Take((b[p + 3] << 8 | b[p + 4]) * 2)).ToArray();
            if (type == 0x86)
                result = GXPSession.WriteMemory(t, b[p], b[p + 1] << 8 | b[p + 2], b.Skip(p + 5).Take((b[p + 3] << 8 | b[p + 4]) * 2).ToArray());
            if (type == 0x88 && (b[p + 1] & 0xFC) != 0) t.Locked = (b[p + 2] & 0x2A) != 0;
            if (type == 0x8A) t.Killed = true;
            return result == 0 ? new byte[] { 1, 0 } : new byte[] { 0, result };
        }

        /// <summary>
        /// Live tags on the antennas of the mask (0x28).
        /// </summary>
        private IEnumerable<Tag> InField()
        {
            return Device.Tags.Where(t => !t.Killed && (antennas & (1 << (t.Antenna - 1))) != 0);
        }

        private byte[] Kept(int type)
        {
            lock (Device.Settings) return Device.Settings["RRP " + type.ToString("X2")];
        }

        private void Keep(int type, byte[] value)
        {
            lock (Device.Settings) Device.Settings["RRP " + type.ToString("X2")] = value;
        }

        /// <summary>
        /// Tag report: PC, EPC, [TID], RSSI (1/10 dBm), antenna.
        /// </summary>
        private void Report(byte type, Tag t)
        {
            byte[] tid = withTid ? t.Tid : new byte[0];
            byte[] body = new byte[t.Epc.Length + tid.Length + 5];
            body[0] = (byte)(t.Epc.Length << 2);
            Array.Copy(t.Epc, 0, body, 2, t.Epc.Length);
            Array.Copy(tid, 0, body, 2 + t.Epc.Length, tid.Length);
            byte[] power = Power();
            int rssi = (t.Antenna * 4 <= power.Length ? (power[t.Antenna * 4 - 4] << 8) + power[t.Antenna * 4 - 3] : 3000) / 10 - 800;
            body[body.Length - 3] = (byte)(rssi >> 8);
            body[body.Length - 2] = (byte)rssi;
            body[body.Length - 1] = t.Antenna;
            Reply(type, body);
        }

        private void Reply(byte type, byte[] body)
        {
            byte[] frame = new byte[body.Length + 8];
            frame[0] = 0xA5;
            frame[1] = 0x5A;
            frame[2] = (byte)(frame.Length >> 8);
            frame[3] = (byte)frame.Length;
            frame[4] = type;
            Array.Copy(body, 0, frame, 5, body.Length);
            frame[frame.Length - 3] = Xor(frame);
            frame[frame.Length - 2] = 0x0D;
            frame[frame.Length - 1] = 0x0A;
            Write(frame);
        }

        private static byte Xor(byte[] frame)
        {
            byte x = 0;
            for (int i = 2; i < frame.Length - 3; i++) x ^= frame[i];
            return x;
        }

        /// <summary>
        /// Read and write power of antennas 1-4, 1/100 dBm, big-endian.
        /// </summary>
        private byte[] Power()
        {
            if (!Device.Settings.ContainsKey("RRP power"))
                Device.Settings["RRP power"] = new byte[] { 0x0B, 0xB8, 0x0B, 0xB8, 0x0B, 0xB8, 0x0B, 0xB8, 0x0B, 0xB8, 0x0B, 0xB8, 0x0B, 0xB8, 0x0B, 0xB8 };
            return Device.Settings["RRP power"];
        }
    }
}
