/*
 * Sends a query with no body, and exposes a view that maps the first four bytes of its buffer to
 * the four EpcBasebandParam keys.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;
    using System.Collections.Generic;

    internal class MsgEpcBasebandParameterQuery : BaseMessage
    {
        public MsgEpcBasebandParameterQuery()
        {
        }

        public MsgEpcBasebandParameterQuery.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgEpcBasebandParameterQuery.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public Dictionary<EpcBasebandParam, byte> ParamList
            {
                get
                {
                    // A new dictionary is built on every read. It stays empty when fewer than 4
                    // bytes are present, and bytes past offset 3 are ignored.
                    Dictionary<EpcBasebandParam, byte> dictionary = new Dictionary<EpcBasebandParam, byte>();
                    if (buff.Length >= 4)
                    {
                        // The byte order is fixed: rate, Q, session, then flag at offsets 0 to 3.
                        dictionary.Add(EpcBasebandParam.BasebandRate, buff[0]);
                        dictionary.Add(EpcBasebandParam.Q, buff[1]);
                        dictionary.Add(EpcBasebandParam.Session, buff[2]);
                        dictionary.Add(EpcBasebandParam.Flag, buff[3]);
                    }
                    return dictionary;
                }
            }
        }
    }
}
