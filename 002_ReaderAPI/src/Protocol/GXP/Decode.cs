/*
 * Reassembles raw bytes from the reader into complete, CRC-checked frames and turns each frame
 * into a typed notification object. Parse keeps unconsumed bytes in a buffer that persists between
 * calls, so a frame split across reads is finished on a later call. Each complete frame's type
 * code is read from its fourth and fifth bytes and checked against MessageType.msgType.
 * ParseMessageNotification then uses the same lookup table to create the matching GXP class by
 * reflection and hands it the raw frame.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GXP
{
    internal class Decode : IProcess
    {
        /// <summary>
        /// Bytes carried over between Parse calls. After a call returns, anything left here is a
        /// partial frame or unsynced data, and the next call appends to it.
        /// </summary>
        private List<byte> buffList = new List<byte>();
        private byte[] recvbuff = null;

        #region IProcess 成员

        public IMessage ConnectMessage
        {
            get { return new MsgReaderInfoQuery(); }
        }

        public IMessage DisconnectMessage
        {
            get { return new MsgReaderInfoQuery(); }
        }

        /// <summary>
        /// Appends the new bytes, then loops: drop bytes until the buffer starts with the header
        /// followed by 0x00 0x01, check the type, length and CRC, and move each good frame into
        /// msgAry. A frame that is not yet complete ends the call and stays buffered for the next
        /// one.
        /// </summary>
        void IProcess.Parse(byte[] buff, out List<byte[]> msgAry)
        {
            msgAry = new List<byte[]>();
            if (buff == null)
            {
                return;
            }
            {
                for (int i = 0; i < buff.Length; i++)
                {
                    this.buffList.Add(buff[i]);
                }
                if (buffList.Count < MessageFrame.MsgMinLen) return;
                int len = 0;
                while (buffList.Count > 0)
                {
                    // Slides the buffer forward one byte at a time until the three-byte frame
                    // start lines up. The loop stops early once two or fewer bytes remain, and the
                    // length check below then returns.
                    while (this.buffList.Count>2&&(this.buffList[0] != MessageFrame.MsgHeader || this.buffList[1] != 0 || this.buffList[2] != 1))
                    {
                        this.buffList.RemoveAt(0);
                    }
                    if (buffList.Count < MessageFrame.MsgMinLen) return;
                    if (this.buffList[0] == MessageFrame.MsgHeader)
                    {
                        // An RS485 frame carries its address byte before the length.
                        int lenIndex = (this.buffList[3] & 0x20) > 0 ? 6 : 5;
                        if (0 <= this.buffList.Count - MessageFrame.MsgMinLen)
                        {
                            #region
                            // An unknown type code means this header match was a coincidence
                            // inside other data, so only one byte is dropped and the search
                            // restarts.
                            uint id = GetMessageType(this.buffList.ToArray());
                            //判断第6位有没有报文类型码，有则不为报文头字节，没有则删除
                            if (!MessageType.msgType.ContainsKey((ushort)id))
                            {
                                this.buffList.RemoveAt(0);
                                continue;
                            }
                            // Big-endian two-byte body length taken from index 5, or index 6 when
                            // the RS485 flag adds an address byte.
                            len = (Convert.ToInt32(this.buffList[lenIndex]) << 8) + Convert.ToInt32(this.buffList[lenIndex + 1]);
                            // A claimed body over 250 bytes is treated as a false header: the
                            // three header bytes are dropped and scanning resumes.
                            if (len > 250)
                            {
                                this.buffList.RemoveRange(0, 3);
                                continue;
                            }
                            // Whole frame length is body plus 9 fixed bytes plus 1 for RS485.
                            // Example: a non-RS485 frame with len 4 needs 13 bytes; with fewer,
                            // the bytes stay buffered until more arrive.
                            if (len + MessageFrame.MsgMinLen + lenIndex - 5 > this.buffList.Count)
                            {
                                return;
                            }

                            recvbuff = new byte[len + MessageFrame.MsgMinLen + lenIndex - 5];
                            Array.Copy(this.buffList.ToArray(), 0, recvbuff, 0, recvbuff.Length);
                            // A good CRC consumes the whole frame. A bad one drops only the first
                            // byte, so a real frame starting inside the rejected bytes can still
                            // be found.
                            if (Checksum.CheckCRC(recvbuff))
                            {
                                msgAry.Add(recvbuff);
                                this.buffList.RemoveRange(0, recvbuff.Length);
                            }
                            else
                            {
                                this.buffList.RemoveAt(0);
                                continue;
                            }
                            #endregion
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            return;
        }

        public IMessageNotification ParseMessageNotification(byte[] recvMsg)
        {
            IMessageNotification msgNotification = null;
            try
            {
                // The type is narrowed to 16 bits before lookup. The class name comes from the
                // table, and a missing or failing type throws inside the try, so the method
                // returns null.
                UInt32 type = (ushort)this.GetMessageType(recvMsg);
                if (MessageType.msgType.ContainsKey(type))
                {
                    msgNotification = (IMessageNotification)Activator.CreateInstance(Type.GetType("ReaderAPI.Protocol.GXP." + MessageType.msgType[type], true));
                    msgNotification.ReceivedData = recvMsg;
                }
            }
            catch (Exception exp)
            {
                System.Console.WriteLine(exp.ToString());
            }
            return msgNotification;
        }

        #endregion

        /// <summary>
        /// Takes the low 13 bits of bytes 3 and 4; masking with 0x1f clears the RS485 flag bit
        /// 0x20. Example: bytes 0x21, 0x10 give 0x0110. Returns 0 for null or for input under 5
        /// bytes.
        /// </summary>
        public uint GetMessageType(byte[] msg)
        {
            UInt32 type = 0;
            if (msg != null && msg.Length >= 5)
            {
                //低13位
                type = (UInt16)(((msg[3] & 0x1f) << 8) + msg[4]);
            }
            return type;
        }

        public uint GetMessageID(byte[] msg)
        {
            return Common.GetMessageID(msg);
        }

    }
}
