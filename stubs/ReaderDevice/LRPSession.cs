// Stand-in for an LRP reader module (frames A0 | length | address | command | data | checksum
// making the byte sum 0): answers the baseband version query, keeps its antenna powers (per module address) and work
// antenna, and answers each inventory command with one round over the device's tags followed by
// the end-of-round frame. The host repeats inventory commands for as long as it scans.
using System;
using System.Collections.Generic;
using System.IO;

namespace ReaderDevice
{
    public class LRPSession : Session
    {
        private static readonly byte[] Version = { 1, 0x0A };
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
            }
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
