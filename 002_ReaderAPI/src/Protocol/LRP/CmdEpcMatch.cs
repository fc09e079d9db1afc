using System;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// The body is the mode, the EPC length, then the EPC; with a null EPC it is the mode followed
    /// by one zero byte.
    /// </summary>
    class EpcMatchConfig : BaseMessage
    {
        public EpcMatchConfig(byte mode,byte[] epc)
        {
            int len = 2;
            if (epc != null)
            {
                len += epc.Length;
            }
            msgBody = new byte[len];
            msgBody[0]=mode;
            if (epc != null)
            {
                // The length is a single byte, so an EPC over 255 bytes wraps.
                msgBody[1]=(byte)epc.Length;
                Array.Copy(epc, 0, msgBody, 2, epc.Length);
            }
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
            /// <summary>
            /// Only the first byte counts, and an empty reply gives 0, which is not the 0x10
            /// success value.
            /// </summary>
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

    class EpcMatchQuery : BaseMessage
    {
        public EpcMatchQuery()
        {
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }
            /// <summary>
            /// An empty reply reads as 1.
            /// </summary>
            public byte Status
            {
                get
                {
                    byte value = 1;
                    if (buff.Length >= 1)
                    {
                        value = buff[0];
                    }
                    return value;
                }
            }
            /// <summary>
            /// The EPC starts at index 2; a reply of exactly 2 bytes gives an empty array and a
            /// shorter one gives null.
            /// </summary>
            public byte[] EPC
            {
                get
                {
                    byte[] value = null;
                    if (buff.Length >= 2)
                    {
                        value = new byte[buff.Length - 2];
                        Array.Copy(buff, 2, value, 0, value.Length);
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
}
