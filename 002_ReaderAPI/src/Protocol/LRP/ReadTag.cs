using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// Reads a memory bank; the body is bank, word pointer, word count, then the access password if
    /// one is given.
    /// </summary>
    class ReadTag : BaseMessage
    {
        internal ReadTagParameter readParam;
        public ReadTag()
        { 
        }

        public ReadTag(ReadTagParameter param)
        {
            readParam = param;
            readParam.MemoryBank = param.MemoryBank;
            // Three fixed bytes come first; with a 4-byte password the body is 7 bytes.
            int len = 3;
            if (param.AccessPassword != null)
            {
                len += param.AccessPassword.Length;
            }
            this.msgBody = new byte[len];
            this.msgBody[0] = (byte)param.MemoryBank;
            // Pointer and length are cast to single bytes, so values above 255 wrap.
            this.msgBody[1] = (byte)param.MemoryBankPtr;
            this.msgBody[2] = (byte)param.MemoryBankLen;
            if (param.AccessPassword != null)
            {
                Array.Copy(param.AccessPassword, 0, msgBody, 3, param.AccessPassword.Length);
            }
        }
        /// <summary>
        /// Mode 1 with no EPC is sent after the command to reset the EPC match.
        /// </summary>
        private void ReadTag_OnExecuted(object sender, EventArgs e)
        {
            Reader comBase = (Reader)sender;
            EpcMatchConfig config = new EpcMatchConfig(1, null);
            comBase.Send(config);
        }

        /// <summary>
        /// This selects the one-based Antenna as a zero-based work antenna, then applies the EPC
        /// match from SelectTagParameter past its first four bytes.
        /// </summary>
        private void ReadTag_OnExecuting(object sender, EventArgs e)
        {
            Reader comBase = (Reader)sender;
            WorkAntennaConfig config = new WorkAntennaConfig((byte)(readParam.Antenna - 1));
            if (comBase.Send(config))
            {
                // SelectTagParameter must hold at least four bytes, or the negative array size
                // throws.
                byte[] byData = new Byte[readParam.SelectTagParameter.Length - 4];
                if (byData.Length > 0)
                {
                    Array.Copy(readParam.SelectTagParameter, 4, byData, 0, byData.Length);
                    EpcMatchConfig config1 = new EpcMatchConfig(0, byData);
                    comBase.Send(config1);
                }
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
                    // A reply counts as success only when ConfigResult is 0x10, and any multi-byte
                    // reply also reports 0x10.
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
            public ReceivedInfo(byte[] buff, MemoryBank memoryBank)
                : base(buff)
            {
                this.memoryBank = memoryBank;
                // The tag count is big-endian in bytes 0-1 and the read count is the last byte.
                if (buff.Length > 1)
                {
                    //读标签query responce读到的数据包第0位是标签数
                    //这个标签数目是好像每次执行140次还是100次读成功的标签的数目
                    this.tagCount = (buff[0] << 8) + buff[1];

                    //读标签query responce读到的数据包最后一位是读的数目
                    //这个读的数目是好像每次执行140次还是100次读的次数总和。
                    this.readCount = buff[buff.Length - 1];

                    //读到tag信息不为空。
                    //通过每次读到的信息第3位表示EPC的长度。
                    if ((buff[2] + 6) == buff.Length)
                    {
                        //EPC的长度。
                        byte epcLen = buff[buff.Length - 3];
                        //epc长度
                        byte[] readedTagId = new byte[epcLen];
                        //将缓冲中epc的数据拷贝。
                        System.Array.Copy(buff, buff.Length - 3 - epcLen, readedTagId, 0, epcLen);

                        RxdTagData tagData = new RxdTagData();

                        //返回数据缓冲中最后第2位表示EPC读成功的天线
                        tagData.Antenna = (byte)((buff[buff.Length - 2] & 0x03) + 1);
                        if ((buff[buff.Length - 2] & 0x80) > 0)
                        {
                            tagData.Antenna += 4;
                        }
                        switch (memoryBank)
                        {
                            case MemoryBank.EPCMemory:
                                tagData.EPC = readedTagId;
                                break;
                            case MemoryBank.TIDMemory:
                                tagData.TID = readedTagId;
                                // For TID and User reads the EPC lies from index 5 up to the read
                                // data, 10 plus the data length short of the full reply.
                                tagData.EPC = new byte[buff.Length - 10 - epcLen];
                                System.Array.Copy(buff, 5, tagData.EPC, 0, tagData.EPC.Length);
                                break;
                            case MemoryBank.UserMemory:
                                tagData.UserData = readedTagId;
                                tagData.EPC = new byte[buff.Length - 10 - epcLen];
                                System.Array.Copy(buff, 5, tagData.EPC, 0, tagData.EPC.Length);
                                break;
                            default:
                                break;
                        }

                        lst.Add(tagData);
                        TagData = tagData;
                    }
                }
            }
            private List<RxdTagData> lst = new List<RxdTagData>();
            private MemoryBank memoryBank;
            public int TagCount
            {
                get
                {
                    return this.tagCount;
                }
            }
            public int ReadCount
            {
                get
                {
                    return this.readCount;
                }
            }
            public List<RxdTagData> TagDataList
            {
                get
                {
                    return lst;
                }
            }
            internal void SetTagData(RxdTagData tagData)
            {
                lst.Add(tagData);
            }
            private int tagCount;
            private int readCount;
            internal RxdTagData TagData;
            public byte ConfigResult
            {
                get
                {
                    byte value = 0x10;
                    if (buff.Length == 1)
                    {
                        value = buff[0];
                    }
                    return value;
                }
            }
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
                // readParam is set only by the parameter constructor, so the default constructor
                // leaves it null and this throws.
                return new ReceivedInfo(rxData, readParam.MemoryBank);
            }
        }
    }
}
