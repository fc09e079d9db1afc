/*
 * Lock request: which memory area, which lock type, the antenna (default 1), tag selection bytes
 * and the access password.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class LockTagParameter
    {
        public LockMemory LockMemory;
        public LockType LockType;
        public UInt32 Antenna = 1;
        public byte[] SelectTagParameter;
        public byte[] AccessPassword;
    }
}
