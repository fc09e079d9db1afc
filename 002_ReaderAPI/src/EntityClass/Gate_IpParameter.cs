/*
 * Converts gate network settings to and from a 14-byte block. Bytes 0–11 hold IP, subnet and
 * gateway, four bytes each in dotted order, and bytes 12–13 hold the port, high byte first.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class Gate_IpParameter
    {
        public string IP;
        public UInt16 Port;
        public string Subnet;
        public string Gateway;

        /// <summary>
        /// Blocks shorter than 14 bytes are ignored and leave every field unchanged; longer blocks
        /// use only their first 14 bytes.
        /// </summary>
        internal void setData(byte[] data)
        {
            if (data.Length < 14)
            {
                return;
            }
            string[] parts = new string[3];

            for (int i = 0; i < 12; i++)
            {
                // Group i/4 collects bytes 0–3, 4–7 and 8–11. Each byte gets a trailing dot, and
                // the final dot is trimmed once the group's fourth byte is in.
                parts[i / 4] += data[i].ToString() + ".";
                if ((i % 4) == 3)
                {
                    parts[(i / 4)] = parts[(i / 4)].Trim('.');
                }
            }
            IP = parts[0];
            Subnet = parts[1];
            Gateway = parts[2];
            // Big-endian port: data[12]=0x1F and data[13]=0x90 give 8080.
            Port = (UInt16)((data[12] << 8) + data[13]);
        }

        internal byte[] getData()
        {
            byte[] data = new byte[14];
            // If a part fails to parse, the exception reaches the caller and no block is returned.
            try
            {
                int index = 0;
                string[] parts = IP.Split('.');
                foreach (string i in parts)
                {
                    // Each part must parse as 0–255, or byte.Parse throws. Parts are written in
                    // sequence, so the port lands at index 12 only when each address has four
                    // parts.
                    data[index] = (byte)(byte.Parse(i));
                    index++;
                }
                parts = Subnet.Split('.');
                foreach (string i in parts)
                {
                    data[index] = (byte)(byte.Parse(i));
                    index++;
                }
                parts = Gateway.Split('.');
                foreach (string i in parts)
                {
                    data[index] = (byte)(byte.Parse(i));
                    index++;
                }
                data[index] = (byte)(Port >> 8);
                index++;
                data[index] = (byte)(Port & 0xFF);
                index++;
            }
            catch
            {
                throw;
            }
            return data;
        }
    }
}
