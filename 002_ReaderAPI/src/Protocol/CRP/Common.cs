/*
 * Reads a CRP frame's routing fields: the message type from the second and third bytes, the RS485
 * flag from bit 32 of the second byte, and whether a whole buffer has a matching header, declared
 * length and CRC.
 */
namespace ReaderAPI.Protocol.CRP
{
	internal class Common
	{
		internal static uint GetMessageID(byte[] recvMsg)
		{
			uint result = uint.MaxValue;
			if (recvMsg.Length >= 3)
			{
				result = ((uint)((uint)(recvMsg[1] & 31) << 8) + (uint)recvMsg[2]);
			}
			if (Common.IsRS485(recvMsg))
			{
				result = (result << 8) + (uint)recvMsg[3];
			}
			return result;
		}
		internal static bool IsRS485(byte[] recvMsg)
		{
			return recvMsg.Length >= 2 && (recvMsg[1] & 32) > 0;
		}
		internal static bool Validate(byte[] msgbuff)
		{
			int index = 0;
			if (msgbuff.Length >= 1)
			{
				if (170 != msgbuff[index])
				{
					return false;
				}
				index++;
			}
			if (msgbuff.Length >= 3)
			{
				if ((msgbuff[index] & 32) > 0)
				{
					index++;
				}
				index += 2;
			}
			// The declared body length plus index plus four accounts for the two length bytes and
			// the two CRC bytes; with no address byte and a 5-byte body, 5 + 3 + 4 = 12 bytes.
			if (msgbuff.Length >= index + 2 && (msgbuff[index] << 8) + msgbuff[index + 1] + index + 4 != msgbuff.Length)
			{
				return false;
			}
			if (!Checksum.CheckCRC(msgbuff))
			{
				return false;
			}
			return true;
		}
	}
}
