using System;

namespace ReaderAPI.Protocol.LRP
{
    class CRCClass
    {
        /// <summary>
        /// Compute the CRC and return the CRC value
        /// </summary>
        /// <param name="buff">Compute the source array of the CRC information</param>
        /// <returns>CRC value</returns>
        public static byte GetCRC(byte[] buff)
        {
            // Sums all bytes in a 32-bit accumulator, so no overflow is possible for any realistic
            // frame; only the low byte is used.
            UInt32 n = 0;
            foreach (byte value in buff)
            {
                n += (UInt32)value;
            }
            // Two's complement of the low byte, so the bytes plus this CRC sum to zero mod 256.
            // Example: sum 0x1F3 gives low byte 0xF3, and the CRC is 0x0D.
            return (byte)(~(byte)(n & 0xff) + 1);
        }

        /// <summary>
        /// Calculate whether CRC is correct.
        /// </summary>
        /// <param name="msgBuff">Calculate the source array of the CRC information.</param>
        /// <returns>
        /// Correct check to return to true.
        /// Error is returned false.
        /// </returns>
        public static bool ValidateCRC(byte[] msgBuff)
        {
            // Frames shorter than the protocol minimum (header, length, address, command, CRC) are
            // rejected before any indexing.
            if (msgBuff.Length < ReaderAPI.Protocol.LRP.MessageFrame.MsgMinLen)
            {
                return false;
            }

            // The CRC covers every byte except the last, including the header and length bytes.
            byte[] checkBuff = new byte[msgBuff.Length - 1];

            Array.Copy(msgBuff, 0, checkBuff, 0, checkBuff.Length);

            return GetCRC(checkBuff) == (msgBuff[msgBuff.Length - 1]);
        }
    }
}
