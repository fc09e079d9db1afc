/*
 * Computes and checks the 16-bit CRC that seals each frame: polynomial 0x8005, seed 0, bits fed
 * most significant first. TransmitterData appends the result high byte first as the last two frame
 * bytes. ValidateCRC recomputes it over the same span and compares it with those bytes.
 */
using System;

namespace ReaderAPI.Protocol.VALLEZO
{
    class CRCClass
    {
        /// <summary>
        /// 输入数据为：长度 +类型 +数据输入块
        /// </summary>
        /// <param name="ptr"></param>
        /// <returns></returns>
        public static UInt16 GetCRC(byte[] ptr)
        {
            UInt16 lv_j;
            UInt32 lv_CRC = 0x0000;
            for (int i = 0; i < ptr.Length; i++)
            {
                // The mask walks from 0x80 down to 0x01, so each byte's bits enter the register
                // most significant first.
                for (lv_j = 0x80; lv_j != 0; lv_j >>= 1)
                {
                    if ((lv_CRC & 0x8000) != 0)
                    {
                        // Shift binds tighter than XOR, so this is (lv_CRC << 1) ^ 0x8005.
                        // Together with the data-bit XOR below, the polynomial is applied once
                        // when the old top bit and the data bit differ, and cancels when both are
                        // set.
                        lv_CRC = lv_CRC << 1 ^ 0x8005;
                    }
                    else
                    {
                        lv_CRC = lv_CRC << 1;
                    }
                    if ((ptr[i] & lv_j) != 0)
                    {
                        lv_CRC = lv_CRC ^ 0x8005;
                    }
                }
            }
            // Bits above 15 that build up in the 32-bit accumulator only move upward and never
            // affect the low 16, so the cast gives the CRC.
            return (UInt16)lv_CRC;
        }


        /// <summary>
        /// 微波天线发送和接收缓冲命令
        /// 用户数据区：2字节长度(不含长度位和CRC位)+1字节数据类型+(0-128)字节的数据块
        /// 用户数据区后接CRC16校验，用于本次用户数据的校验
        /// 注：发送命令用户数据区不大于128字节，接收数据用户数据区不大于256字节
        /// </summary>
        /// <param name="msgBuff"></param>
        /// <returns></returns>
        public static Boolean ValidateCRC(byte[] msgBuff)
        {
            // Seven bytes is also the minimum length Decode.checkData accepts before calling this.
            if (msgBuff.Length < 7)
                return false;
            // Head byte dropped at the front, two CRC bytes at the end.
            byte[] data = new byte[msgBuff.Length - 3];
            Array.Copy(msgBuff, 1, data, 0, data.Length);
            UInt16 crcBuff = GetCRC(data);

            //读取消息中的CRC
            UInt16 crcMsg = (UInt16)((msgBuff[msgBuff.Length - 2] << 8) + msgBuff[msgBuff.Length - 1]);
            return (crcBuff == crcMsg);
        }


    }
}
