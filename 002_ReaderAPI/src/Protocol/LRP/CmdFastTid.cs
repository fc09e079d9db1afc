using System;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// Switches fast TID on with 0x8D or off with 0x00.
    /// </summary>
    class FastTidConfig : BaseMessage
    {
        public FastTidConfig(bool isOpen)
        {
            msgBody = new byte[1];
            msgBody[0]=(byte)(isOpen? 0x8D: 0x00);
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

    /// <summary>
    /// Sends the same on/off byte as FastTidConfig: 0x8D for on, 0x00 for off.
    /// </summary>
    class FastTidSaveAndConfig : BaseMessage
    {
        public FastTidSaveAndConfig(bool isOpen)
        {
            msgBody = new byte[1];
            msgBody[0] = (byte)(isOpen ? 0x8D : 0x00);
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

    /// <summary>
    /// The reply shows fast TID as on only when the first byte is 0x8D.
    /// </summary>
    class FastTidQuery : BaseMessage
    {
        public FastTidQuery()
        {
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }
            public bool IsOpen
            {
                get
                {
                    // An empty reply reads as off.
                    bool value = false;
                    if (buff.Length >= 1)
                    {
                        value = (buff[0] == 0x8D);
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
