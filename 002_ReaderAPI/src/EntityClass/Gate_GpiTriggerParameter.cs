/*
 * GPI trigger settings for one port: start, stop and auto-stop bytes, plus 16-bit delay and
 * keep-time values.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class Gate_GpiTriggerParameter
    {
        public byte Port;
        public byte Start;
        public byte Stop;
        public byte AutoStop;
        public UInt16 Delay;
        public UInt16 KeepTime;
    }
}
