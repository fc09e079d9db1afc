/*
 * Turns raw receive chunks into whole frames, and whole frames into notification objects. Parse
 * keeps an unfinished tail in recvbuff between calls, so one instance must be fed the chunks in
 * arrival order. A frame is accepted by checkData when it has the 0x55 head, a length field
 * matching its size, and a correct CRC. The static helpers pull the type code and the body from a
 * frame for the command classes.
 */
using ReaderAPI.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReaderAPI.Protocol.VALLEZO
{
    class Decode : IProcess
    {
        List<byte> buffList = new List<byte>();
        byte[] recvbuff = null;
        #region IProcess Members
        public IMessage ConnectMessage
        {
            get { return new GetPortNumber(); }
        }

        public IMessage DisconnectMessage
        {
            get { return null; }
        }
        public IMessageNotification ParseMessageNotification(byte[] recvMsg)
        {
            IMessageNotification msgNotification = null;
            UInt32 msgType = getRxMessageID(recvMsg);
            if (MessageType.msgType.ContainsKey(msgType))
            {
                // The class name comes from MessageType.msgType and is joined to the namespace of
                // this class. Passing true to Type.GetType makes a missing class throw rather than
                // return null. A type code absent from the dictionary yields a null result
                // instead.
                msgNotification = (IMessageNotification)Activator.CreateInstance(Type.GetType(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace + "."
                    + MessageType.msgType[msgType], true));
                msgNotification.ReceivedData = recvMsg;
            }
            return msgNotification;
        }

        void IProcess.Parse(byte[] buff, out List<byte[]> msgAry)
        {
            msgAry = new List<byte[]>();
            if (buff == null)
                return;

            byte[] rxBuff = null;
            // The tail held from the previous call is placed in front of the new bytes so a split
            // frame can be rejoined.
            if (recvbuff == null)
            {
                recvbuff = buff;
            }
            else
            {
                byte[] rxBytes = new byte[buff.Length + recvbuff.Length];
                Array.Copy(recvbuff, 0, rxBytes, 0, recvbuff.Length);
                Array.Copy(buff, 0, rxBytes, recvbuff.Length, buff.Length);
                recvbuff = rxBytes;
            }
            // Fewer than five bytes are kept in recvbuff untouched until more data arrives.
            if (recvbuff.Length < 5)
            {
                return;
            }
            rxBuff = recvbuff;
            recvbuff = null;
            List<byte> msgBuff = new List<byte>();
            foreach (byte b in rxBuff)
            {
                // A 0x55 may start a new frame or be a data byte inside one, so the decision
                // depends on what has been gathered so far.
                if (b == 0x55 && msgBuff.Count > 0)
                {
                    // Bytes gathered before any head byte cannot belong to a frame and are
                    // dropped.
                    if (msgBuff[0] != 0x55)
                    {
                        msgBuff.Clear();
                    }
                    else if (checkData(msgBuff.ToArray()))
                    {
                        msgAry.Add(msgBuff.ToArray());
                        msgBuff.Clear();
                    }
                    else if (msgBuff.Count <= 2 || (msgBuff[1] << 8) + msgBuff[2] + 5 <= msgBuff.Count)
                    {
                        msgBuff.Clear();
                    }
                }
                msgBuff.Add(b);
            }

            // The last frame has no following 0x55 to close it, so it is cut at its declared size.
            // Example: length field 4 and 9 or more bytes gathered gives a 9-byte candidate. Any
            // bytes after it are dropped by the Clear, whether or not the candidate passes.
            if (msgBuff.Count > 0 && msgBuff[0] == 0x55)
            {
                if (msgBuff.Count > 2)
                {
                    int len = (msgBuff[1] << 8) + msgBuff[2];
                    byte[] buff1 = null;
                    if (len <= (msgBuff.Count - 5))
                    {
                        buff1 = new byte[len + 5];
                        Array.Copy(msgBuff.ToArray(), 0, buff1, 0, buff1.Length);
                        if (checkData(buff1))
                        {
                            msgAry.Add(buff1);
                        }
                        msgBuff.Clear();
                    }
                }
            }
            else
            {
                msgBuff.Clear();
            }

            // Only a head-led partial frame survives to here, for example 6 bytes with length
            // field 4, which still lacks three bytes.
            if (msgBuff.Count > 0)
            {
                //未处理完的数据要传给下一个接收到的数据
                recvbuff = msgBuff.ToArray();
            }
        }

        private bool checkData(byte[] msg)
        {
            bool ret = false;
            if (msg != null && msg.Length >= 7
                && msg[0] == 0x55 && ((msg[1] << 8) + msg[2]) == msg.Length - 5
                && CRCClass.ValidateCRC(msg))
                ret = true;

            return ret;
        }

        UInt32 IProcess.GetMessageID(byte[] rxMsg)
        {
            return getRxMessageID(rxMsg);
        }

        #endregion

        /// <summary>
        /// Reads the big-endian type code at indexes 5 and 6 of a long-header frame. A null input
        /// or one shorter than 7 bytes gives 0.
        /// </summary>
        internal static UInt32 getRxMessageID(byte[] msg)
        {
            UInt32 type = 0;
            if (msg != null && msg.Length >= 7)
                type = ((UInt32)msg[5] << 8) + msg[6];

            return type;
        }

        internal static byte[] getRxMessageData(byte[] msg)
        {
            if (msg == null || msg.Length <= 7)
                return null;

            byte[] msgData = null;
            // The body sits between the seven header bytes and the two CRC bytes, so a nine-byte
            // frame gives an empty array and a ten-byte frame gives its single body byte.
            msgData = new byte[msg.Length - 9];
            Array.Copy(msg, 7, msgData, 0, msgData.Length);

            return msgData;
        }
        
    }
}
