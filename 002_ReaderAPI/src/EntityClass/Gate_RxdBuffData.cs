/*
 * One tag record from the gate: tag number, time, channel, in/out state, EPC, PC and TID bytes,
 * antenna and RSSI.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class Gate_RxdBuffData
    {
        public UInt16 TagNUM;
        public DateTime Time;
        public Byte Chanel;
        public Byte InOutState;
        public byte[] EPC;
        public byte[] PC;
        public byte[] TID;
        public byte Antenna;
        public double RSSI;
    }
}
