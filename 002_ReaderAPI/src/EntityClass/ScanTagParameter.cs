/*
 * Inventory request: antenna defaults to 1 and looping to on. The TID, user data, selection and
 * reserved parameter arrays start null.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class ScanTagParameter
    {
        public UInt32 Antenna = 1;
        public bool IsLoop = true;
        public byte[] TidParameter;
        public byte[] UserDataParameter;
        public byte[] SelectTagParameter;
        public byte[] ReserveParameter;
    }
}
