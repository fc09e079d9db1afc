/*
 * Carries a caller-supplied byte array unchanged as the message body and exposes a ReceivedInfo
 * view over that same array, which adds nothing to the base view.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class Msg485Transparent : BaseMessage
    {
        public Msg485Transparent(byte[] data)
        {
            // The reference is stored as given, so later changes to the caller's array also change
            // the body.
            msgBody = data;
        }

        public Msg485Transparent.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                // Each read builds a new view over msgBody, and a null body yields null.
                return new Msg485Transparent.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }
        }
    }
}
