/*
 * Defines GpioParameter, the port and level pair shared by the GPIO messages, and builds the
 * output configuration command from a list of such pairs. Each entry becomes two body bytes. The
 * reply is judged like the other configuration messages: Timeout without rxData, otherwise Success
 * only when byte 0 of msgBody is 0x00.
 */
using System.Collections.Generic;

namespace ReaderAPI.Protocol.GXP
{
    public class GpioParameter
    {
      /// <summary>
      /// Ports are 0-based here. MsgGpoConfig adds 1 and MsgGpiQuery subtracts 1 when crossing the
      /// wire, while the trigger notifications cast the raw byte.
      /// </summary>
      public enum GpioPort
      {
         Port1=0,
         Port2,
         Port3,
         Port4
      }
      public enum GpioLevel
      {
         Low = 0,
         High
      }
        public GpioParameter()
        {
        }
        public GpioPort Port;
        public GpioLevel Level;
    }

    class MsgGpoConfig : BaseMessage
    {
        public MsgGpoConfig(List<GpioParameter> gpioParam)
            : base()
        {
            // Each entry takes two bytes, the 1-based port and then the level, so {Port2, High}
            // becomes {2, 1}. An empty list gives an empty body.
            msgBody = new byte[gpioParam.Count * 2];
            int i = 0;
            foreach (GpioParameter item in gpioParam)
            {
                msgBody[i] = (byte)(item.Port + 1);
                i++;
                msgBody[i] = (byte)item.Level;
                i++;
            }
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (ReceivedMessage.ConfigResult == 0x00)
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

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // An empty body gives 0, which StatusCode counts as Success.
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
