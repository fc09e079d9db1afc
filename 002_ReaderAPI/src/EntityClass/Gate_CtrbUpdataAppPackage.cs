/*
 * A firmware update package's bytes plus a serial number that starts at 0xFFFFFFFF.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class Gate_CtrbUpdataAppPackage
    {
        public byte[] UpdataPackage;
        public UInt32 SerialNumber = 0xFFFFFFFF;
    }
}
