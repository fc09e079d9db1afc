/*
 * Queries the serial speed and address with an empty body. The reply's bytes 1 and 2 are decoded
 * back into a BaudRate and an address, using the same 1–5 codes that Gate_CtrbComParamConfig
 * sends.
 */
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_CtrbComParamQuery : BaseMessage
    {
        public Gate_CtrbComParamQuery()
        {

        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            public ReaderAPI.BaudRate BaudRate
            {
                get
                {
                    // R115200 is returned both for a reply shorter than two bytes and for any code
                    // outside 1–5, as well as for a real code 3.
                    BaudRate ret = ReaderAPI.BaudRate.R115200;
                    if (buff.Length >= 2)
                    {
                        // This property does not read byte 0.
                        switch (buff[1])
                        {
                            case 0x01: ret = ReaderAPI.BaudRate.R19200; break;
                            case 0x02: ret = ReaderAPI.BaudRate.R38400; break;
                            case 0x03: ret = ReaderAPI.BaudRate.R115200; break;
                            case 0x04: ret = ReaderAPI.BaudRate.R230400; break;
                            case 0x05: ret = ReaderAPI.BaudRate.R460800; break;
                            default:break;
                        }
                    }
                    return ret;
                }
            }

            public byte Address
            {
                get
                {
                    byte ret = 0;
                    // Needs three bytes, otherwise address 0 is reported.
                    if (buff.Length >= 3)
                    {
                        ret = buff[2];
                    }
                    return ret;
                }
            }
        }

    }
}
