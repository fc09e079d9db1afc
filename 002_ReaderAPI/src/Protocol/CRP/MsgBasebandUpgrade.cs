/*
 * Builds an upgrade request whose body is a 4-byte big-endian serial number followed by the
 * package bytes. StatusCode reports Timeout until rxData is set, and after that Success or Failed
 * from the byte that ConfigResult reads. ReceivedInfo reads the serial number and that result byte
 * at fixed offsets of the buffer it wraps. It falls back to 0 when the buffer is too short.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;
    using System;

    internal class MsgBasebandUpgrade : BaseMessage
    {
        public MsgBasebandUpgrade(Gate_CtrbUpdataAppPackage package)
        {
            // Four bytes are reserved for the serial number, so a null UpdataPackage gives a body
            // that holds only the serial.
            int length = 4;
            if (package.UpdataPackage != null)
            {
                length += package.UpdataPackage.Length;
            }
            msgBody = new byte[length];
            // Most significant byte first: serial 0x00000102 is written as 00 00 01 02.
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
            // The getter never returns a value set through the setter. With no rxData it returns
            // Timeout, and otherwise it recomputes and stores statusCode.
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                // A ConfigResult of 0 counts as Success, and that includes the 0 returned for a
                // buffer shorter than 5 bytes.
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

        public MsgBasebandUpgrade.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                // A new view over msgBody is built on every read.
                return new MsgBasebandUpgrade.ReceivedInfo(msgBody);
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
                    // The result byte sits right after the four serial bytes, at offset 4.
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
                        // Big-endian reassembly of bytes 0 to 3, which undoes the constructor's
                        // layout: 00 00 01 02 gives 258.
                        result = (uint) ((((buff[0] << 0x18) + (buff[1] << 0x10)) + (buff[2] << 8)) + buff[3]);
                    }
                    return result;
                }
            }
        }
    }
}
