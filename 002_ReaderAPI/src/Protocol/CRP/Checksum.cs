namespace ReaderAPI.Protocol.CRP
{
    /// <summary>
    /// CRP frames follow GXP's design: CRC-16 XModem over the frame after its header byte, sent
    /// high byte first, computed by GXP.Checksum.
    /// </summary>
    internal class Checksum
    {
        /// <summary>
        /// The CRC of the first len bytes of data, high byte first.
        /// </summary>
        public static byte[] ComputeCRC(byte[] data, int len)
        {
            byte[] temp = new byte[len];
            System.Array.Copy(data, temp, len);
            ushort crc = GXP.Checksum.CRC_XModem(temp);
            return new byte[] { (byte)(crc >> 8), (byte)crc };
        }

        /// <summary>
        /// Checks a whole frame, header included.
        /// </summary>
        public static bool CheckCRC(byte[] frame)
        {
            if (frame == null || frame.Length < 3) return false;
            byte[] temp = new byte[frame.Length - 3];
            System.Array.Copy(frame, 1, temp, 0, temp.Length);
            byte[] crc = ComputeCRC(temp, temp.Length);
            return crc[0] == frame[frame.Length - 2] && crc[1] == frame[frame.Length - 1];
        }
    }
}
