/*
 * Builds a GPI trigger configuration. GpiTrigerParameter gathers the input port, the start and
 * stop conditions, a stop time and an embedded message, and MsgGpiTriggerConfig flattens them into
 * one body. The embedded message's TransmitterData is inlined without its first byte and its last
 * two bytes, and MsgGpiTriggerQuery reads this layout back. The reply is judged like the other
 * configuration messages: Timeout without rxData, otherwise Success only when byte 0 is 0x00.
 */
using System;

namespace ReaderAPI.Protocol.GXP
{
    public class GpiTrigerParameter
    {
      public enum GpiPort
      {
         GPI1,
         GPI2,
         GPI3,
         GPI4
      }
      public enum TriggerStartCondition
      {
         Disable = 0x00,
         LowLevel,
         HighLevel,
         RisingEdge,
         FallingEdge,
         AnyEdge
      }
      public enum TriggerStopCondition
      {
         HoldOn = 0x00,
         LowLevel,
         HighLevel,
         RisingEdge,
         FallingEdge,
         Delay
      }
        public GpiTrigerParameter()
        {
        }
        public GpiPort Port;
        public TriggerStartCondition StartCondition;
        /// <summary>
        /// Internal, so it can only be set within this assembly. The constructor below needs it
        /// non-null, with at least three bytes of TransmitterData.
        /// </summary>
        internal Core.IMessage Msg;
        public TriggerStopCondition StopCondition;
        public ushort StopTime;
    }


    class MsgGpiTriggerConfig : BaseMessage
    {
        public MsgGpiTriggerConfig(GpiTrigerParameter triggerParam)
            : base()
        {
            byte[] msgData = triggerParam.Msg.TransmitterData;
            // The body holds the port, the start condition, the middle of the embedded frame, the
            // stop condition and then two StopTime bytes, so its size is 5 + n - 3. With 10 bytes
            // of TransmitterData, bytes 1-7 land at body indexes 2-8, the stop condition goes at 9
            // and StopTime at 10-11, giving 12 bytes.
            msgBody = new byte[5 + msgData.Length - 3];
            int index = 0;
            msgBody[index] = (byte)triggerParam.Port;
            index++;
            msgBody[index] = (byte)triggerParam.StartCondition;
            index++;
            Array.Copy(msgData, 1, msgBody, index, msgData.Length - 3);
            index += msgData.Length - 3;
            msgBody[index] = (byte)triggerParam.StopCondition;
            index++;
            // StopTime is sent as two bytes, high byte first.
            msgBody[index] = (byte)(triggerParam.StopTime >> 8);
            index++;
            msgBody[index] = (byte)triggerParam.StopTime;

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
