using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI
{
    /// <summary>
    /// Shared helpers: XML escaping of stored settings, API error reporting and byte conversions.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Where ScanReaderServer and SetReaderIpPort send over UDP: the local broadcast unless
        /// pointed elsewhere by the environment variables READER_SEARCH_ADDRESS and
        /// READER_SEARCH_PORT or by code (e.g. 127.0.0.1 for the stand-in reader).
        /// </summary>
        public static string SearchAddress = Environment.GetEnvironmentVariable("READER_SEARCH_ADDRESS") ?? "255.255.255.255";
        public static int SearchPort = int.Parse(Environment.GetEnvironmentVariable("READER_SEARCH_PORT") ?? "9091");

        /// <summary>
        /// Sends a search (one byte 01) and lists every reader that answers within 1 s of the last
        /// answer. An answer is 02 followed by IP(4) mask(4) gateway(4) port(2, high byte first)
        /// MAC(6) work mode(1) target IP(4) target port(2, high byte first); it is kept in receiveBuf.
        /// </summary>
        public static List<ReaderServerInfo> ScanReaderServer()
        {
            List<ReaderServerInfo> list = new List<ReaderServerInfo>();
            foreach (byte[] b in Exchange(new byte[] { 1 }))
            {
                ReaderServerInfo info = new ReaderServerInfo();
                info.receiveBuf = b;
                info.reader_IP = Ip(b, 1);
                info.reader_Mask = Ip(b, 5);
                info.reader_GateWay = Ip(b, 9);
                info.reader_Port = (b[13] << 8) | b[14];
                Array.Copy(b, 15, info.reader_MAC, 0, 6);
                info.MAC_Str = ConvertByteArrayToHexString(info.reader_MAC);
                info.work_Mode = b[21];
                info.target_IP = Ip(b, 22);
                info.target_Port = (b[26] << 8) | b[27];
                list.Add(info);
            }
            return list;
        }

        /// <summary>
        /// Sends the found reader's answer back as 03 with info's values (the MAC stays, it names
        /// the reader); true once that reader acknowledges with 04 and its MAC within 1 s.
        /// </summary>
        public static bool SetReaderIpPort(ReaderServerInfo info)
        {
            byte[] b = (byte[])info.receiveBuf.Clone();
            b[0] = 3;
            IPAddress.Parse(info.reader_IP).GetAddressBytes().CopyTo(b, 1);
            IPAddress.Parse(info.reader_Mask).GetAddressBytes().CopyTo(b, 5);
            IPAddress.Parse(info.reader_GateWay).GetAddressBytes().CopyTo(b, 9);
            b[13] = (byte)(info.reader_Port >> 8);
            b[14] = (byte)info.reader_Port;
            b[21] = (byte)info.work_Mode;
            IPAddress.Parse(info.target_IP).GetAddressBytes().CopyTo(b, 22);
            b[26] = (byte)(info.target_Port >> 8);
            b[27] = (byte)info.target_Port;
            return Exchange(b).Count > 0;
        }

        /// <summary>
        /// Sends req to SearchAddress:SearchPort and collects the 28-byte answers (02 to a search;
        /// 04 with req's MAC to a change, where the first one ends the wait).
        /// </summary>
        private static List<byte[]> Exchange(byte[] req)
        {
            List<byte[]> replies = new List<byte[]>();
            using (UdpClient udp = new UdpClient())
            {
                udp.EnableBroadcast = true;
                udp.Client.ReceiveTimeout = 1000;
                try
                {
                    udp.Send(req, req.Length, SearchAddress, SearchPort);
                    while (true)
                    {
                        IPEndPoint from = null;
                        byte[] b = udp.Receive(ref from);
                        if (b.Length != 28) continue;
                        if (req[0] == 1 && b[0] == 2) replies.Add(b);
                        else if (req[0] == 3 && b[0] == 4 && BitConverter.ToString(b, 15, 6) == BitConverter.ToString(req, 15, 6))
                        {
                            replies.Add(b);
                            break;
                        }
                    }
                }
                catch (SocketException) { }
            }
            return replies;
        }

        private static string Ip(byte[] b, int offset)
        {
            return b[offset] + "." + b[offset + 1] + "." + b[offset + 2] + "." + b[offset + 3];
        }

        /// <summary>
        /// Escapes the XML special characters as entity text, so the value holds no quote and can sit
        /// inside a quoted XPath literal. XmlString is the inverse.
        /// </summary>
        public static string XmlStringReplace(string str)
        {
            if (str == null) return null;
            return str.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        public static string XmlString(string str)
        {
            if (str == null) return null;
            return str.Replace("&apos;", "'").Replace("&quot;", "\"").Replace("&gt;", ">").Replace("&lt;", "<").Replace("&amp;", "&");
        }

        /// <summary>
        /// Logs the error at the given level and raises BaseReader.OnApiException with the text of
        /// errCode from ErrInfoList, or errCode itself while the list lacks it.
        /// </summary>
        public static void logAndTriggerApiErr(string source, string errCode, string detail, LogType level)
        {
            string msg = errCode;
            if (ErrInfoList.ErrDictionary != null && ErrInfoList.ErrDictionary.ContainsKey(errCode))
                msg = ErrInfoList.ErrDictionary[errCode];
            if (!string.IsNullOrEmpty(detail)) msg += ":" + detail;
            Log.Write(level, source + " " + errCode + " " + msg);
            BaseReader.TrigerApiException(new ErrInfo(errCode, msg));
        }

        public static string ConvertByteArrayToHexString(this byte[] data)
        {
            if (data == null) return "";
            StringBuilder sb = new StringBuilder(data.Length * 2);
            foreach (byte b in data) sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// Reads 4 bytes at offset, high byte first; the inverse of Int32ToBytes.
        /// </summary>
        public static int BytesToInt32(byte[] buff, int offset)
        {
            return (buff[offset] << 24) | (buff[offset + 1] << 16) | (buff[offset + 2] << 8) | buff[offset + 3];
        }

        /// <summary>
        /// 4 bytes, high byte first.
        /// </summary>
        public static byte[] Int32ToBytes(int value)
        {
            byte[] b = Int32ToBytesUnReverse(value);
            Array.Reverse(b);
            return b;
        }

        /// <summary>
        /// 4 bytes, low byte first.
        /// </summary>
        public static byte[] Int32ToBytesUnReverse(int value)
        {
            return new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
        }

        /// <summary>
        /// 4 bytes of seconds since 1970 then 4 bytes of microseconds, both high byte first, as
        /// Gate_CtrbUtcTimeConfig writes them.
        /// </summary>
        public static DateTime GetUTC(byte[] b8)
        {
            return new DateTime(1970, 1, 1).AddSeconds((uint)BytesToInt32(b8, 0)).AddTicks(BytesToInt32(b8, 4) * 10L);
        }

        /// <summary>
        /// len bytes from start, high byte first.
        /// </summary>
        public static int LockBytesToInt(byte[] b, int start, int len)
        {
            int value = 0;
            for (int i = start; i < start + len; i++) value = (value << 8) | b[i];
            return value;
        }

        public static bool IsIP(string ip)
        {
            return ip != null && Regex.IsMatch(ip, @"^((25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(25[0-5]|2[0-4]\d|1?\d?\d)$");
        }
    }
}
