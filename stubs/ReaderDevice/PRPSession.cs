// Stand-in reader speaking PRP (ReaderAPI Protocol/PRP). Host frames: 7E 55 LEN(n-3) 00 00 01 00 TYPE_LO
// TYPE_HI BODY CRC, or with LEN 0 (the user data write 0x41) a body that starts with the 16-bit little-endian
// length of the rest; replies carry one byte more before the type (type at byte 8, data from byte 10), and
// the inventory reply 0x3F and the write reply 0x41 have a 16-bit little-endian data length at bytes 10-11
// instead. CRC-16 (poly 0x8408, preset 0xFFFF, inverted) over bytes 2..n-3, low byte first. It answers RF
// control 0xF0, UID read 0x11 (the first 8 TID bytes of the first tag), inventory 0x3F (antennas numbered
// from 0 in the request; the tags on them with 8 EPC bytes, the requested 4-byte user blocks and their
// antenna), and the user memory of the tag whose UID is sent: read 0x22 (4-byte blocks) and write 0x41 (a
// status). PRP has no setting query.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ReaderDevice
{
    public class PRPSession : Session
    {
        public PRPSession(Device device, Stream stream) : base(device, stream) { }

        protected override void Received()
        {
            while (Buffer.Count >= 3)
            {
                if (Buffer[0] != 0x7E || Buffer[1] != 0x55) { Buffer.RemoveAt(0); continue; }
                if (Buffer[2] == 0 && Buffer.Count < 11) return;
                int n = Buffer[2] == 0 ? Buffer[9] + (Buffer[10] << 8) + 13 : Buffer[2] + 3;
                if (Buffer.Count < n) return;
                byte[] f = Buffer.Take(n).ToArray();
                if (n < 11 || Crc(f, 2, n - 4) != f[n - 2] + (f[n - 1] << 8)) { Buffer.RemoveAt(0); continue; }
                Buffer.RemoveRange(0, n);
                Answer(f[7] + (f[8] << 8), f.Skip(9).Take(n - 11).ToArray());
            }
        }

        void Answer(int type, byte[] body)
        {
            Tag first = Device.Tags.FirstOrDefault(t => !t.Killed);
            if (type == 0xF0) Reply(type, new byte[] { 0x00 });
            else if (type == 0x11) Reply(type, first == null ? new byte[0] : first.Tid.Take(8).ToArray());
            else if (type == 0x3F && body.Length > 2)
            {
                // Body: one antenna, or FF, a count and the antennas; then the inventory type, the block count, the blocks.
                bool many = body[0] == 0xFF;
                byte[] ants = many ? body.Skip(2).Take(body[1]).ToArray() : new[] { body[0] };
                byte[] spec = body.Skip(many ? 2 + body[1] : 1).ToArray();
                byte[] blocks = spec.Skip(2).Take(spec[1]).ToArray();
                List<Tag> tags = Device.Tags.Where(t => !t.Killed && ants.Contains((byte)(t.Antenna - 1))).ToList();
                List<byte> d = new List<byte> { spec[0], 0x00, (byte)blocks.Length };
                d.AddRange(blocks);
                d.Add((byte)tags.Count);
                foreach (Tag t in tags) d.AddRange(t.Epc.Concat(new byte[8]).Take(8));
                foreach (Tag t in tags) d.Add(0x00);
                foreach (Tag t in tags)
                    foreach (byte b in blocks) d.AddRange(t.User.Concat(new byte[256]).Skip(b * 4).Take(4));
                foreach (Tag t in tags) d.Add(t.Antenna);
                Reply(type, new byte[] { (byte)d.Count, (byte)(d.Count >> 8) }.Concat(d).ToArray());
            }
            else if (type == 0x22 && body.Length == 10) // UID, first block, block count -> the blocks, none without the tag
            {
                Tag t = Device.Tags.FirstOrDefault(x => !x.Killed && x.Tid.Take(8).SequenceEqual(body.Take(8)));
                Reply(type, t == null ? new byte[0] : t.User.Concat(new byte[256]).Skip(body[8] * 4).Take(body[9] * 4).ToArray());
            }
            else if (type == 0x41 && body.Length == 34)
            {
                // length 32 (20 00), antenna (from 0), block count 4, blocks 00 01 02 03, 01, UID, 4 bytes per block. Answers
                // with a 16-bit little-endian length, then status 0 written, 1 no such tag on that antenna, 2 locked.
                Tag t = Device.Tags.FirstOrDefault(x => !x.Killed && x.Antenna - 1 == body[2] && x.Tid.Take(8).SequenceEqual(body.Skip(9).Take(8)));
                byte status = (byte)(t == null ? 1 : 0);
                for (int i = 0; t != null && i < body[3]; i++)
                    status = Math.Max(status, GXPSession.WriteMemory(t, 3, body[4 + i] * 2, body.Skip(17 + 4 * i).Take(4).ToArray()));
                Reply(type, new byte[] { 1, 0, status });
            }
        }

        void Reply(int type, byte[] data)
        {
            int n = 12 + data.Length;
            byte[] f = new byte[] { 0x7E, 0x55, (byte)(n - 3), 0x00, 0x00, 0x01, 0x00, 0x00, (byte)type, (byte)(type >> 8) }
                .Concat(data).Concat(new byte[2]).ToArray();
            int crc = Crc(f, 2, n - 4);
            f[n - 2] = (byte)crc;
            f[n - 1] = (byte)(crc >> 8);
            Write(f);
        }

        static int Crc(byte[] f, int start, int len)
        {
            int crc = 0xFFFF;
            for (int i = start; i < start + len; i++)
            {
                crc ^= f[i];
                for (int j = 0; j < 8; j++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1;
            }
            return ~crc & 0xFFFF;
        }
    }
}
