// Stand-in reader speaking VALLEZO (ReaderAPI Protocol/VALLEZO): frames 55 LEN(2, = n-5) 01 20 TYPE(2) BODY
// CRC(2), CRC-16 poly 0x8005 seed 0 over bytes 1..n-3 (data bit folded in after the shift), high byte first;
// every reply body starts with a status byte, 0 = done. It answers the port count 0x1208, power get 0x1204
// (port, FF = all) and set 0x1304 (port, power; kept in Settings["power"], ports from 1), StopRead 0x1101, and
// inventory GeneralRead 0x2003 (TID and user length in words, user address in words): one report per tag
// every 200 ms (status, antenna from 0, EPC, TID, user data, each after its length) until StopRead. Lock
// 0x2107 and kill 0x2108 act on the first live tag (status 1 without one; a kill done is status 0x10, as
// KillTag reads it); ReStart 0x1107 is acknowledged, then the link drops.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ReaderDevice
{
    public class VALLEZOSession : Session
    {
        volatile int inventory;

        public VALLEZOSession(Device device, Stream stream) : base(device, stream)
        {
            Device.Power("power"); // the powers start at 30 dBm on four antennas
        }

        protected override void Received()
        {
            while (Buffer.Count >= 3)
            {
                if (Buffer[0] != 0x55) { Buffer.RemoveAt(0); continue; }
                int n = (Buffer[1] << 8) + Buffer[2] + 5;
                if (Buffer.Count < n) return;
                byte[] f = Buffer.Take(n).ToArray();
                if (n < 9 || Crc(f) != (f[n - 2] << 8) + f[n - 1]) { Buffer.RemoveAt(0); continue; }
                Buffer.RemoveRange(0, n);
                Answer((f[5] << 8) + f[6], f.Skip(7).Take(n - 9).ToArray());
            }
        }

        void Answer(int type, byte[] body)
        {
            byte[] power = Device.Settings["power"];
            if (type == 0x1208) Reply(type, 0x00, (byte)power.Length);
            else if (type == 0x1204 && body.Length == 1)
            {
                bool known = body[0] == 0xFF || body[0] >= 1 && body[0] <= power.Length;
                Reply(type, new[] { (byte)(known ? 0 : 1) }.Concat(body[0] == 0xFF ? power : known ? new[] { power[body[0] - 1] } : new byte[0]).ToArray());
            }
            else if (type == 0x1304 && body.Length == 2)
            {
                bool known = body[0] >= 1 && body[0] <= power.Length;
                if (known) power[body[0] - 1] = body[1];
                Reply(type, (byte)(known ? 0 : 1));
            }
            else if (type == 0x1101)
            {
                inventory++;
                Reply(type, 0x00);
            }
            else if (type == 0x2003 && body.Length == 8)
            {
                int run = ++inventory;
                Repeat(200, () =>
                {
                    if (run != inventory) return false;
                    foreach (Tag t in Device.Tags.Where(t => !t.Killed))
                    {
                        byte[] tid = t.Tid.Take(body[4] * 2).ToArray();
                        byte[] user = t.User.Skip(((body[5] << 8) + body[6]) * 2).Take(body[7] * 2).ToArray();
                        List<byte> d = new List<byte> { 0x00, (byte)(t.Antenna - 1), (byte)t.Epc.Length };
                        d.AddRange(t.Epc);
                        d.Add((byte)tid.Length);
                        d.AddRange(tid);
                        d.Add((byte)user.Length);
                        d.AddRange(user);
                        Reply(type, d.ToArray());
                    }
                    return true;
                });
            }
            else if (type == 0x2107 && body.Length >= 2) // password, memory (1 user, 2 TID, 3 EPC, 4-5 passwords), type
            {
                Tag t = Device.Tags.FirstOrDefault(x => !x.Killed);
                if (t != null && body[body.Length - 2] <= 3) t.Locked = body[body.Length - 1] % 2 == 1; // 1 lock, 3 permanent lock
                Reply(type, (byte)(t == null ? 1 : 0));
            }
            else if (type == 0x2108) // kill password
            {
                Tag t = Device.Tags.FirstOrDefault(x => !x.Killed);
                if (t != null) t.Killed = true;
                Reply(type, (byte)(t == null ? 1 : 0x10));
            }
            else if (type == 0x1107)
            {
                Reply(type, 0x00);
                Close();
            }
        }

        void Reply(int type, params byte[] body)
        {
            int n = body.Length + 9;
            byte[] f = new byte[] { 0x55, (byte)((n - 5) >> 8), (byte)(n - 5), 0x01, 0x20, (byte)(type >> 8), (byte)type }
                .Concat(body).Concat(new byte[2]).ToArray();
            int crc = Crc(f);
            f[n - 2] = (byte)(crc >> 8);
            f[n - 1] = (byte)crc;
            Write(f);
        }

        static int Crc(byte[] f)
        {
            int crc = 0;
            for (int i = 1; i < f.Length - 2; i++)
                for (int bit = 0x80; bit != 0; bit >>= 1)
                {
                    crc = (crc & 0x8000) != 0 ? (crc << 1) ^ 0x8005 : crc << 1;
                    if ((f[i] & bit) != 0) crc ^= 0x8005;
                }
            return crc & 0xFFFF;
        }
    }
}
