/*
 * Queries the work-reader configuration with an empty body and returns the raw reply bytes that
 * follow the first.
 */
using System;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_WorkReaderQuery : BaseMessage
    {
        public Gate_WorkReaderQuery()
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

            public byte[] ConfigParam
            {
                get
                {
                    byte[] ret = null;
                    // Byte 0 is dropped and the rest are copied into a new array. A reply of one
                    // byte or none gives null, not an empty array.
                    if (buff.Length > 1)
                    {
                        ret = new byte[buff.Length - 1];
                        Array.Copy(buff, 1, ret, 0, ret.Length);
                    }
                    return ret;
                }
            }
        }
    }
}
