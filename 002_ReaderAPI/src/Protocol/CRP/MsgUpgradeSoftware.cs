/*
 * Builds a software upgrade body from a big-endian 4-byte serial number followed by the package
 * bytes. ReceivedMessage wraps rxData and is null until rxData is set. Its view reads a result
 * byte at offset 0, a serial number from offsets 1 to 4, and a success flag from offset 5.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;
    using System;

    internal class MsgUpgradeSoftware : BaseMessage
    {
        public MsgUpgradeSoftware(Gate_CtrbUpdataAppPackage package)
        {
            // The 4 covers the serial number, and a null package adds nothing.
            int length = 4;
            if (package.UpdataPackage != null)
            {
                length += package.UpdataPackage.Length;
            }
            msgBody = new byte[length];
            // Most significant byte first, so serial 258 becomes 00 00 01 02.
            msgBody[0] = (byte) ((package.SerialNumber >> 0x18) & 0xff);
            msgBody[1] = (byte) ((package.SerialNumber >> 0x10) & 0xff);
            msgBody[2] = (byte) ((package.SerialNumber >> 8) & 0xff);
            msgBody[3] = (byte) (package.SerialNumber & 0xff);
            if (package.UpdataPackage != null)
            {
                Array.Copy(package.UpdataPackage, 0, msgBody, 4, package.UpdataPackage.Length);
            }
        }

        public MsgUpgradeSoftware.ReceivedInfo ReceivedMessage
        {
            get
            {
                // This is the only ReceivedMessage shown here that wraps rxData rather than
                // msgBody.
                if (rxData == null)
                {
                    return null;
                }
                return new MsgUpgradeSoftware.ReceivedInfo(rxData);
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
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }

            public bool IsSuccessded
            {
                get
                {
                    bool result = false;
                    // Fewer than 6 bytes reports false. With 6 or more, true means offset 5 holds
                    // 0.
                    if (buff.Length >= 6)
                    {
                        result = buff[5] == 0;
                    }
                    return result;
                }
            }

            public uint SerialNumber
            {
                get
                {
                    uint result = 0;
                    if (buff.Length >= 5)
                    {
                        // The serial number is read from offsets 1 to 4, one byte later than in
                        // the request body. For example, the bytes r 00 00 01 02 00 give 258.
                        result = (uint) ((((buff[1] << 0x18) + (buff[2] << 0x10)) + (buff[3] << 8)) + buff[4]);
                    }
                    return result;
                }
            }
        }
    }
}
