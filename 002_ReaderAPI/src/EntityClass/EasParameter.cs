/*
 * Holds EAS settings: an on/off flag, a time byte, and zeroed 12-byte EPC and mask arrays.
 */
namespace ReaderAPI.EntityClass
{
    public class EasParameter
    {
        public bool Enable;
        public byte Time;
        public byte[] EPC=new byte[12];
        public  byte[] Mask=new byte[12];
    }
}
