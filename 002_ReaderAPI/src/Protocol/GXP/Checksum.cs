/*
 * Computes and checks the 16-bit CRC that ends each frame. CheckCRC skips a leading header byte,
 * runs CRC_XModem over everything up to the last two bytes, and compares the result with those two
 * bytes read high byte first. Common.Validate calls it as its last check.
 */
using System;
using System.IO.Ports;

namespace ReaderAPI.Protocol.GXP
{
    internal class Checksum
    {
        /// <summary>
        /// CRC校验
        /// </summary>
        /// <param name="msgBuff">需要校验的数据</param>
        /// <returns>true: 校验通过，false: 校验失败</returns>
        public static bool CheckCRC(byte [] msgBuff)
        {
            if (msgBuff != null)
            {
                // A frame of two bytes or fewer cannot hold data and a CRC, so it fails, as does
                // null.
                if( msgBuff.Length > 2)
                {
                    int length = msgBuff.Length - 2;
                    int index = 0;
                    // The header byte is not part of the checked range, e.g. a 10-byte frame with
                    // a header has its CRC taken over bytes 1 to 7.
                    if (msgBuff[0] == MessageFrame.MsgHeader)
                    {
                        index ++;
                        length --;
                    }
                    byte[] temp = new byte[length];
                    Array.Copy(msgBuff, index, temp, 0, length);
                    byte[] buff = new byte[2];
                    Array.Copy(msgBuff, msgBuff.Length-2, buff, 0, 2);
                    byte[] target = new byte[2];

                    ushort CRCResult = CRC_XModem(temp);
                    // The trailing CRC is stored high byte first, so the result is split the same
                    // way before comparing.
                    target[0] = (byte)((CRCResult >> 8) & 0xFF);
                    target[1] = (byte)(CRCResult & 0xFF);

                    if( EqualsByteArray(target, buff))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 判断两数组是否相等
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public static bool EqualsByteArray(byte [] source, byte[]target)
         {
             // Compares by hex text such as "AB-CD", which matches only when both arrays have the
             // same length and the same bytes in the same order.
             string str1 = System.BitConverter.ToString(source);
             string str2 = System.BitConverter.ToString(target);
             if (str1.Equals(str2))
             {
                 return true;
             }
            return false;
         }
        /// <summary>
        /// CRC_XModem算法
        /// </summary>
        /// <param name="bytes">需要校验的字节数组</param>
        /// <returns>校验后的结果</returns>
        public static UInt16 CRC_XModem(byte[] bytes)
        {
            // Starts at 0 with polynomial 0x1021, takes bits most significant first and applies no
            // final XOR; e.g. the single byte 0x01 leaves the register at 0 for seven bits, and
            // the last 1 bit gives 0x1021.
            UInt32 CRC = 0x00000000;
            UInt32 POLYNOMIAL = 0x00001021;
            for( int j = 0; j < bytes.Length; j++)
            {
                byte b = bytes[j];
                for (int i = 0; i < 8; i++)
                {
                    bool Bit = ((b >> (7 - i) & 1) == 1);
                    // The feedback bit is bit 15 before the shift, so bits carried above bit 15 in
                    // the 32-bit register never affect the result.
                    bool C15 = ((CRC >> 15 & 1) == 1);
                    CRC <<= 1;
                    if (C15 ^ Bit)
                    {
                        CRC ^= POLYNOMIAL;
                    }
                }
            }

            // The shifts leave bits above bit 15 in the register, so only the low 16 bits are
            // kept.
            CRC = (CRC & 0xffff);
            return (UInt16)CRC;
        }


    }
}
