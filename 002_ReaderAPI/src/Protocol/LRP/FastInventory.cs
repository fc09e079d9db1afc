using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.LRP
{
    class FastInventory : BaseMessage
    {
        public FastInventory()
        {
        }

        public FastInventory(byte ants, GateInventoryModeParameter param)
        { 
            // The body is 29 bytes: eight two-byte antenna entries (0-15), reserved zeros, Session
            // at 22, Target at 23 and Repeat at 28.
            this.msgBody = new byte[4 * 7 + 1];
            int single = 0;
            // Each pass fills one entry with the next set bit of ants, so entries hold the enabled
            // antennas in ascending order; for ants 0x05 entry 0 is (0,1), entry 1 is (2,1) and
            // entries 2-7 stay zero.
            for (int signle = 0; signle < 8; signle++)
            {
                while (single < 8)
                {
                    if ((ants & (1 << single)) > 0)
                    {
                        this.msgBody[2 * signle] = (byte)single;
                        this.msgBody[2 * signle + 1] = 1;
                        single++;
                        break;
                    }
                    single++;
                }
                // single stops at 8 once all bits are scanned, so this test never holds and unused
                // entries keep their zero bytes rather than 0xFF.
                if (single > 8)
                {
                    this.msgBody[2 * signle] = 0xFF;
                    this.msgBody[2 * signle + 1] = 0;
                }
            }//8组Antenna config，Los group config.
            this.msgBody[16] = 0;
            this.msgBody[17] = 0;
            this.msgBody[18] = 0;
            this.msgBody[19] = 0;
            this.msgBody[20] = 0;
            this.msgBody[21] = 0;
            this.msgBody[22] = param.Session;
            this.msgBody[23] = param.Target;
            this.msgBody[24] = 0;
            this.msgBody[25] = 0;
            this.msgBody[26] = 0;
            this.msgBody[27] = 0;
            this.msgBody[28] = param.Repeat;
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }
            /// <summary>
            /// The low two bits give 0-3, and the top bit of the last byte adds 4, giving a
            /// zero-based antenna 0-7.
            /// </summary>
            public byte Antenna
            { 
                get
                {
                    byte ant = 0;
                    if (buff.Length >= 1)
                    {
                        ant = (byte)(buff[0] & 0x03);
                    }
                    // This indexes the last byte without a length check, so an empty buffer throws
                    // here.
                    if ((buff[buff.Length - 1] & 0x80) != 0)
                    {
                        ant = (byte)(ant + 4);
                    }
                    return ant;
                }
            }

            /// <summary>
            /// The EPC is copied from index 3 and is four bytes shorter than the reply; a 16-byte
            /// reply yields a 12-byte EPC, and a reply of four bytes or fewer yields null.
            /// </summary>
            public byte[] EPC
            { 
                get
                {
                    byte[] _epc = null;
                    if (buff.Length > 4)
                    {
                        int cnt = buff.Length - 4;
                        _epc = new byte[cnt];
                        Array.Copy(buff, 3, _epc, 0, cnt);
                    }
                    return _epc;
                }
            }

            public int RSSI
            { 
                get
                {
                    // The low seven bits of the last byte index the RSSI table, while its top bit
                    // is used by Antenna.
                    byte idx = (byte)(buff[buff.Length - 1] & 0x7F);
                    return VALLEZO.RSSIDictionary.List[idx];
                }
            }

            /// <summary>
            /// This is decoded only from a 7-byte reply; any other length gives 0.
            /// </summary>
            public uint ReadTime
            {
                get
                {
                    uint value = 0;
                    if (buff.Length == 7)
                    {
                        value = (uint)(buff[3] << 24) + (uint)(buff[4] <<16) + (uint)(buff[5] << 8) + buff[6];
                    }
                    return value;
                }
            }
            /// <summary>
            /// This is decoded only from a 10-byte reply, as a 24-bit big-endian count in bytes
            /// 0-2; any other length gives 0.
            /// </summary>
            public uint TotalRead
            {
                get
                {
                    uint value = 0;
                    if (buff.Length == 10)
                    {
                        value = (uint)(buff[0] << 16) + (uint)(buff[1] << 8) + buff[2];
                    }
                    return value;
                }
            }
        }

        /// <summary>
        /// This is decoded again on each access and is null when no payload can be taken from
        /// rxData.
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                System.Byte[] rxData = Decode.getRxMessageData(this.rxData);
                if (rxData == null)
                {
                    return null;
                }
                return new ReceivedInfo(rxData);
            }
        }
    }
}
