/*
 * Turns a raw byte stream from the reader into checked frames and then into message objects. Parse
 * appends each read to buffList, which persists between calls. It then resynchronises on the 0xA0
 * header and cuts out Length+2 bytes once they have all arrived, keeping a frame only if checkData
 * accepts it. ParseMessageNotification reads the command ID from offset 3 and uses reflection to
 * build the class that MessageType.msgType names for that ID. getRxMessageData lifts the data
 * bytes out of a frame for the message classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.LRP
{
    class Decode : ReaderAPI.Core.IProcess
    {
        public IMessage ConnectMessage
        {
            get { return new WorkAntennaQuery(); }
        }

        public IMessage DisconnectMessage
        {
            get { return new WorkAntennaQuery(); }
        }

        public IMessageNotification ParseMessageNotification(byte[] recvMsg)
        {
            IMessageNotification msg = null;
            uint msgId = getRxMessageID(recvMsg);

            if (MessageType.msgType.ContainsKey(msgId))
            {

                // The table's class name is joined to this class's own namespace, so it must name
                // a class in ReaderAPI.Protocol.LRP with a parameterless constructor. An ID
                // missing from msgType leaves msg null.
                msg = (IMessageNotification)Activator.CreateInstance(Type.GetType((System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace + "." + MessageType.msgType[msgId]), true));
                msg.ReceivedData = recvMsg;
            }

            return msg;
        }

        byte[] recvbuff = null;
        //匹配报文格式
        void ReaderAPI.Core.IProcess.Parse(byte[] buff, out List<byte[]> msgAry)
        {
            msgAry = new List<byte[]>();

            if (buff == null)
                return;

            // Bytes are appended instead of parsed in place, so a frame split across two reads is
            // completed on a later call.
            for (int i = 0; i < buff.Length; i++)  //数据写入list
            {
                buffList.Add(buff[i]);
            }

            if (buffList.Count < MessageFrame.MsgMinLen)
            {
                return;
            }

            int msgLen;
            while (buffList.Count > 0)
            {
                while (buffList.Count > 0 && buffList[0] != MessageFrame.MsgHeader)
                {
                    buffList.RemoveAt(0);
                }

                if (buffList.Count < MessageFrame.MsgMinLen)
                    return;

                if (buffList[0] == MessageFrame.MsgHeader)
                {
                    if (MessageFrame.MsgMinLen > buffList.Count)
                        break;

                    // Two headers in a row: the first is dropped and the second is tried as the
                    // frame start.
                    if (buffList[1] == MessageFrame.MsgHeader)
                    {
                        buffList.RemoveAt(0);
                        continue;
                    }

                    // Length counts address, command, data and checksum, so A0 03 01 89 D3 has
                    // Length 3 and is 5 bytes long.
                    msgLen = buffList[1];

                    if (msgLen + 2 > buffList.Count)
                        break;

                    byte[] msg = new byte[msgLen + 2];
                    Array.Copy(buffList.ToArray(), 0, msg, 0, msg.Length);

                    if (checkData(msg))
                    {
                        msgAry.Add(msg);
                        buffList.RemoveRange(0, msg.Length);
                    }
                    else
                    {
                        // Only the header byte is dropped, so a corrupt length byte cannot swallow
                        // a real frame that follows it.
                        buffList.RemoveAt(0);
                    }
                }

            }

        }

        //校验数据合法性
        private bool checkData(byte[] msg)
        {
            bool isRight = false;

            if ((msg != null) && (msg.Length >= 5))
            {
                // The last byte must make the sum of all bytes zero mod 256. For A0 03 01 89 the
                // sum is 0x12D, so the checksum byte must be 0xD3.
                if ((msg[0] == MessageFrame.MsgHeader) && ((msg[1] == msg.Length - 2) && CRCClass.ValidateCRC(msg)))
                {
                    isRight = true;
                }
            }
            return isRight;
        }

        uint ReaderAPI.Core.IProcess.GetMessageID(byte[] rxMsg)
        {
            return getRxMessageID(rxMsg);
        }

        internal static uint getRxMessageID(byte[] msg)
        {
            uint messageId = 0;
            // The ID follows header, length and address. 0xEE acts as a prefix, so EE 12 gives ID
            // 0xEE12, and frames under four bytes give 0.
            if ((msg != null) && (msg.Length >= 4))
            {
                messageId = (uint)msg[3];
                if (messageId == 0xEE)  // message ID contains 2 bytes
                {
                    messageId = (messageId << 8) + msg[4];
                }
            }

            return messageId;
        }

        internal static byte[] getRxMessageData(byte[] msg)
        {
            if ((msg == null) || (msg.Length <= MessageFrame.MsgMinLen))
                return null;

            byte[] msgData = null;

            // Data runs from offset 4 to just before the checksum, so a 7-byte frame yields 2
            // bytes. For a 0xEE ID the second ID byte lands in data byte 0.
            msgData = new byte[msg.Length - MessageFrame.MsgMinLen];
            Array.Copy(msg, 4, msgData, 0, msgData.Length);

            return msgData;
        }

        private List<byte> buffList = new List<byte>();
    }
}
