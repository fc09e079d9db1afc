/*
 * Queries the IP settings and hands the reply body to IpParameter.setData to build the result.
 */
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GXP
{
    class MsgIpParamQuery : BaseMessage
    {
         public MsgIpParamQuery()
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

         public IpParameter IpParam
         {
            get
            {
               // A new IpParameter is built on every read, so edits to a returned object do not
               // affect later reads.
               IpParameter param=new IpParameter();
                param.setData(buff);
               return param;
            }
         }
      }
    }
}
