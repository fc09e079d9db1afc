/*
 * Carries a reader's frequency setup for the get and set frequency calls: region, type, auto-set
 * flag, spacing, count, start frequency, an explicit channel list, and a start and end index
 * range.
 */
using System;

namespace ReaderAPI.EntityClass
{
    public class FrequencyParameter
    {
        public FrequencyArea FrequencyBand;
        public byte FreqType;
        public Boolean IsAutoSet;
        public Int32 FreqSpace;
        public Int32 FreqCount;
        public Int32 StartFreq;
        public byte[] FrequencyList;
        public Int32 StartFreqIndex;
        public Int32 EndFreqIndex;
        public Int32 Interval;
    }
}
