/*
 * Builds the write command for tag memory from a WriteTagParameter and reads a result flag and an
 * error byte from the reply. The constructor copies the password and lets PutSelect place the
 * select block and return the next offset. It then writes the bank, the pointer, a word count
 * derived from the data, and the data itself. StatusCode reports Timeout when there is no rxData,
 * and otherwise Success or Failed.
 */
using System;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.RRP
{
    /// <summary>
    /// Body: access password, the select (5 bytes plus the mask), bank, 2-byte pointer, word count,
    /// then data. The 14 bytes assume a 4-byte password.
    /// </summary>
    class MsgWriteTag : BaseMessage
    {
        public MsgWriteTag(WriteTagParameter param)
        {
            // With a 10-byte select and 8 data bytes, the body is 14 + 6 + 8 = 28.
            int len = 14;
            byte[] select = param.SelectTagParameter;
            if (select != null)
                len += select.Length - 4;

            if (param.WriteData != null)
                len += param.WriteData.Length;

            int k = 0;

            msgBody = new byte[len];

            Array.Copy(param.AccessPassword, 0, msgBody, k, param.AccessPassword.Length);
            k += param.AccessPassword.Length;

            k = PutSelect(select, k);

            msgBody[k] = (byte)param.MemoryBank;
            k++;
            // The pointer goes high byte first; unlike MsgReadTag, no offset is added for the EPC
            // bank.
            msgBody[k] = (byte)(param.MemoryBankPtr >> 8);
            k++;
            msgBody[k] = (byte)(param.MemoryBankPtr & 0xFF);
            k++;

            if (param.WriteData != null)
            {
                // The word count is the byte count halved and rounded down: 6 bytes give 3, sent
                // as 0x00, 0x03. An odd length still copies every byte.
                int wdl = param.WriteData.Length / 2;
                msgBody[k] = (byte)(wdl >> 8);
                k++;
                msgBody[k] = (byte)(wdl & 0xFF);
                k++;

                Array.Copy(param.WriteData, 0, msgBody, k, param.WriteData.Length);
            }
            else
            {
                // Without data the count is sent as zero and nothing follows it.
                msgBody[k] = (byte)(0);
                k++;
                msgBody[k] = (byte)(0);
                k++;
            }
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;

                if (ReceivedMessage.Result == true)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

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
                    return null;

                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }

            public bool Result
            {
                get
                {
                    bool result = false;

                    if (buff.Length >= 1)
                    {
                        result = (buff[0] == 0x01);
                    }

                    return result;
                }
            }

            public byte Errflag
            {
                get
                {
                    byte err = 0x00;

                    if (buff.Length >= 2)
                    {
                        // The second reply byte, or 0x00 when the reply is shorter than two bytes.
                        err = buff[1];
                    }

                    return err;
                }
            }
        }
    }
}
