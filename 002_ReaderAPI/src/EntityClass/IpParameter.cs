/*
 * Converts an address set between three dotted strings and a 12-byte block. Bytes 0 to 3 are the
 * IP, 4 to 7 the subnet mask and 8 to 11 the gateway. setData builds the strings from the bytes,
 * and getData rebuilds the bytes from the strings.
 */
using System;

namespace ReaderAPI.EntityClass
{
    /// <summary>
    /// IP参数
    /// </summary>
    public class IpParameter
    {
        /// <summary>
        /// IP地址，若要表示为IP类型，请使用System类下的IPAddress类
        /// </summary>
        public string IP;
        /// <summary>
        /// 子网掩码，若要表示为IP类型，请使用System类下的IPAddress类
        /// </summary>
        public string Subnet;
        /// <summary>
        /// 网关地址，若要表示为IP类型，请使用System类下的IPAddress类
        /// </summary>
        public string Gateway;

        internal void setData(byte[] data)
        {
            string[] arr = new string[3];
            for (int i = 0; i < data.Length; i++)
            {
                arr[i / 4] += data[i] + ".";
                if ((i % 4) == 3)
                {
                    arr[i / 4] = arr[i / 4].Trim('.');
                }
            }
            this.IP = arr[0];
            this.Subnet = arr[1];
            this.Gateway = arr[2];
        }

        /// <summary>
        /// Reverse of setData. A null field or a bad octet stops the parse and throws a
        /// FormatException.
        /// </summary>
        internal byte[] getData()
        {
            // Octets fill ret in order across all three strings. An address with other than four
            // parts shifts every octet after it.
            byte[] ret = new byte[12];
            try
            {
                int i = 0;
                foreach (var item in this.IP.Split('.'))
                {
                    ret[i] = byte.Parse(item);
                    i++;
                }
                foreach (var item in this.Subnet.Split('.'))
                {
                    ret[i] = byte.Parse(item);
                    i++;
                }
                foreach (var item in this.Gateway.Split('.'))
                {
                    ret[i] = byte.Parse(item);
                    i++;
                }
            }
            catch (Exception ex)
            {
                throw new FormatException("Invalid IP parameter.", ex);
            }
            return ret;
        }
    }
}
