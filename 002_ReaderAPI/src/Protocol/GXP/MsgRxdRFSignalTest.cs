/*
 * Parses a notification message into a list of frequency/RSSI pairs. Byte 0 acts as a status that
 * gates parsing, and fixed four-byte records follow it; a fresh RxdRFSignalTest is built on every
 * read.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgRxdRFSignalTest : BaseMessageNotification
    {
        public MsgRxdRFSignalTest()
        {
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public RxdRFSignalTest RFSignalAdjust
            {
                get
                {
                    // A new result object is returned even when nothing parses, so callers get an
                    // empty list rather than null.
                    RxdRFSignalTest rf = new RxdRFSignalTest();
                    if (buff != null && buff.Length >= 1)
                    {
                        // Records are parsed only when byte 0 is 0x00; any other value returns an
                        // empty list.
                        if (buff[0] == 0x00)
                        {
                            // Records start at offset 1 and the loop stops once a whole record no
                            // longer fits. A nine-byte buffer yields records at offsets 1 and 5,
                            // and any trailing partial bytes are ignored.
                            for (int i = 1; buff.Length >= i + 4; i += 4)
                            {
                                RFSignalTest rfSignal = new RFSignalTest();
                                // The first byte of each record is skipped. The next two bytes are
                                // the big-endian frequency and the last is the RSSI.
                                rfSignal.freq = ((uint)buff[i + 1] << 8 | (uint)buff[i + 2]);
                                rfSignal.rssi = buff[i + 3];
                                rf.RFSignalTestList.Add(rfSignal);
                            }
                        }
                    }
                    return rf;
                }
            }
        }
    }
}
