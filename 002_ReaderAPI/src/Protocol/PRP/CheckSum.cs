/*
 * Computes the 16-bit checksum that closes each PRP frame, both when a frame is built and when a
 * received one is verified.
 */
using ReaderAPI;
namespace ReaderAPI.Protocol.PRP
{
    public class CheckSum
    {
        static readonly int POLYNOMIAL = 0x8408;
        static readonly int PRESET_VALUE = 0XFFFF;

        /// <summary>
        /// Reflected CRC-16 over len bytes starting at frame[start]. It uses preset 0xFFFF and the
        /// reversed CCITT polynomial 0x8408, processed one bit at a time from the low end, and the
        /// result is complemented and cut to 16 bits. Builder and checker must use the same span:
        /// from byte 2 up to the checksum.
        /// </summary>
        public static int calCrc(byte[] frame, int start, int len)
        {
            int crcValue = 0;
            int i = 0;
            int j = 0;
            int ch = 0;
            crcValue = PRESET_VALUE;
            for (i = 0; i < len; i++)
            {
                ch = frame[i + start] & 0xFF;
                crcValue = crcValue ^ ch;
                for (j = 0; j < 8; j++)
                {
                    if ((crcValue & 1) == 1)
                    {
                        crcValue = (crcValue >> 1) ^ POLYNOMIAL;
                    }
                    else
                    {
                        crcValue = crcValue >> 1;
                    }
                }
            }
            crcValue = ~crcValue;
            return crcValue &= 0xffff;
        }
    }
}
