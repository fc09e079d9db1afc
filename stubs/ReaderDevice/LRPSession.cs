// Stand-in for an LRP reader module (frames A0 | length | address | command | data | checksum
// making the byte sum 0): answers the baseband version query, keeps its antenna powers (per module address) and work
// antenna, and answers each inventory command with one round over the device's tags followed by
// the end-of-round frame. The host repeats inventory commands for as long as it scans.
// Configs (IP, GPO wired back to the GPIs, group, baud, address, frequency, EPC match, fast TID,
// protocol type) are answered 0x10 and kept in Device.Settings under "LRP " + the code of the query that
// reads them back, or their own code when there is none; the SWR query gets the status only.
// Read, write, lock and kill act on the first live tag on the work antenna (0xFF: any) that the
// EPC match selects; a failure answers 0x31 no such tag, 0x32 memory locked, 0x33 bank not writable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ReaderDevice
{
    public class LRPSession : Session
    {
        private static readonly byte[] Version = { 1, 0x0A };

        /// <summary>
        /// Config command → the query command whose reply its body becomes.
        /// </summary>
        private static readonly Dictionary<byte, byte> Configs = new Dictionary<byte, byte>
        {
            { 0x5C, 0x5D }, // IP, mask, gateway (4 bytes each)
            { 0x6C, 0x6D }, // module group
            { 0x71, 0x71 }, // serial baud code
            { 0x73, 0x73 }, // reader address
            { 0x78, 0x79 }, // frequency region, start index, end index
            { 0x85, 0x86 }, // EPC match: mode (0 on, 1 off), EPC length, EPC
            { 0x8C, 0x8E }, // fast TID: 8D on, 00 off
            { 0x8D, 0x8E }, // the same, kept over a power cycle
            { 0xF9, 0xFA }, // protocol type
        };

        /// <summary>
        /// Replies to queries never configured.
        /// </summary>
        private static readonly Dictionary<byte, byte[]> Initial = new Dictionary<byte, byte[]>
        {
            { 0x5D, new byte[] { 127, 0, 0, 1, 255, 0, 0, 0, 127, 0, 0, 1 } },
            { 0x60, new byte[] { 0, 0, 0, 0 } },    // GPI levels, ports 1-4
            { 0x79, new byte[] { 1, 7, 59 } },      // FCC, channels 0-52
            { 0x86, new byte[] { 1, 0 } },          // no match
            { 0x8E, new byte[] { 0 } },             // fast TID off
            { 0xFA, new byte[] { 2 } },             // LRP
        };

        private byte address;
        private byte workAntenna;

        public LRPSession(Device device, Stream stream) : base(device, stream) { }

        protected override void Received()
        {
            while (true)
            {
                while (Buffer.Count > 0 && Buffer[0] != 0xA0) Buffer.RemoveAt(0);
                if (Buffer.Count < 2 || Buffer.Count < Buffer[1] + 2) return;
                byte[] frame = Buffer.GetRange(0, Buffer[1] + 2).ToArray();
                Buffer.RemoveRange(0, frame.Length);
                int sum = 0;
                foreach (byte b in frame) sum += b;
                if ((sum & 0xFF) != 0 || frame.Length < 5) continue;
                address = frame[2];
                byte[] data = new byte[frame.Length - 5];
                Array.Copy(frame, 4, data, 0, data.Length);
                Answer(frame[3], data);
            }
        }

        private void Answer(byte cmd, byte[] data)
        {
            if (Configs.ContainsKey(cmd))
            {
                lock (Device.Settings) Device.Settings["LRP " + Configs[cmd].ToString("X2")] = data;
                Reply(cmd, new byte[] { 0x10 });
                return;
            }
            switch (cmd)
            {
                case 0x72: // baseband version
                    Reply(cmd, Version);
                    break;
                case 0x74: // work antenna
                    workAntenna = data[0];
                    Reply(cmd, new byte[] { 0x10 });
                    break;
                case 0x75:
                    Reply(cmd, new byte[] { workAntenna });
                    break;
                case 0x76: // powers, one per antenna
                    Device.Settings["LRP power " + address] = data;
                    Reply(cmd, new byte[] { 0x10 });
                    break;
                case 0x77:
                case 0x97:
                    Reply(cmd, Device.Power("LRP power " + address));
                    break;
                case 0x8A: // fast inventory: (antenna, enabled) pairs for antennas 0-7
                    List<int> ants = new List<int>();
                    for (int i = 0; i < 8; i++) if (data[2 * i + 1] != 0) ants.Add(data[2 * i]);
                    Inventory(cmd, ants);
                    break;
                case 0x89: // real-time and session/target inventory on the work antenna
                case 0x8B:
                    Inventory(cmd, new List<int> { workAntenna });
                    break;
                case 0x61: // GPO (port 1-4, level), wired back to the GPI levels
                    lock (Device.Settings) Get(0x60)[data[0] - 1] = data[1];
                    Reply(cmd, new byte[] { 0x10 });
                    break;
                case 0x7E: // SWR: the status only
                    Reply(cmd, new byte[] { 0x10 });
                    break;
                case 0x81: // read: bank, word pointer, word count, password
                case 0x83: // lock: password(4), area (1 user, 2 TID, 3 EPC, 4-5 passwords), type (1 and 3 lock)
                case 0x84: // kill: password(4)
                case 0x94: // write: password(4), bank, word pointer, word count, data
                    lock (Device.Tags) TagCommand(cmd, data);
                    break;
                default:   // a query: what is kept
                    byte[] kept = Get(cmd);
                    if (kept != null) Reply(cmd, kept);
                    break;
            }
        }

        private byte[] Get(byte query)
        {
            lock (Device.Settings)
            {
                string key = "LRP " + query.ToString("X2");
                if (!Device.Settings.ContainsKey(key) && Initial.ContainsKey(query)) Device.Settings[key] = (byte[])Initial[query].Clone();
                return Device.Settings.TryGetValue(key, out byte[] v) ? v : null;
            }
        }

        /// <summary>
        /// Answers a failure with its status alone; a success with tag count(2), length, PC(2), EPC,
        /// CRC(2), the data read, then the data length (read) or status 0x10, the antenna (as in an
        /// inventory) and the read count.
        /// </summary>
        private void TagCommand(byte cmd, byte[] b)
        {
            byte[] match = Get(0x86);
            Tag t = Device.Tags.FirstOrDefault(x => !x.Killed && (workAntenna == 0xFF || x.Antenna - 1 == workAntenna)
                && (match[0] != 0 || x.Epc.SequenceEqual(match.Skip(2).Take(match[1]))));
            byte[] read = new byte[0];
            byte status = (byte)(t == null ? 1 : 0);
            if (t != null)
                switch (cmd)
                {
                    case 0x81:
                        read = GXPSession.Bank(t, b[0]).Skip(b[1] * 2).Take(b[2] * 2).ToArray();
                        break;
                    case 0x83: // the area and type come last, the password being optional
                        if (b[b.Length - 2] <= 3) t.Locked = b[b.Length - 1] == 1 || b[b.Length - 1] == 3;
                        break;
                    case 0x84:
                        t.Killed = true;
                        break;
                    default:
                        status = GXPSession.WriteMemory(t, b[4], b[5], b.Skip(7).Take(b[6] * 2).ToArray());
                        break;
                }
            if (status != 0)
            {
                Reply(cmd, new[] { (byte)(0x30 + status) });
                return;
            }
            var r = new List<byte> { 0, 1, (byte)(t.Epc.Length + read.Length + 4), (byte)(t.Epc.Length / 2 << 3), 0 };
            r.AddRange(t.Epc);
            r.AddRange(new byte[2]);
            r.AddRange(read);
            r.AddRange(new[] { cmd == 0x81 ? (byte)read.Length : (byte)0x10, (byte)((t.Antenna - 1) & 3 | (t.Antenna > 4 ? 0x80 : 0)), (byte)1 });
            Reply(cmd, r.ToArray());
        }

        /// <summary>
        /// One frame a tag: antenna (low 2 bits), PC, EPC, RSSI index (bit 7 = antennas 5-8); then
        /// the end of round: tags read (3 bytes), duration in ms (4 bytes).
        /// </summary>
        private void Inventory(byte cmd, List<int> antennas)
        {
            int count = 0;
            foreach (Tag t in Device.Tags)
            {
                if (t.Killed || !antennas.Contains(t.Antenna - 1)) continue;
                byte[] data = new byte[t.Epc.Length + 4];
                data[0] = (byte)((t.Antenna - 1) & 3);
                data[1] = (byte)(t.Epc.Length << 2);
                Array.Copy(t.Epc, 0, data, 3, t.Epc.Length);
                data[data.Length - 1] = (byte)((t.Antenna > 4 ? 0x80 : 0) + Device.Signal("LRP power " + address, t.Antenna) + 130);
                Reply(cmd, data);
                count++;
            }
            Reply(cmd, new byte[] { 0, 0, (byte)count, 0, 0, 0, 50 });
        }

        private void Reply(byte cmd, byte[] data)
        {
            byte[] frame = new byte[data.Length + 5];
            frame[0] = 0xA0;
            frame[1] = (byte)(data.Length + 3);
            frame[2] = address;
            frame[3] = cmd;
            Array.Copy(data, 0, frame, 4, data.Length);
            int sum = 0;
            for (int i = 0; i < frame.Length - 1; i++) sum += frame[i];
            frame[frame.Length - 1] = (byte)-sum;
            Write(frame);
        }
    }
}
