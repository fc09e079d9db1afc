namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgKeepTimeConfig : BaseMessage
    {
        /// <summary>
        /// Writes a fixed five-byte block headed by 2, then a type-3 block holding the antenna
        /// time; freqkeeptime is not written.
        /// </summary>
        public MsgKeepTimeConfig(ushort antkeeptime, ushort freqkeeptime)
        {
            int num = 0;
            msgBody = new byte[10];
            msgBody[num++] = 2;
            msgBody[num++] = 15;
            msgBody[num++] = 0;
            msgBody[num++] = 4;
            msgBody[num++] = 0;
            // A ushort is always at least zero, so the antenna block is always written and fills
            // all ten bytes.
            if (antkeeptime >= 0)
            {
                msgBody[num++] = 3;
                msgBody[num++] = 0;
                msgBody[num++] = 1;
                // Big-endian, for example 500 gives 01 F4.
                msgBody[num++] = (byte) (antkeeptime >> 8);
                msgBody[num++] = (byte) antkeeptime;
            }
        }

        public MsgKeepTimeConfig.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgKeepTimeConfig.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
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
