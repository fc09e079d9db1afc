/*
 * Builds a kill request whose body is the kill password bytes, and reads the reader's result from
 * the reply. The constructor copies the password into msgBody and attaches handlers to OnExecuting
 * and OnExecuted. StatusCode reports a result of 0x10 as Success. Where the result byte sits
 * depends on the reply length.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI;

namespace ReaderAPI.Protocol.VALLEZO
{
    class KillTag : BaseMessage
    {
        KillTagParameter killParam;
        public KillTag()
            : base()
        { }

        public KillTag(KillTagParameter killParam)
            : base()
        {
            this.killParam = killParam;
            int msglen = 0;
            // A null password gives an empty body, and a 4-byte password gives a 4-byte body.
            if (killParam.KillPassword != null)
            {
                msglen += killParam.KillPassword.Length;
            }

            int idx = 0;
            msgBody = new byte[msglen];
            if (killParam.KillPassword != null)
            {
                Array.Copy(killParam.KillPassword, 0, msgBody, idx, killParam.KillPassword.Length);
            }
            OnExecuting += new EventHandler(KillTag_OnExecuting);
            OnExecuted += new EventHandler(KillTag_OnExecuted);
        }


        void KillTag_OnExecuting(object sender, EventArgs e)
        {
            // sender must be a Reader, or the cast throws InvalidCastException.
            Reader rdr = (Reader)sender;
        }
        void KillTag_OnExecuted(object sender, EventArgs e)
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

                if (ReceivedMessage.ConfigResult == 0x10)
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
                    // Starting from 0x10 means replies of 0, 2 or 3 bytes are reported as Success.
                    byte v = 0x10;
                    // A one-byte reply is the result itself. A longer reply carries the result
                    // three bytes from the end, so in a 20-byte reply it is at index 17.
                    if (buff.Length == 1)
                    {
                        v = buff[0];
                    }
                    else if (buff.Length > 3)
                    {
                        v= buff[buff.Length - 3];
                    }
                    return v;

                }
            }
        }
    }
}
