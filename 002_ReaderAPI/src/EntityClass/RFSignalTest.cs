/*
 * RFSignalTest is one RF signal reading, a frequency and an RSSI. RxdRFSignalTest gathers such
 * readings for the auto-test report in a list that starts empty, not null.
 */
using System;
using System.Collections.Generic;

namespace ReaderAPI.EntityClass
{
    public class RFSignalTest
    {
         public UInt32  freq;
         public int rssi;
    }

    public class RxdRFSignalTest
    {
    
        public List<RFSignalTest> RFSignalTestList
        {
            get
            {
                return rfSignalTestList;
            }
            set
            {
                rfSignalTestList = value;
            }
        }

        private List<RFSignalTest> rfSignalTestList= new List<RFSignalTest>();
    }
}
