/*
 * Splits the byte stream from the reader into whole frames and turns each frame into a typed
 * notification object. Parse joins new bytes to any tail kept in recvbuff from the previous call.
 * It then scans for the A5 5A header, reads the big-endian length at bytes 2-3, and passes
 * candidates of 9 to 500 bytes to Common.ValidateMessage. Valid frames are returned in msgAry,
 * skipped bytes are logged, and an unfinished tail is kept for the next call, so one instance must
 * serve one stream in order. ParseMessageNotification maps byte 4 of a frame through
 * MessageType.msgType to a class built by reflection.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.Core;
using System.Reflection;

namespace ReaderAPI.Protocol.RRP
{
    internal class Decode : IProcess
    {
        /// <summary>
        /// Bytes carried over to the next Parse call: the start of a frame whose end has not
        /// arrived, or a lone trailing 0xA5. Null when nothing is pending.
        /// </summary>
        private byte[] recvbuff = null;

        public IMessage ConnectMessage
        {
            get { return new MsgFirmwareVersionQuery(); }
        }

        /// <summary>
        /// Same request as ConnectMessage; each read of either property builds a new object.
        /// </summary>
        public IMessage DisconnectMessage
        {
            get { return new MsgFirmwareVersionQuery(); }
        }

        void IProcess.Parse(byte[] buff, out List<byte[]> msgAry)
        {
            // msgAry is always assigned, so a null buff returns an empty list and leaves any
            // pending tail untouched.
            msgAry = new List<byte[]>();
            if (buff == null)
            {
                return;
            }
            byte[] revbuffer = null;
            if (recvbuff == null)
            {
                recvbuff = buff;
            }
            else
            {
                // The pending tail goes first, so a frame split across two reads is seen whole.
                byte[] tempbuffer = new byte[buff.Length + recvbuff.Length];
                Array.Copy(recvbuff, 0, tempbuffer, 0, recvbuff.Length);
                Array.Copy(buff, 0, tempbuffer, recvbuff.Length, buff.Length);
                recvbuff = tempbuffer;
            }

            // Under 8 bytes in total cannot hold a frame's fixed fields, so everything stays in
            // recvbuff until the next call.
            if (recvbuff.Length < 8)
            {
                return;
            }
            // From here on, the work is done on revbuffer; recvbuff is rebuilt below only when a
            // tail must be kept.
            revbuffer = recvbuff;
            recvbuff = null;
            
            int offset = 0;
            int msglen = 0;
            // msgBeginOffset marks the first byte not yet returned or logged; the span from it to
            // offset is what gets logged as dropped.
            int msgBeginOffset = 0;


            // Runs to the last byte; a header check reads two bytes only when both are present.
            while (offset < revbuffer.Length)
            {
                if (offset < revbuffer.Length - 1 && revbuffer[offset] == 0xa5 && revbuffer[offset + 1] == 0x5a)
                {
                    // The length is read only if more than 8 bytes remain from offset; otherwise
                    // the rest is kept as the tail. Example: in 20 bytes with a header at 12, the
                    // test 12 < 12 fails, so bytes 12-19 wait for the next call.
                    if (offset < revbuffer.Length - 8)
                    {
                        // Total frame length, header to trailer: bytes 00 0E give 14.
                        msglen = revbuffer[offset + 2] << 8 | revbuffer[offset + 3];
                    }
                    else
                    {
                        recvbuff = new byte[revbuffer.Length - offset];
                        Array.Copy(revbuffer, offset, recvbuff, 0, recvbuff.Length);
                        // Nothing was skipped before this header, so leave without logging.
                        if (offset == msgBeginOffset)
                        {
                            break;
                        }
                        else
                        {
                            byte[] val = new byte[offset - msgBeginOffset];
                            Array.Copy(revbuffer, msgBeginOffset, val, 0, val.Length);
                            Log.Debug("丢失的数据2：" + val.ConvertByteArrayToHexString()); 
                        }
                        return;
                    }
                    // A length above 500 or of 8 or less marks a false header: step one byte and
                    // keep scanning.
                    if (msglen > 500 || msglen <= 8)
                    {
                        offset++;
                        continue;
                    }
                    if (msglen <= revbuffer.Length - offset)
                    {
                        byte[] msgSplit = new byte[msglen];
                        Array.Copy(revbuffer, offset, msgSplit, 0, msgSplit.Length);
                        if (Common.ValidateMessage(msgSplit))
                        {
                            msgAry.Add(msgSplit);
                            offset += msgSplit.Length;
                            msgBeginOffset = offset;
                        }
                        else
                        {
                            // The frame failed validation, so its span is searched for a later
                            // header in case a real frame starts inside it.
                            bool isTempMsg = false;
                            for (int j = offset + 1; j < msglen + offset && j + 1 < revbuffer.Length; j++)
                            {
                                if (revbuffer[j] == 0xa5 && revbuffer[j + 1] == 0x5a)
                                {
                                    isTempMsg = true;
                                    byte[] val = new byte[j - msgBeginOffset];
                                    Array.Copy(revbuffer, msgBeginOffset, val, 0, val.Length);
                                    Log.Debug("丢失的数据3：" + val.ConvertByteArrayToHexString()); 
                                    offset = j;
                                    msgBeginOffset = j;
                                    break;
                                }
                            }
                            // No header found inside the span: log from msgBeginOffset to the end
                            // and jump past the claimed length.
                            if (!isTempMsg)
                            {
                                byte[] val = new byte[revbuffer.Length - msgBeginOffset];
                                Array.Copy(revbuffer, msgBeginOffset, val, 0, val.Length);
                                Log.Debug("丢失的数据4：" + val.ConvertByteArrayToHexString());
                                msgBeginOffset = offset = msglen + offset;
                            }
                        }
                    }
                    else
                    {
                        // Frame not complete yet: keep everything from offset on as the tail.
                        recvbuff = new byte[revbuffer.Length - offset];
                        Array.Copy(revbuffer, offset, recvbuff, 0, recvbuff.Length);
                        // Short frames or short tails just wait for more data. For longer ones the
                        // length may be false, so the tail is searched for a later header whose
                        // full frame is present and valid.
                        if (msglen <= 50 || recvbuff.Length <= 10)
                        {
                            break;
                        }
                        bool hasMsg = false;
                        for (int k = 1; k < recvbuff.Length - 1; k++)
                        {
                            if (recvbuff[k] == 0xa5 && recvbuff[k + 1] == 0x5a)
                            {
                                int templen = 0;
                                // templen stays 0 when fewer than 8 bytes follow k.
                                if (k <= recvbuff.Length - 8)
                                {
                                    templen = recvbuff[k + 2] << 8 | recvbuff[k + 3];
                                }
                                if (templen <= recvbuff.Length - k)
                                {
                                    byte[] msgSplit = new byte[templen];
                                    Array.Copy(recvbuff, k, msgSplit, 0, msgSplit.Length);
                                    if (Common.ValidateMessage(msgSplit))
                                    {
                                        msgAry.Add(msgSplit);
                                        // offset counts in revbuffer and k in recvbuff, so both
                                        // are added. The tail is then dropped because scanning
                                        // continues in revbuffer.
                                        offset = offset + k + msgSplit.Length;
                                        msgBeginOffset = offset;
                                        byte[] val = new byte[k];
                                        Array.Copy(recvbuff, 0, val, 0, val.Length);
                                        Log.Debug("丢失的数据5：" + val.ConvertByteArrayToHexString());
                                        hasMsg = true;
                                        recvbuff = null;
                                        break;
                                    }
                                }
                            }
                        }
                        // No frame was recovered: keep the tail and wait.
                        if (!hasMsg)
                        {
                            break;
                        }

                    }

                }
                else 
                {
                    // At the last byte, log what was skipped. A final 0xA5 is kept so it can pair
                    // with a 0x5A at the start of the next read.
                    if (offset == revbuffer.Length - 1)
                    {
                        byte[] val = new byte[revbuffer.Length - msgBeginOffset];
                        Array.Copy(revbuffer, msgBeginOffset, val, 0, val.Length);
                        Log.Debug("丢失的数据1：" + val.ConvertByteArrayToHexString());
                        if (revbuffer[offset] == 0xa5)
                        {
                            recvbuff = new byte[] { 0xa5 };
                        }
                    }
                    offset++;
                    continue;
                }
            }
        }

        public IMessageNotification ParseMessageNotification(byte[] recvMsg)
        {
            IMessageNotification msgNotification = null;
            // getMessageID already maps byte 4 to a RequestID; that value, cast to byte, is the
            // key used here, and a missing key yields null.
            byte msgCode = (byte)getMessageID(recvMsg);
            if (MessageType.msgType.ContainsKey(msgCode))
            {
                // The name from the table is resolved in this class's namespace; the true argument
                // makes GetType throw if no such type exists.
                msgNotification = (IMessageNotification)Activator.CreateInstance(
                    Type.GetType(MethodInfo.GetCurrentMethod().DeclaringType.Namespace + "."
                    + MessageType.msgType[msgCode].Name,
                    true));
                msgNotification.ReceivedData = recvMsg;
            }
            return msgNotification;
        }

        public uint GetMessageID(byte[] msg)
        {
            return getMessageID(msg);
        }

        /// <summary>
        /// Frames under 5 bytes give uint.MaxValue, so the key tested is 0xFF. A code found in
        /// MessageType.msgType is replaced by its RequestID; otherwise the raw code is returned.
        /// </summary>
        internal uint getMessageID(byte[] recvMsg)
        {
            uint id = uint.MaxValue;
            if (recvMsg.Length >= 5)
                id = recvMsg[4];
            if (MessageType.msgType.ContainsKey((byte)id))
            {
                id = MessageType.msgType[(byte)id].RequestID;
            }
            return id;
        }
    }
}
