/*
 * Serializes a dictionary of baseband parameters into key/value byte pairs and reads a one-byte
 * result back. StatusCode returns Timeout while rxData is null; otherwise a ConfigResult of zero
 * maps to Success and any other value to Failed. ReceivedMessage wraps msgBody in a new
 * ReceivedInfo on each access.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgEpcBasebandParameterConfig : BaseMessage
    {
        public MsgEpcBasebandParameterConfig(Dictionary<EpcBasebandParam, byte> paramList)
        {
            // Each entry takes two bytes: the enum value cast to byte, then the setting. An empty
            // dictionary gives an empty body.
            msgBody = new byte[paramList.Count * 2];
            int i = 0;
            // Pairs follow the dictionary's key enumeration order. For example, two entries give
            // four bytes: key1, value1, key2, value2.
            foreach (EpcBasebandParam j in paramList.Keys)
            {
                byte em = (byte)j;
                msgBody[i] = em;
                i++;
                // The value is looked up with the byte-cast key cast back to the enum, so this
                // finds the same entry only while the enum's values fit in a byte.
                msgBody[i] = paramList[(EpcBasebandParam)em];
                i++;
            }
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.ConfigResult == 0)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set
            {
                statusCode = value;
            }
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new ReceivedInfo(msgBody);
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
                    byte result = 0;
                    // An empty reply reads as 0, which StatusCode reports as Success.
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
