/*
 * Asks for a version string with a one-byte body and returns the reply text decoded as ASCII.
 */
using System;
using System.Text;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_CtrbVersionQuery:BaseMessage
    {
        public Gate_CtrbVersionQuery()
        {
            // The body is always the single byte 0x01.
            msgBody = new byte[] { 0x01 };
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
            public string Version
            {
                get
                {
                    string ret = "";
                    // Byte 0 is skipped and every remaining byte is decoded. A reply of one byte
                    // or none gives an empty string, not null. Example: 0x01, 'V', '1' gives V1.
                    if (buff.Length > 1)
                    {
                        ret = Encoding.ASCII.GetString(buff, 1, buff.Length - 1);
                    }
                    return ret;
                }
            }
        }
    }
}
