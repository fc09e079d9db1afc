using System;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// The body is the single group byte, passed through as given.
    /// </summary>
    class GroupConfig : BaseMessage
    {
        public GroupConfig(byte group)
        {
            msgBody = new byte[1];
            msgBody[0] = group;
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else
                {
                    // Success needs a first reply byte of 0x10; an empty reply gives 0 and counts
                    // as failed.
                    if (ReceivedMessage.ConfigResult == 0x10)
                        statusCode = MsgStatusCode.Success;
                    else
                        statusCode = MsgStatusCode.Failed;
                    return statusCode;
                }
            }
            set
            {
                statusCode = value;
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
                    byte value = 0;
                    if (buff.Length >= 1)
                    {
                        value = buff[0];
                    }
                    return value;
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

    class GroupQuery : BaseMessage
    {
        public GroupQuery()
        {
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }
            /// <summary>
            /// This reads byte 0 with no length check, so an empty reply throws.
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
