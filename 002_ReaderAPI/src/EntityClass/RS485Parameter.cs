/*
 * Serial link settings: a baud rate enum and a bus address byte.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class RS485Parameter
    {
        public BaudRate BaudRate;
        public Byte Address;
    }
}
