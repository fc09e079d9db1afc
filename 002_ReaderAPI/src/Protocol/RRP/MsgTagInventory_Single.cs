/*
 * Builds the single inventory command, whose two-byte body is a timeout. It parses a tag report
 * laid out like MsgTagInventory's: PC bytes, EPC, optional TID, then two RSSI bytes and an antenna
 * byte at the end. Unlike MsgTagInventory, it leaves isReturn as the base class sets it.
 */
using System;

namespace ReaderAPI.Protocol.RRP
{
    class MsgTagInventory_Single : BaseMessage
    {
        public MsgTagInventory_Single()
        {
            msgBody = new byte[2];

            // 0x03E8 is 1000, the parameterless default.
            msgBody[0] = 0x03;
            msgBody[1] = 0xE8;//1000ms
        }

        public MsgTagInventory_Single(UInt16 timeout)
        {
            msgBody = new byte[2];

            // The timeout is big-endian, so 500 is sent as 0x01, 0xF4.
            msgBody[0] = (byte)(timeout >> 8);
            msgBody[1] = (byte)(timeout & 0xFF);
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
            private int epcLen;

            public ReceivedInfo(byte[] buff)
                : base(buff) 
            {
                if (buff.Length >= 2)
                {
                    // The EPC byte count is the top five bits of byte 0 times two; e.g. 0x30 gives
                    // 12.
                    epcLen = (buff[0] >> 3) * 2;//Byte
                }
            }

            public byte[] EPC
            {
                get
                {
                    byte[] epc = new byte[epcLen];

                    if (buff.Length >= 2 + epcLen)
                    {
                        Array.Copy(buff, 2, epc, 0, epcLen);
                    }

                    return epc;
                }
            }

            public byte[] TID
            {
                get
                {
                    byte[] tid = null;

                    // The TID is whatever lies between the EPC and the last three bytes; it is
                    // null if nothing is left.
                    if (buff.Length > epcLen + 5)
                    {
                        tid = new byte[buff.Length - epcLen - 5];
                        Array.Copy(buff, 2 + epcLen, tid, 0, tid.Length);
                    }

                    return tid;
                }
            }

            public double RSSI
            {
                get
                {
                    double result = 0;

                    if (buff.Length >= 3)
                    {
                        // The value is signed big-endian tenths: bytes 0xFF, 0xB5 give -75, so
                        // -7.5.
                        result = (BitConverter.ToInt16(new byte[] { buff[buff.Length - 2], buff[buff.Length - 3] }, 0) / 10.0);
                    }

                    return result;
                }
            }

            public byte Antenna
            {
                get
                {
                    byte ant = 0x00;

                    if (buff.Length >= 1)
                    {
                        // The last byte is the antenna; it reads 0x00 only when the buffer is
                        // empty.
                        ant = buff[buff.Length - 1];
                    }

                    return ant;
                }
            }
        }
    }
}
