/*
 * Turns the raw byte stream from the port into whole PRP frames, and each frame into a typed
 * message object. Parse appends incoming bytes to buffList, which persists between calls. It then
 * cuts out every frame that starts with 0x7E 0x55 and passes its CRC check, and keeps the
 * unconsumed tail for the next call. ParseMessageNotification reads the type from a frame and
 * instantiates the matching class by reflection, using the name stored in MessageType.msgType. It
 * stores the frame as that object's ReceivedData.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.PRP
{
    class Decode : IProcess
    {
        private List<byte> buffList = new List<byte>();
        private byte[] recvbuff;
        private bool start = false;
        public void Parse(byte[] buff, out List<byte[]>msgs)
        {
            List<byte[]> msgList = new List<byte[]>();
            for (int i = 0; i < buff.Length; i++)
            {
                this.buffList.Add(buff[i]);
            }
            // Nothing is parsed until more than 11 bytes are buffered, so msgs is empty for
            // shorter input.
            if (this.buffList.Count > 11)
            {
                int i = 0;
                int frameStart = 0;
                for (i = 0; i < this.buffList.Count - 2; i++)
                {
                    byte head0 = this.buffList[i];
                    byte head1 = this.buffList[i + 1];
                    if (0x7e == head0 && 0x55 == head1)
                    {
                        frameStart = i;
                        // If fewer than 12 bytes follow the header, the frame cannot be sized yet.
                        // Breaking here keeps the bytes from frameStart onward for the next call.
                        if (frameStart == this.buffList.Count - 1
                            || this.buffList.Count <= frameStart + 11)  //消息头{0x7E,0x55}
                        {
                            break;
                        }
                        // By default byte 2 gives the frame size minus 3.
                        int len = this.buffList[frameStart + 2];
                        // For types 0x3F and 0x41 the size comes instead from a 16-bit
                        // little-endian length at bytes 10-11, plus 11. For example, 0x20 0x00
                        // gives len 43 and a 46-byte frame.
                        if (this.buffList[frameStart + 8] == 0x3F || this.buffList[frameStart + 8] == 0x41)
                        {
                            int len1 = this.buffList[frameStart + 10] & 0xFF;
                            int len2 = (this.buffList[frameStart + 11] & 0xFF) << 8;
                            len = len1 + len2 + 11;
                        }
                        if (len > 0)
                        {
                            // An incomplete frame stops the scan and stays buffered until more
                            // bytes arrive.
                            if (this.buffList.Count - frameStart < (len + 3))
                            {
                                break;
                            }
                            byte[] msg = new byte[len + 3];
                            for (int k = frameStart; k < frameStart + msg.Length; k++)
                            {
                                int j = k - frameStart;
                                msg[j] = this.buffList[k];
                            }
                            bool isOK = false;
                            // The CRC covers everything between the 2-byte header and the 2-byte
                            // checksum, the same span MessageFrame.getMsgBuff uses.
                            byte[] calBuf = new byte[msg.Length - 4];
                            Array.Copy(msg, 2, calBuf, 0, calBuf.Length);
                            byte[] cBys = Util.Int32ToBytesUnReverse(CheckSum.calCrc(calBuf, 0, calBuf.Length));
                            if (cBys[0] == msg[msg.Length - 2] && cBys[1] == msg[msg.Length - 1])
                            {
                                isOK = true;
                            }
                            // A frame that fails the check is not returned, and the scan resumes
                            // one byte after its header.
                            if (isOK)
                            {
                                msgList.Add(msg);
                                // Setting i to the frame's last byte lets the loop's increment
                                // land on the first byte after the frame.
                                i = frameStart + msg.Length - 1;
                            }
                        }
                    }
                }
                // The kept tail starts at i. That is either the header of a frame still waiting,
                // or the last two bytes when the scan ran to the end, so a header split across
                // reads is not lost.
                List<byte> bufferTmp = new List<byte>();
                for (; i < this.buffList.Count; i++)
                {
                    bufferTmp.Add(this.buffList[i]);
                }
                this.buffList = bufferTmp;
            }
            msgs = msgList;
        }

        /// <summary>
        /// Returns null for an unknown type or when creating the object fails. The class is looked
        /// up in this namespace by its table name and created with no arguments.
        /// </summary>
        public IMessageNotification ParseMessageNotification(byte[] recvMsg)
        {
            IMessageNotification msgNotify = null;
            int mId = getMessageID(recvMsg);
            if (MessageType.msgType.ContainsKey((uint)mId))
            {
                try
                {
                    msgNotify = Activator.CreateInstance(Type.GetType(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace
                        + "." + MessageType.msgType[(uint)mId], true), null) as IMessageNotification;
                    msgNotify.ReceivedData = recvMsg;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return msgNotify;
        }

        public uint GetMessageID(byte[] msg)
        {
            return Convert.ToUInt32(getMessageID(msg));
        }

        public int getMessageID(byte[] msg)
        {
            // The type is read from bytes 8 and 9. Frames shorter than 10 bytes give -1, which
            // matches no table entry.
            int msgId = -1;
            if (msg.Length >= 10)
            {
                msgId = ((msg[9] << 8) & 0xff) + (msg[8] & 0xff);
            }
            return msgId;
        }

        public IMessage ConnectMessage
        {
            // Each read creates a new RFControll with body 0x02 0x00, the same command
            // Reader.Connect sends.
            get { return new RFControll(0x02); }
        }

        public IMessage DisconnectMessage
        {
            get { return null; }
        }
    }
}
