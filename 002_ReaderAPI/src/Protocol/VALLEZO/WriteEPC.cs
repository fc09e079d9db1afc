/*
 * Parses a reply into an antenna byte, a 16-bit rate and a 32-bit total, both numbers big-endian.
 * No request body or status mapping is defined here.
 */
using System;
using ReaderAPI;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.VALLEZO
{
    class WriteEPC : BaseMessage
    {
        public WriteEPC()
            : base()
        { }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
              : base(buff)
            {
            }
            public byte Antenna
            {
                get
                {
                    byte v = 0x00;
                    if (buff.Length >= 1)
                    {
                        v = buff[0];
                    }
                    return v;
                }
            }
            public UInt16 ReadRate
            {
                get
                {
                    UInt16 v = 0x00;
                    if (buff.Length >= 3)
                    {
                        // Bytes 1 and 2 form the rate, so 0x00 0x64 gives 100. A reply shorter
                        // than 3 bytes gives 0.
                        v = (UInt16)((buff[1] << 8) + buff[2]);
                    }
                    return v;
                }
            }
            public uint TotalRead
            {
                get
                {
                    uint v = 0x00;
                    if (buff.Length >= 7)
                    {
                        // Bytes 3 to 6 form the total, so 00 00 01 F4 gives 500. Each byte is cast
                        // to uint before shifting, so the top byte never passes through a negative
                        // int.
                        v = (uint)(((uint)buff[3] << 24) +
                        ((uint)buff[4] << 16) +
                        ((uint)buff[5] << 8) +
                        buff[6]);
                    }

                    return v;
                }
            }
        }
    }
}
