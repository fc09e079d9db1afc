/*
 * Queries the general-purpose inputs and turns the reply body into a list of port and level pairs.
 */
using System.Collections.Generic;

namespace ReaderAPI.Protocol.GXP
{
    class MsgGpiQuery : BaseMessage
    {
         public MsgGpiQuery()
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
         public List<GpioParameter> GpiParams
         {
            get
            {
               List<GpioParameter> param = new List<GpioParameter>();
               for (int i = 0; i < buff.Length; i++) {
                  GpioParameter item = new GpioParameter();
                  // Ports travel 1-based while the enum is 0-based, so a body of {1,0,2,1} becomes
                  // Port1 Low and Port2 High. The ++i here plus the loop's i++ advance two bytes
                  // per entry.
                  item.Port = (GpioParameter.GpioPort)(buff[i] - 1);
                  item.Level = (GpioParameter.GpioLevel)(buff[++i]);
                  param.Add(item);
               }
               return param;
            }
         }
      }
    }
}
