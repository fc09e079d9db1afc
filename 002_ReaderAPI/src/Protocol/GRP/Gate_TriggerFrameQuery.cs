/*
 * Asks for the trigger frame of one protocol by sending just that byte, then rebuilds a
 * Gate_TriggerFrameParameter from the reply.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_TriggerFrameQuery : BaseMessage
    {
        public Gate_TriggerFrameQuery(byte protocol)
        {
            msgBody = new byte[1] { protocol };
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

            public Gate_TriggerFrameParameter Gate_TriggerFrameParam
            {
                get
                {
                    Gate_TriggerFrameParameter ret = null;
                    // More than two bytes are needed. A reply with a protocol byte but no config
                    // data returns null rather than an empty array.
                    if (buff.Length > 2)
                    {
                        ret = new Gate_TriggerFrameParameter();
                        ret.Protocol = buff[1];
                        // Everything after byte 1 is config data, so a 5-byte reply gives 3 bytes.
                        ret.ConfigData = new byte[buff.Length - 2];
                        Array.Copy(buff, 2, ret.ConfigData, 0, ret.ConfigData.Length);
                    }
                    return ret;
                }
            }
        }
    }
}
