/*
 * Tag-data buffer mode: whether it is on, plus a 16-bit count of offline records.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class Gate_BufModeInfo
    {
        public bool IsEnable;
        public UInt16 OffLineDataCount;
    }
}
