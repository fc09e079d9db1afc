using System;
using System.Text;
using System.Text.RegularExpressions;
using ReaderAPI.Core;

namespace ReaderAPI
{
    /// <summary>
    /// Shared helpers: XML escaping of stored settings, API error reporting and byte conversions.
    /// </summary>
    public static class Util
    {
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
