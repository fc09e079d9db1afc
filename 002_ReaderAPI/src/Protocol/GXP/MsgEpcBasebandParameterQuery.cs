/*
 * Sends a query with no body set and decodes a reply of four fixed-position bytes into a
 * dictionary of baseband parameters.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgEpcBasebandParameterQuery : BaseMessage
    {
        public MsgEpcBasebandParameterQuery()
        {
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

            public Dictionary<EpcBasebandParam, byte> ParamList
            {
                get
                {
                    // A new dictionary is built on every read, so callers may change it freely.
                    Dictionary<EpcBasebandParam, byte> result = new Dictionary<EpcBasebandParam, byte>();
                    // All four bytes are required, so a shorter reply gives an empty dictionary
                    // rather than a partial one. The order is fixed: byte 0 is BasebandRate, then
                    // Q, Session and Flag.
                    if (buff.Length >= 4)
                    {
                        result.Add(EpcBasebandParam.BasebandRate, buff[0]);
                        result.Add(EpcBasebandParam.Q, buff[1]);
                        result.Add(EpcBasebandParam.Session, buff[2]);
                        result.Add(EpcBasebandParam.Flag, buff[3]);
                    }
                    return result;
                }
            }
        }
    }
}
