/*
 * Write request: data written from a start pointer in a memory bank (EPC by default), antenna 1,
 * selection and password bytes, and a block-write byte.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class WriteTagParameter
    {
        public UInt32 Antenna = 1;
        public MemoryBank MemoryBank=MemoryBank.EPCMemory;
        public ushort MemoryBankPtr;
        public byte[] WriteData;        
        public byte[] SelectTagParameter;
        public byte[] AccessPassword;
        public byte BlockWriteParameter;
    }
}
