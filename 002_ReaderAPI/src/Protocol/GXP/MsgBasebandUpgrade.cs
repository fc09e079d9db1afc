/*
 * Builds a request body that carries a 32-bit serial number followed by a baseband upgrade
 * payload, and reads a reply whose first four bytes are a serial number and whose fifth byte is a
 * result code. The constructor lays out the body. StatusCode returns Timeout while rxData is null;
 * otherwise a ConfigResult of zero maps to Success and any other value to Failed. ReceivedMessage
 * wraps msgBody in a new ReceivedInfo on each access, so its getters read whatever bytes msgBody
 * holds at that moment.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using System;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgBasebandUpgrade : BaseMessage
    {
        public MsgBasebandUpgrade(Gate_CtrbUpdataAppPackage package)
        {
            // Four bytes are reserved for the serial number; a null UpdataPackage gives a body of
            // just those four bytes.
            uint msglen = 4;
            if (package.UpdataPackage != null)
            {
                msglen += (uint)package.UpdataPackage.Length;
            }
            msgBody = new byte[msglen];
            // The serial is written high byte first, so 0x12345678 becomes 12 34 56 78.
            msgBody[0] = (byte)((package.SerialNumber >> 24) & 0xFF);
            msgBody[1] = (byte)((package.SerialNumber >> 16) & 0xFF);
            msgBody[2] = (byte)((package.SerialNumber >> 8) & 0xFF);
            msgBody[3] = (byte)(package.SerialNumber & 0xFF);
            if (package.UpdataPackage != null)
            {
                Array.Copy(package.UpdataPackage, 0, msgBody, 4, package.UpdataPackage.Length);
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
                if (ReceivedMessage.ConfigResult == 0)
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public uint SerialNumber
            {
                get
                {
                    uint serial = 0;
                    if (buff.Length >= 4)
                    {
                        // This reassembles the big-endian value the constructor wrote; a buffer
                        // shorter than four bytes reads as 0.
                        serial = ((uint)buff[0] << 24) + ((uint)buff[1] << 16) + ((uint)buff[2] << 8) + (uint)(buff[3]);
                    }
                    return serial;
                }
            }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // A reply shorter than five bytes reads as result 0, which StatusCode treats
                    // as Success.
                    if (buff.Length >= 5)
                    {
                        result = buff[4];
                    }
                    return result;
                }
            }
        }
    }
}
