/*
 * A GPI trigger state report: port, trigger and level bytes plus a timestamp.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class Gate_GpiTriggerStateParameter
    {
        public byte Port;
        public byte Trigger;
        public byte Level;
        public DateTime Time;
    }
}
