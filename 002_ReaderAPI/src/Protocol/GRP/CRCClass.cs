using System;
using System.Linq;

namespace ReaderAPI.Protocol.GRP
{
    class CRCClass
    {
        /// <summary>
        /// Two's-complement of the low byte of the sum. Adding it to the summed bytes gives 0 mod
        /// 256. For example, bytes summing to 0x13 give 0xED.
        /// </summary>
        public static byte GetCRC(byte[] buff)
        {
            uint sum = 0;
            foreach (Byte b in buff)
            {
                sum += b;
            }
            return (byte)(~(sum & 0xFF) + 1);
        }

        /// <summary>
        /// Validate the message frame whether it is correct
        /// </summary>
        /// <param name="msgBuff">Message received from reader</param>
        /// <returns>Validate result</returns>
        public static bool ValidateCRC(byte[] msgBuff)
        {
            ///If the message length is shorter than 5, return false
            if (msgBuff.Length < 5)
            {
                return false;
            }
            ///Copy the message except CRC code to calculate the CRC
            byte[] crcData = new byte[msgBuff.Length-1];
            // The last byte is the checksum carried by the frame, so it is excluded from the
            // recomputed sum.
            Array.Copy(msgBuff, 0, crcData, 0, crcData.Length);
            byte crc = GetCRC(crcData);
            return crc == msgBuff[msgBuff.Length - 1];
        }
    }
}
