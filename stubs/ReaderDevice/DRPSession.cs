// Stand-in reader speaking DRP (ReaderAPI Protocol/DRP), the protocol analyser: frames AA LEN TYPE BODY with
// LEN = body length + 1 and no checksum. While a host is connected it reports every tag it holds as TagMsg 0x01
// (AA 0A 01 ANTENNA TID[8]) every 200 ms; the library reads only the TID. It answers ReadTag 0x91 (first
// 4-byte block, block count) with the first tag's user memory from that block: AA LEN 91 BLOCK DATA.
// DRP has no start or stop of inventory and no setting.
using System.IO;
using System.Linq;

namespace ReaderDevice
{
    public class DRPSession : Session
    {
        public DRPSession(Device device, Stream stream) : base(device, stream)
        {
            Repeat(200, () =>
            {
                foreach (Tag t in Device.Tags.Where(t => !t.Killed))
                    Write(new byte[] { 0xAA, 0x0A, 0x01, t.Antenna }.Concat(t.Tid.Concat(new byte[8]).Take(8)).ToArray());
                return true;
            });
        }

        protected override void Received()
        {
            while (Buffer.Count >= 3)
            {
                if (Buffer[0] != 0xAA) { Buffer.RemoveAt(0); continue; }
                int n = Buffer[1] + 2;
                if (Buffer.Count < n) return;
                byte[] f = Buffer.Take(n).ToArray();
                Buffer.RemoveRange(0, n);
                Tag first = Device.Tags.FirstOrDefault(t => !t.Killed);
                if (f[2] == 0x91 && n == 5 && first != null)
                {
                    byte[] data = first.User.Concat(new byte[1024]).Skip(f[3] * 4).Take(f[4] * 4).ToArray();
                    Write(new byte[] { 0xAA, (byte)(data.Length + 2), 0x91, f[3] }.Concat(data).ToArray());
                }
            }
        }
    }
}
