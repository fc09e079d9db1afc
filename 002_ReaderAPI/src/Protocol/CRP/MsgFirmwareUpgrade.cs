/*
 * Builds a firmware upgrade request: four serial-number bytes, most significant first, followed by
 * the package bytes. StatusCode turns the presence of rxData and the ConfigResult byte into
 * Timeout, Success or Failed. ReceivedInfo reads the serial number from offsets 0 to 3 and the
 * result from offset 4 of the buffer it wraps. Both return 0 when the buffer is too short.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;
    using System;

    internal class MsgFirmwareUpgrade : BaseMessage
    {
        public MsgFirmwareUpgrade(Gate_CtrbUpdataAppPackage package)
        {
            // The length is 4 plus the package length, for example 4 + 100 = 104 bytes. A null
            // package leaves only the serial.
            int length = 4;
            if (package.UpdataPackage != null)
            {
                length += package.UpdataPackage.Length;
            }
            msgBody = new byte[length];
            // Serial 0x0A0B0C0D is laid out as 0A 0B 0C 0D.
            msgBody[0] = (byte) ((package.SerialNumber >> 0x18) & 0xff);
            msgBody[1] = (byte) ((package.SerialNumber >> 0x10) & 0xff);
            msgBody[2] = (byte) ((package.SerialNumber >> 8) & 0xff);
            msgBody[3] = (byte) (package.SerialNumber & 0xff);
            if (package.UpdataPackage != null)
            {
                Array.Copy(package.UpdataPackage, 0, msgBody, 4, package.UpdataPackage.Length);
            }
        }

        public override MsgStatusCode StatusCode
        {
            // The setter only stores statusCode. Each read here either returns Timeout, when
            // rxData is null, or overwrites statusCode from ConfigResult.
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                // Short buffers make ConfigResult 0, so they are reported as Success.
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

        public MsgFirmwareUpgrade.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                // The view wraps msgBody and is recreated on every read.
                return new MsgFirmwareUpgrade.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // At least 5 bytes are needed to reach offset 4.
                    if (buff.Length >= 5)
                    {
                        result = buff[4];
                    }
                    return result;
                }
            }

            public uint SerialNumber
            {
                get
                {
                    uint result = 0;
                    if (buff.Length >= 4)
                    {
                        // This is the inverse of the constructor's byte split, read from offsets 0
                        // to 3.
                        result = (uint) ((((buff[0] << 0x18) + (buff[1] << 0x10)) + (buff[2] << 8)) + buff[3]);
                    }
                    return result;
                }
            }
        }
    }
}
