/*
 * Builds a tag-access request body from a mode byte and an optional EPC, and reads the reader's
 * one-byte result from the reply. The constructor fills msgBody. After the exchange fills rxData,
 * StatusCode and ReceivedMessage both re-parse it each time they are read. A first reply byte of
 * 0x10 is the only value reported as Success.
 */
using System;
using ReaderAPI.EntityClass;
using ReaderAPI;

namespace ReaderAPI.Protocol.VALLEZO
{
    class AccessTag : BaseMessage
    {
     
        public AccessTag()
            : base()
        { }

        public AccessTag( byte mode, byte[] epc)
            : base()
        {
            // Two header bytes, the mode and the EPC length, come before the EPC, so a 12-byte EPC
            // gives a 14-byte body.
            int msglen = 2;
            if (epc != null)
            {
                msglen += epc.Length;
            }
           
            msgBody = new byte[msglen];
            msgBody[0] = mode;
            // With a null EPC the length byte stays 0 from array initialisation, so the body is
            // just the mode followed by 0.
            if (epc != null)
            {
                msgBody[1] = (byte)(epc.Length);
                Array.Copy(epc, 0, msgBody, 2, epc.Length);
            }
         

           
        }


     
      
        public override MsgStatusCode StatusCode
        {
            get
            {

                // A missing reply is reported as Timeout before any parsing is tried.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }

                if (ReceivedMessage.ConfigResult == 0x10)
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
            public ReceivedInfo(byte[] buff)
              : base(buff)
            {
               
            }

          
            public byte ConfigResult
            {
                get
                {
                    // An empty reply body yields 0, which StatusCode reports as Failed.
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
