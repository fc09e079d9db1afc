/*
 * XOR checksum for RRP frames, which skips the A5 5A header when it is present.
 */
namespace ReaderAPI.Protocol.RRP
{
    class Checksum
    {
        public static byte ComputeCRC(byte[] data, int len)
        {

            byte checkSum = 0;
            int cnt = 0;

            if (data[0] == 0xA5 && data[1] == 0x5A)
                cnt = 2;

            for (int i = cnt; i < len; i++)
            {
                checkSum ^= data[i];
            }

            return checkSum;
        }
        public static bool CheckCRC(byte[] msgBuff)
        {

            // Compares the XOR of every byte before the third-from-last with that byte. In A5 5A
            // 00 09 10 01 18 0D 0A, 00^09^10^01 = 18, which matches.
            return (msgBuff != null && msgBuff.Length > 3 && ComputeCRC(msgBuff, msgBuff.Length - 3) == msgBuff[msgBuff.Length - 3]);
        }
    }


}
