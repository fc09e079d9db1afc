/*
 * Builds a lock request from LockTagParameter and reads a one-byte result. The body is the access
 * password followed by a memory byte and a lock-type byte, and handlers are attached to
 * OnExecuting and OnExecuted. StatusCode reports Timeout with no reply, Success when the first
 * reply byte is 0, and Failed otherwise.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI;

namespace ReaderAPI.Protocol.VALLEZO
{
    class LockTag : BaseMessage
    {
        LockTagParameter lockParam;
        public LockTag()
            : base()
        { }

        public LockTag(LockTagParameter lockParam)
            : base()
        {
            this.lockParam = lockParam;
            // Two bytes after the password are reserved for memory and lock type. A 4-byte
            // password gives a 6-byte body with the memory byte at index 4 and the type at index
            // 5.
            int msglen = 2;
            if (lockParam.AccessPassword != null)
            {
                msglen += lockParam.AccessPassword.Length;
            }

            int idx = 0;
            msgBody = new byte[msglen];
            // With a null password idx stays 0 and the body is just the two trailing bytes.
            if (lockParam.AccessPassword != null)
            {
                Array.Copy(lockParam.AccessPassword, 0, msgBody, idx, lockParam.AccessPassword.Length);
                idx += lockParam.AccessPassword.Length;
            }
            // The memory byte is 5 minus the enum's numeric value, so a LockMemory of 1 is sent as
            // 4. A value of 6 would wrap to 0xFF under the default unchecked cast.
            msgBody[idx] = (byte)(5-(int)lockParam.LockMemory);
            idx++;
            msgBody[idx] = (byte)lockParam.LockType;
            idx++;

            OnExecuting += new EventHandler(LockTag_OnExecuting);
            OnExecuted += new EventHandler(LockTag_OnExecuted);
        }


        void LockTag_OnExecuting(object sender, EventArgs e)
        {
            // sender must be a Reader, or the cast throws InvalidCastException.
            Reader rdr = (Reader)sender;
        }
        void LockTag_OnExecuted(object sender, EventArgs e)
        {

        }

        public override MsgStatusCode StatusCode
        {
            get
            {

                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }

                if (ReceivedMessage.ConfigResult == 0x00)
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
                byte[] rxbody = Decode.getRxMessageData(rxData);
                if (rxbody == null)
                {
                    return null;
                }
                return new ReceivedInfo(rxbody);
            }
        }
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            MemoryBank memoryBank;
            int tagCount, readCount;
            List<RxdTagData> lst = new List<RxdTagData>();
            internal RxdTagData TagData;
            public ReceivedInfo(byte[] buff)
              : base(buff)
            {
               
            }

           
            public byte ConfigResult
            {
                get
                {
                    // An empty reply body yields 0 and so counts as Success.
                    byte v = 0x00;
                    if (buff.Length >= 1)
                    {
                        v = buff[0];
                    }
                    return v;
                }
            }
        }
    }
}
