/*
 * Configures a trigger frame as one protocol byte followed by optional raw config data, and reads
 * back a one-byte result.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_TriggerFrameConfig : BaseMessage
    {
        public Gate_TriggerFrameConfig(Gate_TriggerFrameParameter param)
        {
            // The length is 1 plus ConfigData's length. When ConfigData is null, only the protocol
            // byte goes out.
            int length = 1;
            if (param.ConfigData != null)
                length += param.ConfigData.Length;
            msgBody = new byte[length];
            msgBody[0] = param.Protocol;
            if (param.ConfigData != null)
            {
                // Config bytes are copied unchanged starting at offset 1.
                Array.Copy(param.ConfigData, 0, msgBody, 1, param.ConfigData.Length);
            }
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

            public byte ConfigResult
            {
                get
                {
                    byte ret = 0;
                    // An empty reply reads as 0.
                    if (buff.Length >= 1)
                    {
                        ret = buff[0];
                    }
                    return ret;
                }
            }
        }

    }
}
