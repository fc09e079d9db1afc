/*
 * Carries one chunk of an application update: a 4-byte serial number followed by the chunk bytes.
 * The reply holds a result byte, an echoed serial number and a status byte, and ReceivedInfo reads
 * each one separately. The reply's serial can then be compared with the one that was sent.
 */
using System;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_CtrbUpdataApp : BaseMessage
    {
        public Gate_CtrbUpdataApp(Gate_CtrbUpdataAppPackage package)
        {
            // The length is four header bytes plus the chunk. A null UpdataPackage sends only the
            // serial number.
            int messageLength = 4;
            if (package.UpdataPackage != null)
                messageLength += package.UpdataPackage.Length;
            msgBody = new byte[messageLength];
            // Big-endian: serial 0x00000102 is sent as 00 00 01 02.
            msgBody[0] = (byte)((package.SerialNumber >> 24) & 0xff);
            msgBody[1] = (byte)((package.SerialNumber >> 16) & 0xff);
            msgBody[2] = (byte)((package.SerialNumber >> 8) & 0xff);
            msgBody[3] = (byte)(package.SerialNumber & 0xff);
            if (package.UpdataPackage != null)
            {
                // Chunk bytes start right after the serial, at offset 4.
                Array.Copy(package.UpdataPackage, 0, msgBody, 4, package.UpdataPackage.Length);
            }
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            /// <summary>
            /// 配置结果  1：成功
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte ret = 0;
                    if (buff.Length >= 1)
                    {
                        ret = buff[0];
                    }
                    return ret;
                }
            }

            public UInt32 SerialNumber
            {
                get
                {
                    UInt32 ret = 0;
                    if (buff.Length >= 5)
                    {
                        // Bytes 1–4 are rebuilt high byte first. Each byte is cast to UInt32
                        // before shifting, so a high bit in buff[1] stays in an unsigned result.
                        ret = ((UInt32)buff[1] << 24) + ((UInt32)buff[2] << 16) + ((UInt32)buff[3] << 8) + buff[4];
                    }
                    return ret;
                }
            }

            public bool IsSuccessded
            {
                get
                {
                    bool ret = false;
                    // Here a status byte 5 of 0 counts as success, unlike ConfigResult, where the
                    // existing note gives 1. A reply under six bytes reads as false.
                    if (buff.Length >= 6)
                    {
                        ret = buff[5] == 0;
                    }
                    return ret;
                }
            }
        }

    }
}
