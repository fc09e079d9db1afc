/*
 * Parses the reply to a user-data write into a tag count, a read count and, when the layout checks
 * pass, one tag record. That record holds an antenna, an EPC, and either a TID or user data.
 * ReceivedMessage passes readParam.MemoryBank into ReceivedInfo, so readParam must be assigned
 * before the reply is read. StatusCode reports a ConfigResult of 0x10 as Success.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI;

namespace ReaderAPI.Protocol.VALLEZO
{
    class WriteUserdata : BaseMessage
    {
        internal ReadTagParameter readParam;
        public WriteUserdata()
            : base()
        { }

        private void ReadTag_OnExecuted(object sender, EventArgs e)
        {

        }
        private void ReadTag_OnExecuting(object sender, EventArgs e)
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
                // A null readParam throws NullReferenceException here.
                return new ReceivedInfo(rxbody, readParam.MemoryBank);
            }
        }
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            MemoryBank memoryBank;
            int tagCount, readCount;
            List<RxdTagData> lst = new List<RxdTagData>();
            internal RxdTagData TagData;
            public ReceivedInfo(byte[] buff, MemoryBank memoryBank)
              : base(buff)
            {
                // Replies of one byte or fewer leave tagCount, readCount and memoryBank at their
                // defaults and the list empty.
                if (buff.Length>1)
                {
                this.memoryBank = memoryBank;
                // The tag count is big-endian in bytes 0 and 1. The read count is the low seven
                // bits of the last byte.
                tagCount = (buff[0] << 8) + buff[1];
                readCount = buff[buff.Length - 1] & 0x7f;
                // The record is parsed only when byte 2 plus 6 equals the reply length and the
                // block length leaves room for ten framing bytes. For example, a 22-byte reply
                // with byte 2 equal to 16 and a 4-byte block passes.
                if (buff.Length > 2 && buff[2] + 6 == buff.Length && buff.Length >= 10 + buff[buff.Length - 3])
                {
                    byte tidorusrlen = buff[buff.Length - 3];
                    byte[] tidorusr = new byte[tidorusrlen];
                    // The TID or user block ends just before the third-to-last byte. With a reply
                    // length of 22 and a block length of 4, it occupies indexes 15 to 18.
                    Array.Copy(buff, buff.Length - 3 - tidorusrlen, tidorusr, 0, tidorusrlen);
                    RxdTagData tagdata = new RxdTagData();
                    // The low two bits of the second-to-last byte plus 1 give 1 to 4, and the high
                    // bit of the last byte adds 4. For example, bytes 0x02 and 0x85 give antenna
                    // 7.
                    tagdata.Antenna = (byte)((buff[buff.Length - 2] & 0x03) + 1);
                    if ((buff[buff.Length - 1] & 0x80) > 0)
                        tagdata.Antenna += 4;
                    // The EPC fills what is left after ten framing bytes and the block, starting
                    // at index 5. 22 - 10 - 4 gives 8 bytes at indexes 5 to 12.
                    tagdata.EPC = new byte[buff.Length - 10 - tidorusrlen];
                    Array.Copy(buff, 5, tagdata.EPC, 0, tagdata.EPC.Length);
                    // Any other memory bank leaves both TID and UserData unset, while the EPC is
                    // still kept.
                    switch (memoryBank)
                    {
                        case MemoryBank.TIDMemory:
                            tagdata.TID = tidorusr;
                            break;
                        case MemoryBank.UserMemory:
                            tagdata.UserData = tidorusr;
                            break;
                    }
                    lst.Add(tagdata);
                    // TagData stays null when the layout checks fail.
                    TagData = tagdata;
                    }
                }
            }

            #region property
            public int TagCount
            {
                get
                {
                    return tagCount;
                }
            }
            public int ReadCount
            {
                get
                {
                    return readCount;
                }
            }
            public List<RxdTagData> TagDataList
            {
                get
                {
                    return lst;
                }
            }
            #endregion
            /// <summary>
            /// SetTagData appends to the same list the constructor fills, so TagDataList can hold
            /// more than one record.
            /// </summary>
            internal void SetTagData(RxdTagData tagData)
            {
                lst.Add(tagData);
            }
            public byte ConfigResult
            {
                get
                {
                    // Any reply other than a single byte keeps 0x10 and so is Success. A one-byte
                    // reply supplies the result itself.
                    byte v = 0x10;
                    if (buff.Length == 1)
                    {
                        v = buff[0];
                    }
                    return v;
                }
            }

           
        }
    }
}
