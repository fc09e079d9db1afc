/*
 * Sends a query with no body and exposes a view that turns a buffer of more than 2 bytes into a
 * Gate_TriggerFrameParameter. The protocol comes from byte 1 and the config data is the remainder.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;
    using System;

    internal class MsgGetTriggerFrame : BaseMessage
    {
        public MsgGetTriggerFrame()
        {
        }

        public MsgGetTriggerFrame.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgGetTriggerFrame.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            private ushort keeptime;

            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public Gate_TriggerFrameParameter Gate_TriggerFrameParam
            {
                get
                {
                    // Buffers of 2 bytes or fewer give null rather than an empty parameter.
                    Gate_TriggerFrameParameter result = null;
                    if (buff.Length > 2)
                    {
                        result = new Gate_TriggerFrameParameter();
                        // Byte 0 is skipped, and the protocol is read from offset 1.
                        result.Protocol = buff[1];
                        // Every byte from offset 2 on is copied: a 5-byte buffer gives 3 config
                        // bytes.
                        result.ConfigData = new byte[buff.Length - 2];
                        Array.Copy(buff, 2, result.ConfigData, 0, result.ConfigData.Length);
                    }
                    return result;
                }
            }
        }
    }
}
