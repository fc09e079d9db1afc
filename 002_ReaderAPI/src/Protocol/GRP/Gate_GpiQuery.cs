/*
 * Reads the level of one input port. The body is the port number, and the reply echoes the port in
 * byte 1 and gives the level in byte 2.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_GpiQuery : BaseMessage
    {
        public Gate_GpiQuery(byte port)
        {
            msgBody = new byte[1] { port };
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

            public byte Port
            {
                get
                {
                    byte ret = 0;
                    // A reply under two bytes reports port 0.
                    if (buff.Length >= 2)
                    {
                        ret = buff[1];
                    }
                    return ret;
                }
            }


            public byte Level
            {
                get
                {
                    byte ret = 0;
                    // Level needs three bytes, so a reply that carries only the port gives level
                    // 0.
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
