using System;

namespace ReaderAPI.Protocol.LRP
{
    class MsgSWRQuery : BaseMessage
    {
        public MsgSWRQuery()
        {
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }
            /// <summary>
            /// This returns byte 0 with no length check, so an empty reply throws.
            /// </summary>
            public byte Group
            {
                get
                {
                    return buff[0];
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                System.Byte[] rxData = Decode.getRxMessageData(this.rxData);
                if (rxData == null)
                {
                    return null;
                }
                return new ReceivedInfo(rxData);
            }
        }
    }
}
