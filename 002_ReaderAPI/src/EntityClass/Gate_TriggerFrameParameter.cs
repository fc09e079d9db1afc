/*
 * Trigger frame settings: a protocol byte and its raw configuration bytes.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class Gate_TriggerFrameParameter
    {
        public Byte Protocol;
        public Byte[] ConfigData;
    }
}
