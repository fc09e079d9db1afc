/*
 * Holds two commands for the EPC/TID inventory setting: a config message that sends save and
 * enable flags, and a query message that reads them back. Both expose the reply through a nested
 * ReceivedInfo over msgBody, whose first byte is the result flag. In the query reply, the second
 * byte carries the enable state.
 */
namespace ReaderAPI.Protocol.RRP
{
    class MsgEpcTidInventoryConfig : BaseMessage
    {
        public MsgEpcTidInventoryConfig(bool isEnable,bool isSave)
        {
            msgBody = new byte[2];

            // The save flag goes first and enable second, the reverse of the constructor's
            // parameter order; each is 0x01 for true and 0x00 for false.
            msgBody[0] = (byte)(isSave ? 0x01 : 0x00);
            msgBody[1] = (byte)(isEnable ? 0x01 : 0x00);
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // No reply yet means Timeout; otherwise Result picks Success or Failed.
                if (rxData == null)
                    return MsgStatusCode.Timeout;

                if (ReceivedMessage.Result == true)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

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
                    return null;

                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }

            public bool Result
            {
                get
                {
                    bool result = false;

                    if (buff.Length >= 1)
                    {
                        result = (buff[0] == 0x01);
                    }

                    return result;
                }
            }
        }
    }

    /// <summary>
    /// Defines no StatusCode override of its own, unlike the config message.
    /// </summary>
    class MsgEpcTidInventoryQuery : BaseMessage
    {
        public MsgEpcTidInventoryQuery()
        {
            // The query sends two zero bytes.
            msgBody = new byte[2];
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                    return null;

                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }

            public bool Result
            {
                get
                {
                    bool result = false;

                    if (buff.Length >= 1)
                    {
                        result = (buff[0] == 0x01);
                    }

                    return result;
                }
            }

            public bool IsEnable
            {
                get
                {
                    bool enable = false;

                    // A reply shorter than two bytes reads as disabled.
                    if (buff.Length >= 2)
                    {
                        enable = (buff[1] == 0x01);
                    }

                    return enable;
                }
            }
        }
    }
}
