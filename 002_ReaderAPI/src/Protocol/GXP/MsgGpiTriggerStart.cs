/*
 * Wraps a GPI trigger-start notification, built either empty or around a received buffer that is
 * stored in rxData. Its properties read msgBody and fall back to Port1, Low or DateTime.MinValue
 * when the body is too short for them.
 */
using System;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GXP
{
    class MsgGpiTriggerStart : BaseMessageNotification
    {
        public MsgGpiTriggerStart() : base()
        {
        }

        public MsgGpiTriggerStart(byte[] rxBuff)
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
                 // The byte is cast straight to the 0-based enum, without the -1 that MsgGpiQuery
                 // applies.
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
                 // Bytes 0-3 hold seconds and bytes 4-7 a sub-second count, both big-endian.
                 // Multiplying the sub-second count by 10 gives .NET ticks, so its unit is
                 // microseconds. The result counts from the Unix epoch.
                 int seconds = (msgBody[0] << 24) + (msgBody[1] << 16) + (msgBody[2] << 8) + msgBody[3];
                 int micros = (msgBody[4] << 24) + (msgBody[5] << 16) + (msgBody[6] << 8) + msgBody[7];
                 // For example, seconds 1 and micros 500000 give 10,000,000 + 5,000,000 ticks,
                 // which is 1.5 s after the epoch. A first byte of 0x80 or more makes the int
                 // negative and the time earlier than 1970.
                 long utcTicks = (long)seconds * 10000000 + (long)micros * 10;
                 time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(utcTicks);
              }
              return time;
           }
        }
    }
}
