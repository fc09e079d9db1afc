/*
 * Builds a kill-tag request and reads a one-byte result. The body is four big-endian antenna bytes
 * and a four-byte password slot, then optional tagged blocks: 0x01 carries select data with a
 * 16-bit length, and 0x02 carries an extra antenna word. StatusCode returns Timeout while rxData
 * is null; otherwise KillResult 0 maps to Success and any other value to Failed. The parameterless
 * constructor leaves msgBody unset, so ReceivedMessage returns null for such an instance.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using System;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgKillTag : BaseMessage
    {
        public MsgKillTag()
        {
        }

        public MsgKillTag(KillTagParameter param)
        {
            // The body has eight fixed bytes. A select block adds a tag byte, two length bytes and
            // the data, so 12 select bytes give 8 + 3 + 12 = 23.
            int length = 8;
            if (param.SelectTagParameter != null)
            {
                length += 3 + param.SelectTagParameter.Length;
            }
            int k = 0;
            msgBody = new byte[length];
            msgBody[0] = (byte)(param.Antenna >> 24);
            msgBody[1] = (byte)(param.Antenna >> 16);
            msgBody[2] = (byte)(param.Antenna >> 8);
            msgBody[3] = (byte)param.Antenna;
            // The password fills offsets 4–7. The next block is always placed at offset 8 whatever
            // the password length, so the layout expects a four-byte password.
            Array.Copy(param.KillPassword, 0, msgBody, 4, param.KillPassword.Length);
            k = 8;
            if (param.SelectTagParameter != null)
            {
                msgBody[k] = 0x01;
                k++;
                // The select length is written as 16 bits big-endian, so it must fit in 65535; a
                // length of 300 becomes 01 2C.
                msgBody[k] = (byte)((param.SelectTagParameter.Length >> 8) & 0xFF);
                k++;
                msgBody[k] = (byte)(param.SelectTagParameter.Length & 0xFF);
                k++;
                Array.Copy(param.SelectTagParameter, 0, msgBody, k, param.SelectTagParameter.Length);
                k += param.SelectTagParameter.Length;
            }
        }

        public MsgKillTag(KillTagParameter param, ushort exAnts)
        {
            // This is three bytes more than the other overload, to hold the trailing 0x02 block
            // that carries exAnts.
            int length = 11;
            if (param.SelectTagParameter != null)
            {
                length += 3 + param.SelectTagParameter.Length;
            }
            int k = 0;
            msgBody = new byte[length];
            msgBody[0] = (byte)(param.Antenna >> 24);
            msgBody[1] = (byte)(param.Antenna >> 16);
            msgBody[2] = (byte)(param.Antenna >> 8);
            msgBody[3] = (byte)param.Antenna;
            Array.Copy(param.KillPassword, 0, msgBody, 4, param.KillPassword.Length);
            k = 8;
            if (param.SelectTagParameter != null)
            {
                msgBody[k] = 0x01;
                k++;
                msgBody[k] = (byte)((param.SelectTagParameter.Length >> 8) & 0xFF);
                k++;
                msgBody[k] = (byte)(param.SelectTagParameter.Length & 0xFF);
                k++;
                Array.Copy(param.SelectTagParameter, 0, msgBody, k, param.SelectTagParameter.Length);
                k += param.SelectTagParameter.Length;
            }
            // The 0x02 block always comes last, after any select block. exAnts 0x0103 is written
            // as 02 01 03.
            msgBody[k++] = 0x02;
            msgBody[k++] = (byte)((exAnts >> 8) & 0xFF);
            // k is not advanced after the final byte because nothing follows it.
            msgBody[k] = (byte)(exAnts & 0xFF);
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.KillResult == 0)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set
            {
                statusCode = value;
            }
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public byte KillResult
            {
                get
                {
                    byte result = 0;
                    // An empty reply reads as 0, which StatusCode reports as Success.
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
