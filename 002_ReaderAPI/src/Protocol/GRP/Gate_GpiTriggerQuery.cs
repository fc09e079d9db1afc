/*
 * Asks for one input port's trigger settings by sending just the port number, then rebuilds a
 * Gate_GpiTriggerParameter from the reply. In the reply, a leading byte comes before the fields
 * that Gate_GpiTriggerConfig packs.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_GpiTriggerQuery : BaseMessage
    {
        public Gate_GpiTriggerQuery(byte port)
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

            public Gate_GpiTriggerParameter Gate_GpoTriggerParam
            {
                get
                {
                    Gate_GpiTriggerParameter ret = null;
                    // Six bytes cover port, start, stop and Delay. Shorter replies return null.
                    if (buff.Length >= 6)
                    {
                        ret = new Gate_GpiTriggerParameter();
                        ret.Port = buff[1];
                        ret.Start = buff[2];
                        ret.Stop = buff[3];
                        // Delay comes from bytes 4–5, high byte first, so 0x01, 0xF4 gives 500.
                        ret.Delay = (UInt16)((buff[4] << 8) + buff[5]);
                        // KeepTime and AutoStop are read only when the reply is long enough.
                        // Otherwise they keep the values from new Gate_GpiTriggerParameter(), so a
                        // 6-byte reply is still accepted.
                        if (buff.Length >= 8)
                        {
                            ret.KeepTime = (UInt16)((buff[6] << 8) + buff[7]);
                        }
                        if (buff.Length >= 9)
                        {
                            ret.AutoStop = buff[8];
                        }
                    }
                    return ret;
                }
            }
        }
    }
}
