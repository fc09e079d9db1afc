/*
 * Sends an empty query and exposes a view that scans its buffer for an optional 5-byte block led
 * by 1, then one led by 2. It reads a big-endian keep time from the 5-byte block led by 3 that
 * follows them.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgKeepTimeQuery : BaseMessage
    {
        public MsgKeepTimeQuery()
        {
        }

        public MsgKeepTimeQuery.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgKeepTimeQuery.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            private ushort keeptime;

            /// <summary>
            /// The block lengths of 5 match the layout that MsgKeepTimeConfig writes. The parse
            /// runs once, in the constructor, and stores the result in keeptime.
            /// </summary>
            public ReceivedInfo(byte[] buff) : base(buff)
            {
                int index = 0;
                if (index < buff.Length && buff[index] == 1)
                {
                    index += 5;
                }
                // Example: 02 0F 00 04 00 03 00 01 01 2C has no block led by 1, and the block led
                // by 2 moves index to 5.
                if (index < buff.Length && buff[index] == 2)
                {
                    index += 5;
                }
                // index + 4 < Length makes sure all five bytes of the block exist. If it fails, or
                // the lead byte is not 3, keeptime stays 0.
                if (index + 4 < buff.Length && buff[index] == 3)
                {
                    this.keeptime = buff[index + 3];
                    // Bytes 3 and 4 of the block combine big-endian, so 01 2C gives 300.
                    this.keeptime = (ushort) ((this.keeptime << 8) + buff[index + 4]);
                }
            }

            public ushort KeepTime
            {
                get
                {
                    return this.keeptime;
                }
            }
        }
    }
}
