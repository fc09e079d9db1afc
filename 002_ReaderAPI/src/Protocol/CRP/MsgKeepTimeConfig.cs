/*
 * Builds a fixed 10-byte body made of two 5-byte blocks. The second block starts with 3 and ends
 * with antkeeptime in big-endian order. It exposes a view whose ConfigResult is the first byte of
 * msgBody, or 0 when that is empty.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgKeepTimeConfig : BaseMessage
    {
        public MsgKeepTimeConfig(ushort antkeeptime, ushort freqkeeptime)
        {
            // index moves forward one byte per write, filling all 10 slots of msgBody in order.
            int index = 0;
            msgBody = new byte[10];
            // The first 5-byte block holds fixed values only.
            msgBody[index++] = 2;
            msgBody[index++] = 15;
            msgBody[index++] = 0;
            msgBody[index++] = 4;
            msgBody[index++] = 0;
            if (antkeeptime >= 0)
            {
                msgBody[index++] = 3;
                msgBody[index++] = 0;
                msgBody[index++] = 1;
                // High byte first: antkeeptime 300 (0x012C) is written as 01 2C at offsets 8 and
                // 9.
                msgBody[index++] = (byte) (antkeeptime >> 8);
                msgBody[index++] = (byte) antkeeptime;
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
