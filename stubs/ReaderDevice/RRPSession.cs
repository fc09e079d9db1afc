// Stand-in for an RRP reader (frames A5 5A | length of the whole frame | type | body | XOR | 0D 0A;
// a reply carries the request's type + 1): answers the firmware version query, keeps read and
// write power per antenna, the antenna mask and the EPC+TID mode, and runs inventory, reporting the
// tags of the device's list on the chosen antennas once or until stopped.
using System;
using System.IO;

namespace ReaderDevice
{
    public class RRPSession : Session
    {
        private static readonly byte[] Version = { 1, 2, 3 };
        private int antennas = 1;
        private bool withTid;
        private int round;

        public RRPSession(Device device, Stream stream) : base(device, stream) { }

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
                case 0x80: // single inventory (timeout): one round
                case 0x82: // inventory, count rounds (0: until stopped)
                    int mine = ++round, rounds = type == 0x80 ? 1 : (body[0] << 8) + body[1];
                    Repeat(100, () =>
                    {
                        if (mine != round) return false;
                        foreach (Tag t in Device.Tags)
                            if (!t.Killed && (antennas & (1 << (t.Antenna - 1))) != 0) Report(reply, t);
                        return --rounds != 0;
                    });
                    break;
                case 0x8C: // stop
                    round++;
                    Reply(reply, new byte[] { 1 });
                    break;
            }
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
