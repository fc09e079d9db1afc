/*
 * Kill request: antenna defaults to 1, the password is a zeroed 4-byte array, and the selection
 * bytes start null.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class KillTagParameter
    {
        public UInt32 Antenna = 1;
        public byte[] KillPassword=new byte[4];
        public byte[] SelectTagParameter;
    }
}
