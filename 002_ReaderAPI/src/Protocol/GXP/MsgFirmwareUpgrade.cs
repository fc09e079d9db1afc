using ReaderAPI.Core;
using ReaderAPI.EntityClass;
using System;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    /// <summary>
    /// Upgrade packet body is a 4-byte big-endian packet serial number followed by the package
    /// bytes.
    /// </summary>
    internal class MsgFirmwareUpgrade : BaseMessage
    {
        public MsgFirmwareUpgrade(Gate_CtrbUpdataAppPackage package)
        {
            // With no package data the body is just the 4-byte serial, e.g. a 1024-byte package
            // gives 1028 bytes.
            uint msglen = 4;
            if (package.UpdataPackage != null)
            {
                msglen += (uint)package.UpdataPackage.Length;
            }
            msgBody = new byte[msglen];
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
                // The result is read from byte 4, after the echoed serial, not byte 0 as in most
                // other replies here.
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
                        // Reassembles the echoed serial big-endian, e.g. 00 00 01 02 gives 258.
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
                    // A reply without the fifth byte reads as result 0, which counts as success.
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
