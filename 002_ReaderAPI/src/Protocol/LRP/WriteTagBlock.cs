using System;
using System.Collections.Generic;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// Builds the same body and runs the same antenna and match steps as WriteTag.
    /// </summary>
    class WriteTagBlock : BaseMessage
    {
        public WriteTagParameter writeParam;
        public WriteTagBlock()
        { 
        }

        public WriteTagBlock(WriteTagParameter writeParam)
        {
            this.writeParam = writeParam;
            int len = 3;
            if (writeParam.AccessPassword != null)
            {
                len += writeParam.AccessPassword.Length;
            }
            if (writeParam.WriteData != null)
            {
                len += writeParam.WriteData.Length;
            }
            int index = 0;
            msgBody = new byte[len];
            if (writeParam.AccessPassword != null)
            {
                Array.Copy(writeParam.AccessPassword, 0, msgBody, index, writeParam.AccessPassword.Length);
                index += writeParam.AccessPassword.Length;
            }

            msgBody[index] = (byte)writeParam.MemoryBank;
            index++;

            msgBody[index] = (byte)writeParam.MemoryBankPtr;
            // For the EPC bank the pointer moves up by two words, so pointer 0 addresses the word
            // after the first two.
            if (writeParam.MemoryBank == MemoryBank.EPCMemory)
            {
                msgBody[index]=(byte)(msgBody[index]+2);
            }
            index++;
            if (writeParam.WriteData != null)
            {
                // The count is in 16-bit words; an odd trailing byte is dropped and its slot is
                // left zero.
                msgBody[index] = (byte)(writeParam.WriteData.Length / 2);
                index++;

                int writeLen = writeParam.WriteData.Length;
                if ((writeLen % 2) == 1)
                {
                    writeLen--;
                }
                Array.Copy(writeParam.WriteData, 0, msgBody, index, writeLen);
            }

            this.OnExecuting += new EventHandler(WriteTag_OnExecuting);
            this.OnExecuted += new EventHandler(WriteTag_OnExecuted);
        }

        void WriteTag_OnExecuting(object sender, EventArgs e)
        {
            ReaderAPI.Core.BaseReader comBase = (ReaderAPI.Core.BaseReader)sender;

            // When several antenna bits are set, the highest one wins; 0 gives antenna 0.
            byte ant = 0;
            if ((writeParam.Antenna & 0x01) > 0)
            {
                ant = 0;
            }
            if ((writeParam.Antenna & 0x02) > 0)
            {
                ant = 1;
            }
            if ((writeParam.Antenna & 0x04) > 0)
            {
                ant = 2;
            }
            if ((writeParam.Antenna & 0x08) > 0)
            {
                ant = 3;
            }
            if ((writeParam.Antenna & 0x10) > 0)
            {
                ant = 4;
            }
            if ((writeParam.Antenna & 0x20) > 0)
            {
                ant = 5;
            }
            if ((writeParam.Antenna & 0x40) > 0)
            {
                ant = 6;
            }
            if ((writeParam.Antenna & 0x80) > 0)
            {
                ant = 7;
            }

            // Antenna and EPC match are set only for LRP readers.
            if (comBase.ProtocolVer == ProtocolVersion.LRP)//只配置LRP天线
            {
                WorkAntennaConfig config = new WorkAntennaConfig(ant);
                if (comBase.Send(config))
                {
                    // SelectTagParameter needs at least four bytes; anything past them is the EPC
                    // to match.
                    byte[] epcBytes = new Byte[writeParam.SelectTagParameter.Length - 4];
                    if (epcBytes.Length > 0)
                    {
                        Array.Copy(writeParam.SelectTagParameter, 4, epcBytes, 0, epcBytes.Length);
                        EpcMatchConfig epcconfig = new EpcMatchConfig(0, epcBytes);
                        if (comBase.Send(epcconfig))
                        {
                            EpcMatchQuery epcQuery = new EpcMatchQuery();
                            comBase.Send(epcQuery);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This resets the EPC match on LRP readers once the block write has run.
        /// </summary>
        void WriteTag_OnExecuted(object sender, EventArgs e)
        {
            ReaderAPI.Core.BaseReader comBase = (ReaderAPI.Core.BaseReader)sender;
            if (comBase.ProtocolVer == ProtocolVersion.LRP)
            {
                EpcMatchConfig config = new EpcMatchConfig(1, null);
                comBase.Send(config);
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
            /// One byte is the status itself; a longer reply carries it three from the end; two or
            /// three bytes count as 0x10.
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
