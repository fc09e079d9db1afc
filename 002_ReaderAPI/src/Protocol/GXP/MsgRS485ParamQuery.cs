/*
 * Queries the RS485 settings and decodes the reply into an RS485Parameter holding the address and
 * baud rate.
 */
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GXP
{
   class MsgRS485ParamQuery: BaseMessage
    {
      public MsgRS485ParamQuery()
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

         public RS485Parameter RS485Param
         {
            get
            {
               // Null when buff is null or shorter than two bytes. Otherwise byte 0 is the address
               // and byte 1 is a baud code from 0 to 4, so {5, 2} gives address 5 at R115200. A
               // code outside 0-4 leaves BaudRate as RS485Parameter's constructor set it.
               RS485Parameter param = null;
               if (buff != null && buff.Length >= 2)
               {
                  param = new RS485Parameter();
                  param.Address = buff[0];
                  switch (buff[1])
                  {
                     case 0:
                        param.BaudRate = BaudRate.R9600;
                        break;
                     case 1:
                        param.BaudRate = BaudRate.R19200;
                        break;
                     case 2:
                        param.BaudRate = BaudRate.R115200;
                        break;
                     case 3:
                        param.BaudRate = BaudRate.R230400;
                        break;
                     case 4:
                        param.BaudRate = BaudRate.R460800;
                        break;
                  }
               }
               return param;
            }
         }
      }
    }
}
