using System;
using System.Collections.Generic;
using System.Reflection;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// The decode methods
    /// </summary>
    class Decode:IProcess
    {
        /// <summary>
        /// Holds bytes between Parse calls, so a frame split across reads is completed on a later
        /// call. This makes an instance stateful, so one instance should serve one stream.
        /// </summary>
        List<byte> buffList = new List<byte>();

        /// <summary>
        /// Unique interface, parse the data in the container whether in protocol.
        /// The parsed data stored at the header position of the container, and Removes them at the same time.
        /// </summary>
        /// <param name="buff">The data from the reader used to parse.</param>
        /// <param name="msgAry">The parsed correctly into the host command.</param>
        void IProcess.Parse(byte[] buff, out List<byte[]> msgAry)
        {
            msgAry = new List<byte[]>();
            if (buff == null)
            {
                return;
            }
            ///add the data to the buffer
            for (int i = 0; i < buff.Length; i++)
            {
                buffList.Add(buff[i]);
            }
            // Fewer than 6 bytes cannot hold a complete frame, so the bytes are kept and nothing
            // is returned yet.
            if (buffList.Count < 6)
            {
                return;
            }
            int length = 0;
            while (buffList.Count > 0)
            {
                ///if the head bytes isn't 0xEA,will remove it
                while (buffList.Count > 0 && buffList[0] != 0xEA )
                {
                    buffList.RemoveAt(0);
                }
                if (buffList.Count > 0 && buffList[0] == 0xEA )
                {
                    ///if remain buffer length are less
                    ///than 6 bytes, will quit. 
                    if (0 > buffList.Count - 6)
                    {
                        break;
                    }
                    ///calculate the data length
                    ///if msgLen longer than what has been taken,
                    ///quick the loop.
                    length = (buffList[1] << 8) + buffList[2];
                    // Incomplete frame: keep the bytes and wait for more data.
                    if (length + 3 > buffList.Count)
                    {
                        break;
                    }
                    byte[] tempRecv = new byte[length + 3];
                    Array.Copy(buffList.ToArray(), 0, tempRecv, 0, tempRecv.Length);
                    ///validate the data is correct
                    if (checkData(tempRecv))
                    {
                        msgAry.Add(tempRecv);
                        ///remove the correct data from the buffer
                        buffList.RemoveRange(0, tempRecv.Length);
                    }
                    else
                    {
                        ///check wrong data failed,remove the header Byte
                        buffList.RemoveAt(0);
                    }
                }
            }
        }

        public IMessage ConnectMessage 
        {
            // Connect and disconnect both use a version query, which serves as a probe.
            get { return new Gate_CtrbVersionQuery(); }
        }

        public IMessage DisconnectMessage 
        {
            get { return new Gate_CtrbVersionQuery(); }
        }

        /// <summary>
        /// used to validate whether one complete data package of the GRP protocol
        /// </summary>
        /// <param name="msg">the data for validation</param>
        /// <returns></returns>
        private bool checkData(byte[] msg)
        {
            bool result = false;
            if (msg != null
                //test the header
                && msg.Length >= 5
                && msg[0] == 0xEA
                //test the message length
                && (msg[1] << 8) + msg[2] == msg.Length - 3
                //test the crc code
                && CRCClass.ValidateCRC(msg))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Create the message notification that matches the received message.
        /// </summary>
        /// <param name="recvMsg">The message received into the host.</param>
        /// <returns>The message notification, or null if the message ID is unknown.</returns>
        public IMessageNotification ParseMessageNotification(byte[] recvMsg)
        {
            IMessageNotification message = null;
            uint msgID = getRxMessageID(recvMsg);
            if (MessageType.msgType.ContainsKey(msgID))
            {
                // The class name from msgType is resolved within this namespace, for example
                // ReaderAPI.Protocol.GRP.Gate_CtrbRestart. Unknown IDs return null.
                message = (IMessageNotification)Activator.CreateInstance(
                    Type.GetType(MethodInfo.GetCurrentMethod().DeclaringType.Namespace
                    + "." + MessageType.msgType[msgID], true));
                message.ReceivedData = recvMsg;

            }
            return message;
        }

        /// <summary>
        /// Decodes a frame taken out of a passthrough reply with the decoder for that protocol (GXP,
        /// CRP, LRP or RRP). Any other version returns null.
        /// </summary>
        public static IMessageNotification ParseSubMessageNotification(byte[] subMsg, ProtocolVersion pVer)
        {
            IMessageNotification message = null;
            switch (pVer)
            {
                case ProtocolVersion.GXP:
                    message = new ReaderAPI.Protocol.GXP.Decode().ParseMessageNotification(subMsg);
                    break;
                case ProtocolVersion.CRP:
                    ReaderAPI.Protocol.CRP.Decode dc_crp = new ReaderAPI.Protocol.CRP.Decode();
                    message = dc_crp.ParseMessageNotification(subMsg);
                    break;
                case ProtocolVersion.LRP:
                    ReaderAPI.Protocol.LRP.Decode dc_lrp = new ReaderAPI.Protocol.LRP.Decode();
                    message = dc_lrp.ParseMessageNotification(subMsg);
                    break;
                case ProtocolVersion.RRP:
                    ReaderAPI.Protocol.RRP.Decode dc_rrp = new ReaderAPI.Protocol.RRP.Decode();
                    message = dc_rrp.ParseMessageNotification(subMsg);
                    break;
            }
            return message;
        }

        /// <summary>
        /// Get the Message ID in RRPC from message protocol.
        /// </summary>
        /// <param name="rxMsg">The message received into the host.</param>
        /// <returns>The Message ID in RRPC in received data.</returns>
        uint IProcess.GetMessageID(byte[] rxMsg)
        {
            return getRxMessageID(rxMsg);
        }

        /// <summary>
        /// Get the Message ID in RRPC from message protocol.
        /// </summary>
        /// <param name="msg">The message received into the host.</param>
        /// <returns>The Message ID in RRPC in received data.</returns>
        internal static uint getRxMessageID(byte[] msg)
        {
            uint msgID = 0;
            if (msg != null && msg.Length >= 5)
            {
                // Byte 4 is the type byte. 0xA2 is folded into 0xA1 so both map to one message
                // class.
                msgID = msg[4];
                if (msgID == 0xA2)
                {
                    msgID = 0xA1;
                }
            }
            return msgID;
        }

        internal static byte[] getRxMessageData(byte[] msg)
        {
            // Returns the bytes between the type byte and the checksum. A 7-byte frame gives a
            // 1-byte payload, which is usually the result byte. A frame of 6 bytes or fewer has no
            // payload and returns null.
            if (msg == null || msg.Length <= 6)
            {
                return null;
            }
            byte[] data = null;
            data = new byte[msg.Length - 6];
            Array.Copy(msg, 5, data, 0, data.Length);
            return data;
        }
    }
}
