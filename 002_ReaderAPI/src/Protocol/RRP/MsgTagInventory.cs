/*
 * Builds the inventory command with a two-byte count, then parses one tag report made of PC bytes,
 * the EPC, an optional TID, the RSSI and the antenna. The constructors clear isReturn and set the
 * count. ReceivedInfo reads the EPC length from the first byte, and that length fixes where the
 * EPC and TID sit. The RSSI and antenna are read from the end of the buffer.
 */
using System;

namespace ReaderAPI.Protocol.RRP
{
    class MsgTagInventory : BaseMessage
    {
        public MsgTagInventory()
        {
            // The parameterless form sends a count of zero.
            msgBody = new byte[2];

            msgBody[0] = 0;
            msgBody[1] = 0;
            isReturn = false;
        }

        public MsgTagInventory(UInt16 inventoryCount)
        {
            msgBody = new byte[2];

            // The count is big-endian: 300 becomes 0x01, 0x2C.
            msgBody[0] = (byte)(inventoryCount >> 8);
            msgBody[1] = (byte)(inventoryCount & 0xFF);
            isReturn = false;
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
                    // The top five bits of byte 0 give a length that is doubled to bytes: 0x30
                    // gives 6, so 12 bytes. For a buffer under two bytes it stays 0.
                    epcLen = (buff[0] >> 3) * 2;//Byte
                }
            }

            public byte[] EPC
            {
                get
                {
                    byte[] epc = new byte[epcLen];

                    // A buffer too short for the EPC returns a zero-filled array of epcLen bytes.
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

                    // Two PC bytes and three trailing bytes are excluded. With a 12-byte EPC, a
                    // 17-byte buffer gives null, while a 29-byte buffer gives a 12-byte TID
                    // starting at index 14.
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
                        // The bytes at Length-3 and Length-2 form a big-endian signed value; they
                        // are swapped because BitConverter reads little-endian on the usual hosts.
                        // For example, 0xFC18 is -1000, giving -100.0.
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
                        ant = buff[buff.Length - 1];
                    }

                    return ant;
                }
            }
        }
    }
}
