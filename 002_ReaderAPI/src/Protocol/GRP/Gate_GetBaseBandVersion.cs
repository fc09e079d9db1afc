/*
 * Requests the baseband version with the fixed body 0x01 and reads the reply as ASCII text.
 */
using System;
using System.Text;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_GetBaseBandVersion :BaseMessage
    {
        public Gate_GetBaseBandVersion()
        {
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
                    if (buff.Length > 1)
                    {
                        // The text starts at byte 1 and runs to the end of the reply. One byte or
                        // fewer gives an empty string rather than null, so null only appears at
                        // ReceivedMessage, when no reply data could be decoded.
                        ret = Encoding.ASCII.GetString(buff, 1, buff.Length - 1);
                    }
                    return ret;
                }
            }
        }
    }
}
