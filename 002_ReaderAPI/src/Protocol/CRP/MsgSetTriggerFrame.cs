/*
 * Builds a trigger-frame body from one protocol byte followed by the raw config data. It exposes a
 * view whose ConfigResult is the first byte of msgBody, or 0 when that is empty.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;
    using System;

    internal class MsgSetTriggerFrame : BaseMessage
    {
        public MsgSetTriggerFrame(Gate_TriggerFrameParameter param)
        {
            // One byte is always reserved for the protocol, so a null ConfigData gives a 1-byte
            // body.
            int length = 1;
            if (param.ConfigData != null)
            {
                length += param.ConfigData.Length;
            }
            msgBody = new byte[length];
            msgBody[0] = param.Protocol;
            if (param.ConfigData != null)
            {
                // The config bytes start at offset 1 in the same order: protocol 2 with data AA BB
                // gives 02 AA BB.
                Array.Copy(param.ConfigData, 0, msgBody, 1, param.ConfigData.Length);
            }
        }

        public MsgSetTriggerFrame.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgSetTriggerFrame.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    // The result is 0 both when byte 0 is 0 and when the buffer is empty.
                    return result;
                }
            }
        }
    }
}
