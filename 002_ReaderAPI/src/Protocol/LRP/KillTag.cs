using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// Kills a tag; the body holds only the kill password and is empty when none is given.
    /// </summary>
    class KillTag : BaseMessage
    {
        KillTagParameter killParam;
        public KillTag()
        { 
        }
        public KillTag(KillTagParameter killParam)
        {
            this.killParam = killParam;
            int len = 0;
            if (killParam.KillPassword != null)
            {
                len += killParam.KillPassword.Length;
            }
            int index = 0;
            msgBody = new byte[len];
            if (killParam.KillPassword != null)
            {
                Array.Copy(killParam.KillPassword, 0, msgBody, index, killParam.KillPassword.Length);
            }

            this.OnExecuting += new EventHandler(this.KillTag_OnExecuting);
            this.OnExecuted += new EventHandler(this.KillTag_OnExecuted);
        }

        void KillTag_OnExecuting(object sender, EventArgs e)
        {
            Reader comBase = (Reader)sender;
            // Antenna is one-based here; a value of 0 wraps to 255.
            WorkAntennaConfig config = new WorkAntennaConfig((byte)(killParam.Antenna - 1));
            if (comBase.Send(config))
            {
                // SelectTagParameter needs at least four bytes; anything past them is the EPC to
                // match.
                byte[] byData = new Byte[killParam.SelectTagParameter.Length - 4];
                if (byData.Length > 0)
                {
                    Array.Copy(killParam.SelectTagParameter, 4, byData, 0, byData.Length);
                    EpcMatchConfig config1 = new EpcMatchConfig(0, byData);
                    comBase.Send(config1);
                }
            }
        }

        /// <summary>
        /// Mode 1 with no EPC is sent after the kill to reset the EPC match.
        /// </summary>
        void KillTag_OnExecuted(object sender, EventArgs e)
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
