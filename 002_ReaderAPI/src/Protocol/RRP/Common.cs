/*
 * Checks on received RRP frame buffers.
 */
namespace ReaderAPI.Protocol.RRP
{
    class Common
    {
        internal static bool IsRS485(byte[] recvMsg)
        {
            if (recvMsg.Length < 2)
                return false;
            // True when bit 0x20 of the second byte is set. Null input throws.
            return (recvMsg[1] & 0x20) > 0;
        }

        internal static bool ValidateMessage(byte[] msgBuff)
        {
            // The checks short-circuit in order. The length field must equal the whole buffer
            // size, so two frames read together fail. More than 8 bytes means at least one body
            // byte.
            return (msgBuff != null
                      && msgBuff.Length > 8
                      && msgBuff[0] == 0xA5
                      && msgBuff[1] == 0x5A
                      && msgBuff[msgBuff.Length - 2] == 0x0D
                      && msgBuff[msgBuff.Length - 1] == 0x0A
                      && ((msgBuff[2] << 8) + msgBuff[3]) == msgBuff.Length
                      && Checksum.CheckCRC(msgBuff));
        }
    }
}
