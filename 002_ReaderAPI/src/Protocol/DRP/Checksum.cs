/*
 * Declares the CRC polynomial and preset value next to a static calCrc entry point.
 */
namespace ReaderAPI.Protocol.DRP
{
	public class Checksum
	{
		private static readonly int POLYNOMIAL = 33800;
		private static readonly int PRESET_VALUE = 65535;
		public static int calCrc(byte[] frame, int start, int len)
		{
			return 0;
		}
	}
}
