/*
 * Reads the one-byte result of a kill-password exchange; no request body is built here. StatusCode
 * reports Timeout with no reply, Success when the first reply byte is 0, and Failed otherwise.
 * ReceivedMessage re-parses rxData into a new ReceivedInfo on each access, or returns null when no
 * body can be extracted.
 */
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI;

namespace ReaderAPI.Protocol.VALLEZO
{
    class KillPassword : BaseMessage
    {
        WriteTagParameter writeParam;
        public KillPassword()
            : base()
        { }


      
        public override MsgStatusCode StatusCode
        {
            get
            {

                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }

                // ReceivedMessage is built afresh here, so each read of StatusCode decodes rxData
                // again.
                if (ReceivedMessage.ConfigResult == 0x00)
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
                byte[] rxbody = Decode.getRxMessageData(rxData);
                if (rxbody == null)
                {
                    return null;
                }
                return new ReceivedInfo(rxbody);
            }
        }
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            MemoryBank memoryBank;
            int tagCount, readCount;
            List<RxdTagData> lst = new List<RxdTagData>();
            internal RxdTagData TagData;
            public ReceivedInfo(byte[] buff)
              : base(buff)
            {
               
            }

            
            public byte ConfigResult
            {
                get
                {
                    // An empty reply body yields 0 and so counts as Success in StatusCode.
                    byte v = 0x00;
                    if (buff.Length >= 1)
                    {
                        v = buff[0];
                    }
                    return v;
                }
            }
        }
    }
}
