/*
 * Wraps the error notification, which MessageType maps from codes 0xFE and 0xFF, and exposes its
 * first two bytes as a hex error code.
 */
using System;

namespace ReaderAPI.Protocol.RRP
{
    class RXDErrMsg : BaseMessageNotification
    {
        public RXDErrMsg()
        { 
            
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

            public string ErrCode
            {
                get
                {
                    byte[] err = new byte[2];

                    // A body under two bytes leaves both bytes at zero, so the code is the hex of
                    // two zero bytes.
                    if (buff.Length >= 2)
                    {
                        Array.Copy(buff, 0, err, 0, 2);
                    }

                    return Util.ConvertByteArrayToHexString(err);
                }
            }
        }
    }
}
