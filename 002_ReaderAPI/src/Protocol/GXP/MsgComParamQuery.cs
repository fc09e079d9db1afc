/*
 * Queries the serial baud rate. The reply is read through ReceivedMessage, whose BaudRate property
 * turns the first body byte back into a BaudRate using the codes MsgComParamConfig sends.
 */
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GXP
{
    class MsgComParamQuery : BaseMessage
    {
      public MsgComParamQuery()
      {
      }

      public ReceivedInfo ReceivedMessage
      {
         get
         {
            if (msgBody == null)
            {
               return null;
            }
            return new ReceivedInfo(msgBody);
         }
      }
      public class ReceivedInfo : Core.ReceivedInfo
      {
         public ReceivedInfo(byte[] buff)
            : base(buff)
         {
         }
         public BaudRate BaudRate
         {
            get
            {
               // R115200 is the fallback when buff is null or empty or its first byte is outside
               // 0-4. For example, a first byte of 3 gives R230400 and a first byte of 7 gives
               // R115200.
               BaudRate baudRate = BaudRate.R115200;
               if (buff != null && buff.Length >= 1)
               {
                  switch (buff[0])
                  {
                     case 0:
                        baudRate = BaudRate.R9600;
                        break;
                     case 1:
                        baudRate = BaudRate.R19200;
                        break;
                     case 2:
                        baudRate = BaudRate.R115200;
                        break;
                     case 3:
                        baudRate = BaudRate.R230400;
                        break;
                     case 4:
                        baudRate = BaudRate.R460800;
                        break;
                  }
               }
               return baudRate;
            }
         }
      }
    }
}
