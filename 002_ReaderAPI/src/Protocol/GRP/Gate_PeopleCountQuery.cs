/*
 * Queries the people-count settings with an empty body and rebuilds a Gate_PeopleCountParameter
 * from the reply.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_PeopleCountQuery : BaseMessage
    {

        public Gate_PeopleCountQuery()
        {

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

            public Gate_PeopleCountParameter Gate_PeopleCountParam
            {
                get
                {
                    Gate_PeopleCountParameter ret = null;
                    // The reply has no per-counter flags: a leading byte, then Inter at 1, In at 5
                    // and Out at 9, each read by Util.BytesToInt32, and DisplayMode at 13. That
                    // makes 14 bytes required, and a shorter reply gives null.
                    if (buff.Length >= 14)
                    {
                        ret = new Gate_PeopleCountParameter();
                        ret.Inter = Util.BytesToInt32(buff, 1);
                        ret.In = Util.BytesToInt32(buff, 5);
                        ret.Out = Util.BytesToInt32(buff, 9);
                        ret.DisplayMode = buff[13];
                    }
                    return ret;
                }
            }
        }

    }
}
