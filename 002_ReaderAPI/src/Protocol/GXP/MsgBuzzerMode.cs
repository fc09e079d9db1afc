/*
 * Builds two buzzer commands. MsgBuzzerMode sends a one-byte body holding the mode, and
 * MsgSetBuzzer sends a two-byte body holding state and then mode. Both classes report status the
 * same way. StatusCode is Timeout while rxData is null; otherwise it reads ConfigResult through
 * ReceivedMessage, which wraps the current msgBody, and maps 0x00 to Success and any other value
 * to Failed.
 */
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GXP
{
    class MsgBuzzerMode : BaseMessage
    {
        public MsgBuzzerMode(byte mode)
            : base()
        {
            msgBody = new byte[1];
            msgBody[0] = mode;
        }

        /// <summary>
        /// Recomputed on every read. The Timeout path returns without touching statusCode, and the
        /// other two paths store their result before returning it.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (ReceivedMessage.ConfigResult == 0x00)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            // The getter either bypasses or overwrites this stored value, so a value set here is
            // never what the getter returns.
            set
            {
                statusCode = value;
            }
        }
        /// <summary>
        /// A new wrapper is built on each read; it is null only when msgBody is null.
        /// </summary>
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
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// An empty body yields 0, the same value that StatusCode treats as Success.
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }

     class MsgSetBuzzer : BaseMessage
    {
        public MsgSetBuzzer(byte state,byte mode)
            : base()
        {
            msgBody = new byte[2];
            msgBody[0] = state;
            msgBody[1] = mode;
        }


        /// <summary>
        /// Same rule as MsgBuzzerMode: Timeout without rxData, otherwise Success only when byte 0
        /// of msgBody is 0x00.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (ReceivedMessage.ConfigResult == 0x00)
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
        public class ReceivedInfo : Core.ReceivedInfo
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
