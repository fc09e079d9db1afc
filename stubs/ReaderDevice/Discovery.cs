// Stand-in for the RFID reader hardware: its answer to the network search. It listens for UDP on
// 127.0.0.1, answers a search with the network values the Device holds, and applies a change
// addressed to its MAC, so the next search shows it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ReaderDevice
{
    public partial class Device
    {
        /// <summary>
        /// Network values answered to a search; a change addressed to Mac replaces them.
        /// </summary>
        public IPAddress NetIp = IPAddress.Parse("127.0.0.10"), NetMask = IPAddress.Parse("255.0.0.0"),
            NetGateway = IPAddress.Parse("127.0.0.1"), TargetIp = IPAddress.Loopback;
        public int NetPort = 9090, TargetPort = 9090;
        public byte WorkMode = 3;
        public byte[] Mac = Hex("020000000001");

        private UdpClient search;

        /// <summary>
        /// Answers searches on UDP 127.0.0.1:port (0 picks a free one) and returns the port. A search
        /// is 01, answered 02 + record; a change is 03 + record, applied when its MAC is Mac and
        /// answered 04 + the record now held. record: IP(4) mask(4) gateway(4) port(2, high byte
        /// first) MAC(6) work mode(1) target IP(4) target port(2, high byte first).
        /// </summary>
        public int AnswerSearch(int port)
        {
            if (listener != null) NetPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            search = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        byte[] b = search.Receive(ref from);
                        if (Silent) continue;
                        if (b.Length == 1 && b[0] == 1) SendRecord(2, from);
                        else if (b.Length == 28 && b[0] == 3 && BitConverter.ToString(b, 15, 6) == BitConverter.ToString(Mac))
                        {
                            NetIp = new IPAddress(Part(b, 1));
                            NetMask = new IPAddress(Part(b, 5));
                            NetGateway = new IPAddress(Part(b, 9));
                            NetPort = (b[13] << 8) | b[14];
                            WorkMode = b[21];
                            TargetIp = new IPAddress(Part(b, 22));
                            TargetPort = (b[26] << 8) | b[27];
                            SendRecord(4, from);
                        }
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)search.Client.LocalEndPoint).Port;
        }

        private void SendRecord(byte marker, IPEndPoint to)
        {
            byte[] r = new byte[28];
            r[0] = marker;
            NetIp.GetAddressBytes().CopyTo(r, 1);
            NetMask.GetAddressBytes().CopyTo(r, 5);
            NetGateway.GetAddressBytes().CopyTo(r, 9);
            r[13] = (byte)(NetPort >> 8);
            r[14] = (byte)NetPort;
            Mac.CopyTo(r, 15);
            r[21] = WorkMode;
            TargetIp.GetAddressBytes().CopyTo(r, 22);
            r[26] = (byte)(TargetPort >> 8);
            r[27] = (byte)TargetPort;
            search.Send(r, r.Length, to);
        }

        private static byte[] Part(byte[] b, int offset)
        {
            byte[] p = new byte[4];
            Array.Copy(b, offset, p, 0, 4);
            return p;
        }
    }
}
