/*
 * Asks for the trigger setup of one GPI port and parses the reply into a GpiTrigerParameter,
 * reversing the layout MsgGpiTriggerConfig sends.
 */
using System;

namespace ReaderAPI.Protocol.GXP
{
    class MsgGpiTriggerQuery: BaseMessage
    {
        public MsgGpiTriggerQuery(GpiTrigerParameter.GpiPort port)
      {
          // The port enum value is the wire byte, so GPI1 goes out as 0.
          msgBody = new byte[1] { (byte)port };
      }
      /// <summary>
      /// Returns the nested type below, which reads the trigger parameters.
      /// </summary>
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
         public  GpiTrigerParameter GpiTriggerParam
         {
            get
            {
               // The reply holds the start condition, a big-endian length n, n bytes of embedded
               // frame, the stop condition and a big-endian StopTime. Port is not read and keeps
               // its default, GPI1. With length bytes 0x00,0x05, the frame occupies indexes 3-7
               // and is copied into an 8-byte array after a leading 0xaa; the stop condition sits
               // at 8 and StopTime at 9-10.
               GpiTrigerParameter param = new GpiTrigerParameter();
               int index = 0;
               param.StartCondition = (GpiTrigerParameter.TriggerStartCondition)(buff[index]);
               index++;
               int msgLength = (buff[index] << 8) + buff[index + 1];
               index+=2;
               byte[] msg=new byte[msgLength+3];
               msg[0]=0xaa;
               Array.Copy(buff, index, msg, 1, msgLength);
               index += msgLength;
               param.Msg = parseMessage(msg);
               param.StopCondition = (GpiTrigerParameter.TriggerStopCondition)(buff[index]);
                index++;
                param.StopTime =(UInt16)((buff[index] << 8) + buff[index+1]);
               return param;
            }
         }


         private Core.IMessage parseMessage(byte[] recvMsg)
         {

             return null;
         }
      }
    }
}
