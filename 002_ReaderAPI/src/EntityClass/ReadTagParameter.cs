/*
 * Read request: a start pointer and length within a memory bank (EPC by default), antenna 1,
 * session S1 and one repeat. Selection and password bytes start null.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class ReadTagParameter
    {
        public ushort MemoryBankPtr;
        public byte MemoryBankLen;
        public TargetSide targetSide;
        public UInt32 Antenna = 1;
        public MemoryBank MemoryBank=MemoryBank.EPCMemory;
        public byte[] SelectTagParameter;
        public byte[] AccessPassword;
        public SessionMode sessionMode= SessionMode.S1;
        public byte repeatTimes = 1;
    }
}
