/*
 * Base for the protocol's messages, holding the frame constants and per-message fields, and
 * serializing a message into an outgoing frame. The frame is header 0x5a 00 01, two type bytes
 * (0x20 set in the first when RS485), an optional address byte, a two-byte body length, the body
 * and a two-byte CRC. Decode reads frames of this same shape, using MsgHeader and MsgMinLen for
 * resync and length checks.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GXP
{
    internal abstract class MessageFrame
    {
        protected static byte msgHeader = 0x5a;
        /// <summary>
        /// The 9 fixed bytes are 3 header bytes, 2 type bytes, 2 length bytes and 2 CRC bytes;
        /// RS485 adds one address byte.
        /// </summary>
        protected static byte msgMinLen = 9;

        public static byte MsgHeader 
        {
            get { return msgHeader; }
        }

        public static byte MsgMinLen
        {
            get { return msgMinLen; }
        }

        protected uint msgType; //消息类型
        protected internal byte address;
        protected UInt16 bodyLength;//消息体长度
        protected byte[] msgBody;//消息体数据
        protected UInt16 crc;//crc 发送时无需设置
        public bool IsRS485;

        /// <summary>
        /// Maps reader error codes 0–8 to their message text.
        /// </summary>
        public static Dictionary<byte, string> ERROR_DICTIONARY = new Dictionary<byte, string>
                                                               {
                                                                   
                                                                       {0, "错误的类型号"},
                                                                       {1, "CRC校验错误"},
                                                                       {2, "错误的MID"},
                                                                       {3, "协议控制字其他错误"},
                                                                       {4, "当前状态无法执行该指令"},
                                                                       {5, "指令队列已满"},
                                                                       {6, "消息参数不完整"},
                                                                       {7, "帧长度超过限制"},
                                                                       {8, "其他错误"}
                                                                   
                                                               };

        /// <summary>
        /// 获取要发送到射频模块的数据
        /// </summary>
        /// <returns>数据对象</returns>
        public byte[] GetMsgBuff()
        {
            // A null body is replaced with an empty array, so a message with no body still
            // produces a 9-byte (or 10-byte RS485) frame with length 0.
            if (msgBody == null) msgBody = new byte[0];
            int buflen = msgMinLen + msgBody.Length;
            if (this.IsRS485) buflen = buflen + 1;
            byte[] buff = new byte[buflen];
            int index = 0;
            //Header
            buff[index] = msgHeader;
            index++;
            buff[index] = 0x00;
            index++;
            buff[index] = 0x01;
            index++;
            //MsgType
            //Fixed Part
            buff[index] = (byte)(((msgType & 0x0000FF00) >> 8) + (IsRS485?0x20:0x00));
            index++;
            buff[index] = (byte)((msgType & 0x000000FF));
            index++;
            if (IsRS485)
            {
                //addr
                buff[index] = this.address;
                index++;
            }
            //lenth
            buff[index] = (byte)((msgBody.Length & 0xFF00) >> 8);
            index++;
            buff[index] = (byte)(msgBody.Length & 0x00FF);
            index++;
            //MsgBody,数据域可以为空
            Array.Copy(msgBody, 0, buff, index, msgBody.Length);
            index = index + msgBody.Length;
            //CRC
            byte[] crcBuff = new byte[buflen - 3];
            Array.Copy(buff, 1, crcBuff, 0, crcBuff.Length);
            ushort crc = Checksum.CRC_XModem(crcBuff);
            buff[index++] = (byte)(crc >> 8 & 0x00FF);
            buff[index++] = (byte)(crc);
            return buff;
        }
      
    }
}
