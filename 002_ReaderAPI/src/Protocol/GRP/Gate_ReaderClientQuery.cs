/*
 * Queries the reader-client setting with an empty body and turns the reply into a
 * Gate_ReaderClientParameter.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_ReaderClientQuery : BaseMessage
    {
        public Gate_ReaderClientQuery()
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

            public Gate_ReaderClientParameter Gate_ReaderClientParam
            {
                get
                {
                    Gate_ReaderClientParameter ret = null;
                    // A two-byte reply carries only the enable flag, so IP and Port stay as
                    // constructed.
                    if (buff.Length == 2)
                    {
                        ret = new Gate_ReaderClientParameter();
                        ret.IsEnable = buff[1] == 1;
                    }
                    else if (buff.Length >= 8)
                    {
                        // Eight or more bytes add the address and port. Lengths 3 to 7 match
                        // neither branch and give null.
                        ret = new Gate_ReaderClientParameter();
                        ret.IsEnable = buff[1] == 1;
                        // Bytes 2–5 are joined with dots in order, so four bytes become a dotted
                        // decimal string.
                        ret.IP = buff[2].ToString() + "." + buff[3].ToString() + "." + buff[4].ToString() + "." + buff[5].ToString();
                        // Port comes from bytes 6–7, high byte first, so 0x1F, 0x90 gives 8080.
                        ret.Port = (UInt16)((buff[6] << 8) + buff[7]);
                    }
                    return ret;
                }
            }
        }

    }
}
