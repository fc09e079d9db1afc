/*
 * Starts or stops a manual inventory run, optionally with an antenna value, a loop flag and tagged
 * option blocks. Every constructor sets isReturn to false. Unlike the other messages in this
 * namespace, the class defines no ReceivedMessage.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;


namespace ReaderAPI.Protocol.GRP
{
    class Gate_ManualInventory : BaseMessage
    {

        public Gate_ManualInventory()
        {
            // The parameterless form sends one zero byte, the same body as isStart false.
            msgBody = new byte[1];
            isReturn = false;
        }

        public Gate_ManualInventory(bool isStart)
        {
            msgBody = new byte[1];
            msgBody[0] = (byte)(isStart ? 1 : 0);
            isReturn = false;
        }


        public Gate_ManualInventory(bool isStart, ScanTagParameter param)
        {
            // Six fixed bytes hold the start flag, the 4-byte Antenna and the loop flag. Each
            // present block adds to that: select adds a tag, a 2-byte length and its data, Tid
            // adds 3, and user data and reserve add 4 each. Example: 5 select bytes plus Tid gives
            // 6 + 8 + 3 = 17.
            int messageLength = 6;
            if (param.SelectTagParameter != null)
                messageLength += 3 + param.SelectTagParameter.Length;
            if (param.TidParameter != null)
                messageLength += 3;
            if (param.UserDataParameter != null)
                messageLength += 4;
            if (param.ReserveParameter != null)
                messageLength += 4;
            msgBody = new byte[messageLength];
            msgBody[0] = (byte)(isStart ? 1 : 0);
            // Antenna goes high byte first across bytes 1–4.
            msgBody[1] = (byte)(param.Antenna >> 24);
            msgBody[2] = (byte)(param.Antenna >> 16);
            msgBody[3] = (byte)(param.Antenna >> 8);
            msgBody[4] = (byte)(param.Antenna);
            msgBody[5] = (byte)(param.IsLoop ? 1 : 0);

            // Blocks follow in a fixed order, tags 1 select, 2 Tid, 3 user data and 4 reserve,
            // each led by its tag byte. The length sum above must match these writes exactly.
            int index = 6;
            if (param.SelectTagParameter != null)
            {
                msgBody[index++] = 0x01;
                msgBody[index++] = (byte)((param.SelectTagParameter.Length >> 8) & 0xff);
                msgBody[index++] = (byte)(param.SelectTagParameter.Length & 0xff);
                Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
                index += param.SelectTagParameter.Length;
            }
            if (param.TidParameter != null)
            {
                msgBody[index++] = 0x02;
                // Exactly 2 Tid bytes are copied, and 3 bytes each for user data and reserve.
                // Those arrays need at least that many bytes, and any extra bytes are not sent.
                Array.Copy(param.TidParameter, 0, msgBody, index, 2);
                index += 2;
            }
            if (param.UserDataParameter != null)
            {
                msgBody[index++] = 0x03;
                Array.Copy(param.UserDataParameter, 0, msgBody, index, 3);
                index += 3;
            }
            if (param.ReserveParameter != null)
            {
                msgBody[index++] = 0x04;
                Array.Copy(param.ReserveParameter, 0, msgBody, index, 3);
                index += 3;
            }

            isReturn = false;
        }
    }
}
