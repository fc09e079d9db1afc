// Stand-in for a CRP reader (frames AA | type | [RS485 address] | length | body | CRC-16 XModem):
// answers the reader-info and baseband version queries, keeps the antenna powers it is given, and
// runs inventory, reporting the tags of the device's list on the chosen antennas until stopped.
using System;
using System.IO;

namespace ReaderDevice
{
    public class CRPSession : Session
    {
        private static readonly byte[] Version = { 1, 0, 0, 5 };
        private byte[] header;
        private int round;

        public CRPSession(Device device, Stream stream) : base(device, stream) { }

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
                case 0x0210: // inventory: antenna mask, loop
                    Reply(type, new byte[] { 0 });
                    int mine = ++round;
                    bool loop = body[1] == 1;
                    Repeat(100, () =>
                    {
                        if (mine != round) return false;
                        foreach (Tag t in Device.Tags)
                            if (!t.Killed && (body[0] & (1 << (t.Antenna - 1))) != 0) Report(t);
                        return loop;
                    });
                    break;
                case 0x02FF: // stop
                    round++;
                    Reply(type, new byte[] { 0 });
                    break;
            }
        }

        /// <summary>
        /// Tag report 0x1200: EPC length, EPC, PC, antenna, RSSI record (exponent, mantissa).
        /// </summary>
        private void Report(Tag t)
        {
            byte[] body = new byte[t.Epc.Length + 7];
            body[1] = (byte)t.Epc.Length;
            Array.Copy(t.Epc, 0, body, 2, t.Epc.Length);
            body[t.Epc.Length + 2] = (byte)(t.Epc.Length << 2);
            body[t.Epc.Length + 4] = t.Antenna;
            body[t.Epc.Length + 5] = 1;
            double x = Math.Pow(10, (Device.Signal("CRP power", t.Antenna) + 110) / 20.0);
            int e = (int)Math.Log(x, 2);
            body[t.Epc.Length + 6] = (byte)((e << 3) + (int)((x / (1 << e) - 1) * 8));
            Reply(0x1200, body);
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
