/*
 * Parses the reply to a user-data read and exposes only its first byte, as ErrCode.
 * ReceivedMessage re-extracts the body from rxData on each access and returns null when none can
 * be found.
 */
using ReaderAPI.EntityClass;
using ReaderAPI;

namespace ReaderAPI.Protocol.VALLEZO
{
    class ReadUserdata:BaseMessage
    {
         public ReadUserdata()
            : base()
            {}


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
             public byte ErrCode
             {
                 get
                 {
                     // An empty body gives 0.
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
