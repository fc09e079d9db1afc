/*
 * Builds the read command for one tag memory bank and parses the read data from the reply. The
 * constructor writes the access password, then a select block rebuilt from the caller's select
 * array, then the bank, start address and length. The bank is also kept in rmb and handed to each
 * ReceivedInfo. StatusCode reports Timeout, Success or Failed from the reply's first byte.
 */
using System;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.RRP
{
    class MsgReadTag : BaseMessage
    {
        /// <summary>
        /// Defaults to the EPC bank, which the parameterless constructor keeps.
        /// </summary>
        private EntityClass.MemoryBank rmb = EntityClass.MemoryBank.EPCMemory;

        public MsgReadTag()
        { }

        public MsgReadTag(ReadTagParameter rtParam)
        {
            rmb = rtParam.MemoryBank;

            // 14 is a 4-byte password, 5 select bytes and 5 read bytes (bank, 2-byte address, a
            // zero and the length). Any mask bytes past the first four select bytes are added on
            // top.
            int len = 14;
            byte[] maskBits = null;
            
            if (rtParam.SelectTagParameter!=null)
            {
                // Select bytes from index 4 onward form the mask; an array of four bytes or fewer
                // yields no mask.
                int temp = rtParam.SelectTagParameter.Length - 4;

                if (temp > 0)
                {
                    maskBits = new byte[temp];
                    Array.Copy(rtParam.SelectTagParameter, 4, maskBits, 0, temp);
                }
            }

            if (maskBits!=null)
            {
                len += maskBits.Length;
            }

            int k = 0;

            msgBody = new byte[len];

            Array.Copy(rtParam.AccessPassword,0,msgBody,k,rtParam.AccessPassword.Length);
            k += rtParam.AccessPassword.Length;

            if (rtParam.SelectTagParameter != null)
            {
                // The select header goes out as its bytes 0, 1 and 2, then a zero byte, then byte
                // 3, so four input bytes become five.
                msgBody[k] = rtParam.SelectTagParameter[0];
                k++;
                msgBody[k] = rtParam.SelectTagParameter[1];
                k++;
                msgBody[k] = rtParam.SelectTagParameter[2];
                k++;
                msgBody[k] = 0x00;
                k++;
                msgBody[k] = rtParam.SelectTagParameter[3];
                k++;

                if (maskBits != null)
                {
                    Array.Copy(maskBits,0,msgBody,k,maskBits.Length);
                    k += maskBits.Length;
                }
            }
            else
            {
                // With no select, five zero bytes stay in place.
                k += 5;
            }

            int realAdress = rtParam.MemoryBankPtr;
            // For the EPC bank the address is shifted by 2, so a caller's pointer 0 is sent as
            // 0x0002.
            if (rtParam.MemoryBank == ReaderAPI.EntityClass.MemoryBank.EPCMemory)
            {
                realAdress += 0x02;
            }

            msgBody[k] = (byte)rtParam.MemoryBank;
            k++;
            // The address goes high byte first, followed by a zero byte and then the one-byte
            // length.
            msgBody[k] = (byte)(realAdress >> 8);
            k++;
            msgBody[k] = (byte)(realAdress & 0xFF);
            k++;
            msgBody[k] = 0;
            k++;
            msgBody[k] = rtParam.MemoryBankLen;
            k++;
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

                return new ReceivedInfo(msgBody,rmb);
            }
        }

        public class ReceivedInfo : Core.ReceivedInfo
        {
            private EntityClass.MemoryBank rmb = EntityClass.MemoryBank.EPCMemory;

            public ReceivedInfo(byte[] buff, EntityClass.MemoryBank rmb)
                : base(buff) 
            {
                this.rmb = rmb;
            }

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
                        err = buff[1];
                    }

                    return err;
                }
            }

            public byte[] Data
            {
                get
                {
                    byte[] data = null;

                    // Read data starts after four reply bytes; a reply of four bytes or fewer
                    // gives null rather than an empty array.
                    if (buff.Length > 4)
                    {
                        data = new byte[buff.Length - 4];
                        Array.Copy(buff, 4, data, 0, data.Length);
                    }

                    return data;
                }
            }
        }
    }
}
