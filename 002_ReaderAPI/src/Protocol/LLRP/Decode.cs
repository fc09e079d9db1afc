using System;
using System.Collections.Generic;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// Splits the LLRP byte stream into frames by the 32-bit length in each 10-byte header. Bytes
    /// of an incomplete frame stay in buffList until the next Parse call, so one instance serves
    /// one connection.
    /// </summary>
    internal class Decode : IProcess
    {
        private List<byte> buffList = new List<byte>();

        #region IProcess 成员

        // The probe is the capabilities query; LLRP has no goodbye message that Reader uses.
        public IMessage ConnectMessage
        {
            get { return new MsgGetReaderCapability(); }
        }

        public IMessage DisconnectMessage
        {
            get { return null; }
        }

        /// <summary>
        /// Appends buff to the carried-over bytes and returns every complete frame. A byte whose
        /// version bits are not 1 cannot start a frame and is dropped.
        /// </summary>
        void IProcess.Parse(byte[] buff, out List<byte[]> msgAry)
        {
            msgAry = new List<byte[]>();
            if (buff == null)
            {
                return;
            }
            buffList.AddRange(buff);
            while (buffList.Count >= BaseMessage.HeaderLen)
            {
                long len = ((long)buffList[2] << 24) + (buffList[3] << 16) + (buffList[4] << 8) + buffList[5];
                if (((buffList[0] >> 2) & 0x07) != 1 || len < BaseMessage.HeaderLen)
                {
                    buffList.RemoveAt(0);
                    continue;
                }
                if (len > buffList.Count)
                {
                    return;
                }
                msgAry.Add(buffList.GetRange(0, (int)len).ToArray());
                buffList.RemoveRange(0, (int)len);
            }
        }

        /// <summary>
        /// RO_ACCESS_REPORT (61) and READER_EVENT_NOTIFICATION (63) become notifications; any
        /// other frame gives null.
        /// </summary>
        public IMessageNotification ParseMessageNotification(byte[] recvMsg)
        {
            IMessageNotification msgNotification = null;
            switch (GetMessageType(recvMsg))
            {
                case 61:
                    msgNotification = new MsgROAccessReport();
                    break;
                case 63:
                    msgNotification = new MsgReaderEventNotification();
                    break;
            }
            if (msgNotification != null)
            {
                msgNotification.ReceivedData = recvMsg;
            }
            return msgNotification;
        }

        /// <summary>
        /// The LLRP message ID, which a response echoes from its request. Frames the reader sends
        /// on its own (RO_ACCESS_REPORT 61, KEEPALIVE 62, READER_EVENT_NOTIFICATION 63) give 0,
        /// an ID no command gets, so their own IDs never match a waiting command.
        /// </summary>
        public uint GetMessageID(byte[] msg)
        {
            uint type = GetMessageType(msg);
            if (msg == null || msg.Length < BaseMessage.HeaderLen || (type >= 61 && type <= 63))
            {
                return 0;
            }
            return (uint)((msg[6] << 24) + (msg[7] << 16) + (msg[8] << 8) + msg[9]);
        }

        #endregion

        /// <summary>
        /// The 10-bit message type: low 2 bits of byte 0 and byte 1.
        /// </summary>
        public static uint GetMessageType(byte[] msg)
        {
            uint type = 0;
            if (msg != null && msg.Length >= 2)
            {
                type = (uint)(((msg[0] & 0x03) << 8) + msg[1]);
            }
            return type;
        }
    }
}
