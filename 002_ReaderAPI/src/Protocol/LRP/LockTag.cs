using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// Locks a memory area; the body is the optional password, then the area code and the lock
    /// type.
    /// </summary>
    class LockTag : BaseMessage
    {
        LockTagParameter lockParam;
        public LockTag()
        {
        }

        public LockTag(LockTagParameter lockParam)
        {
            this.lockParam = lockParam;
            int len = 2;
            if (lockParam.AccessPassword != null)
            {
                len += lockParam.AccessPassword.Length;
            }
            int index = 0;
            msgBody = new byte[len];
            if (lockParam.AccessPassword != null)
            {
                Array.Copy(lockParam.AccessPassword, 0, msgBody, index, lockParam.AccessPassword.Length);
                index += lockParam.AccessPassword.Length;
            }
            // The area is sent as 5 minus the LockMemory value, so a value of 0 is sent as 5.
            msgBody[index] = (byte)(5 - (int)(this.lockParam.LockMemory));
            index++;

            msgBody[index] = (byte)this.lockParam.LockType;
            index++;

            this.OnExecuting += new EventHandler(LockTag_OnExecuting);
            this.OnExecuted += new EventHandler(LockTag_OnExecuted);
        }
        void LockTag_OnExecuting(object sender, EventArgs e)
        {
            Reader comBase = (Reader)sender;
            // Antenna is one-based here; a value of 0 wraps to 255.
            WorkAntennaConfig config = new WorkAntennaConfig((byte)(lockParam.Antenna - 1));
            if (comBase.Send(config))
            {
                // SelectTagParameter needs at least four bytes; the EPC match is sent only if
                // bytes remain past them.
                byte[] byData = new Byte[lockParam.SelectTagParameter.Length - 4];
                if (byData.Length > 0)
                {
                    Array.Copy(lockParam.SelectTagParameter, 4, byData, 0, byData.Length);
                    EpcMatchConfig config1 = new EpcMatchConfig(0, byData);
                    comBase.Send(config1);
                }
            }
        }

        /// <summary>
        /// Mode 1 with no EPC is sent after the lock to reset the EPC match.
        /// </summary>
        void LockTag_OnExecuted(object sender, EventArgs e)
        {
            Reader comBase = (Reader)sender;
            EpcMatchConfig config = new EpcMatchConfig(1, null);
            comBase.Send(config);
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else
                {
                    if (ReceivedMessage.ConfigResult == 0x10)
                        statusCode = MsgStatusCode.Success;
                    else
                        statusCode = MsgStatusCode.Failed;
                    return statusCode;
                }
            }
            set
            {
                statusCode = value;
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }
            /// <summary>
            /// One byte is the status itself; a longer reply carries it three from the end.
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte value = 0x10;
                    if (buff.Length == 1)
                    {
                        value = buff[0];
                    }
                    else if (buff.Length > 3)
                    {
                        value = buff[buff.Length - 3];
                    }
                    return value;
                }
            }

            private List<RxdTagData> lst = new List<RxdTagData>();
            private MemoryBank memoryBank;
            private int tagCount;
            private int readCount;
            internal RxdTagData TagData;
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                System.Byte[] rxData = Decode.getRxMessageData(this.rxData);
                if (rxData == null)
                {
                    return null;
                }
                return new ReceivedInfo(rxData);
            }
        }
    }
}
