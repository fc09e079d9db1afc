// Stand-in reader speaking LLRP 1.0.1 as ReaderAPI Protocol/LLRP uses it: a 10-byte header (version 1, 10-bit
// type, 32-bit length, 32-bit message ID; big-endian), then TLV parameters. Every command is answered with its
// response type (type + 10; CUSTOM_MESSAGE 1023 with itself, after the vendor and subtype it was sent) echoing
// the message ID, with an LLRPStatus. ADD_ROSPEC keeps the ROSpec's antennas and each antenna's transmit power
// index (Settings["antennas"], Settings["power"]); ENABLE_ROSPEC then sends an RO_ACCESS_REPORT (EPCData,
// AntennaID) per tag on those antennas every 200 ms; DISABLE_ROSPEC, DELETE_ROSPEC or a reset by
// SET_READER_CONFIG stop it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ReaderDevice
{
    public class LLRPSession : Session
    {
        volatile int inventory;
        int reportID;

        public LLRPSession(Device device, Stream stream) : base(device, stream) { }

        protected override void Received()
        {
            while (Buffer.Count >= 10)
            {
                int n = (Buffer[2] << 24) + (Buffer[3] << 16) + (Buffer[4] << 8) + Buffer[5];
                if ((Buffer[0] >> 2 & 7) != 1 || n < 10) { Buffer.RemoveAt(0); continue; }
                if (Buffer.Count < n) return;
                byte[] f = Buffer.Take(n).ToArray();
                Buffer.RemoveRange(0, n);
                Answer(((f[0] & 3) << 8) + f[1], f.Skip(6).Take(4).ToArray(), f.Skip(10).ToArray());
            }
        }

        void Answer(int type, byte[] id, byte[] body)
        {
            string error = "";
            if (type == 20 && body.Length >= 34)
            {
                // ROSpec: header(10), ROBoundarySpec, then AISpec with its antenna count and antenna IDs.
                int p = 10 + (body[12] << 8) + body[13];
                byte[] antennas = Enumerable.Range(0, (body[p + 4] << 8) + body[p + 5]).Select(i => body[p + 7 + 2 * i]).ToArray();
                byte[] power = new byte[4];
                // AntennaConfiguration (222): antenna ID, RFReceiver (6 bytes), RFTransmitter with the power index last.
                for (int q = 0; q + 22 <= body.Length; q++)
                    if (body[q] == 0x00 && body[q + 1] == 0xDE && body[q + 7] == 0xDF && body[q + 5] >= 1 && body[q + 5] <= 4) power[body[q + 5] - 1] = body[q + 21];
                lock (Device.Settings)
                {
                    Device.Settings["antennas"] = antennas;
                    Device.Settings["power"] = power;
                }
            }
            else if (type == 24 && !Device.Settings.ContainsKey("antennas")) error = "no ROSpec";
            else if (type == 24)
            {
                int run = ++inventory;
                byte[] antennas = Device.Settings["antennas"];
                Repeat(200, () =>
                {
                    if (run != inventory) return false;
                    foreach (Tag t in Device.Tags.Where(t => !t.Killed && antennas.Contains(t.Antenna)))
                    {
                        byte[] epcData = Tlv(241, new byte[] { (byte)(t.Epc.Length * 8 >> 8), (byte)(t.Epc.Length * 8) }.Concat(t.Epc).ToArray());
                        byte[] antennaID = { 0x81, 0x00, t.Antenna };
                        Send(61, Next(), Tlv(240, epcData.Concat(antennaID).ToArray()));
                    }
                    return true;
                });
            }
            else if (type == 25 || type == 21 || type == 3 && body.Length > 0 && (body[0] & 0x80) != 0)
            {
                inventory++;
                if (type == 21 || type == 3) lock (Device.Settings) Device.Settings.Remove("antennas");
            }
            byte[] desc = Encoding.UTF8.GetBytes(error);
            byte[] status = Tlv(287, new byte[] { 0x00, (byte)(error == "" ? 0 : 101), (byte)(desc.Length >> 8), (byte)desc.Length }.Concat(desc).ToArray());
            Send(type == 1023 ? 1023 : type + 10, id, type == 1023 ? body.Take(5).Concat(status).ToArray() : status);
        }

        byte[] Next()
        {
            int i = ++reportID;
            return new[] { (byte)(i >> 24), (byte)(i >> 16), (byte)(i >> 8), (byte)i };
        }

        static byte[] Tlv(int type, byte[] value)
        {
            int n = value.Length + 4;
            return new[] { (byte)(type >> 8), (byte)type, (byte)(n >> 8), (byte)n }.Concat(value).ToArray();
        }

        void Send(int type, byte[] id, byte[] body)
        {
            int n = body.Length + 10;
            Write(new[] { (byte)(0x04 | type >> 8), (byte)type, (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }
                .Concat(id).Concat(body).ToArray());
        }
    }
}
