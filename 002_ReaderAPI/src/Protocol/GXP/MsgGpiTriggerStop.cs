/*
 * Wraps a GPI trigger-stop notification with the same layout and fallbacks as the start
 * notification: port in byte 0, level in byte 1, and a ten-byte minimum for the UTC timestamp. The
 * constructor that takes a buffer stores it in rxData, while the properties read msgBody.
 */
using System;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GXP
{
   class MsgGpiTriggerStop : BaseMessageNotification
    {
        public MsgGpiTriggerStop() : base()
        {
        }

      public MsgGpiTriggerStop(byte[] rxBuff)
            : base()
        {
           rxData = rxBuff;
        }

        public GpioParameter.GpioPort GpiPort
        {
            get
            {
                GpioParameter.GpioPort port = GpioParameter.GpioPort.Port1;
               if (msgBody.Length >= 1)
                {
                    // Cast directly to the 0-based enum, so a byte of 0 means Port1.
                    port = (GpioParameter.GpioPort)msgBody[0];
                }
                return port;
            }
        }
        public GpioParameter.GpioLevel Level
        {
            get
            {
                GpioParameter.GpioLevel level = ReaderAPI.Protocol.GXP.GpioParameter.GpioLevel.Low;
               if (msgBody.Length >= 2)
                {
                    level = (GpioParameter.GpioLevel)msgBody[1];
                }
                return level;
            }
        }
        public DateTime UTC
        {
            get
            {
               DateTime time = DateTime.MinValue;
               if (msgBody.Length >= 10)
                {
                   // Big-endian seconds in bytes 0-3 and microseconds in bytes 4-7, counted from
                   // the Unix epoch. The value is MinValue below 10 bytes.
                   int seconds = (msgBody[0] << 24) + (msgBody[1] << 16) + (msgBody[2] << 8) + msgBody[3];
                   int micros = (msgBody[4] << 24) + (msgBody[5] << 16) + (msgBody[6] << 8) + msgBody[7];
                   // Each second counts 10,000,000 ticks and each microsecond 10 ticks. Seconds 60
                   // with micros 250 gives 600,002,500 ticks, one minute and 250 microseconds
                   // after the epoch.
                   long utcTicks = (long)seconds * 10000000 + (long)micros * 10;
                   time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(utcTicks);
                }
                return time;
            }
        }
    }
}
