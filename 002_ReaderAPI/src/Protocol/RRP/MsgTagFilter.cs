/*
 * Builds the command that sets the reader's tag filter from a TagFilterParameter, the same type
 * MsgKillTag uses for its select. Success is read from the reply's first byte, and StatusCode
 * gives Timeout when rxData is null.
 */
using System;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.RRP
{
    /// <summary>
    /// Describes a filter: a bank, a 16-bit pointer and length, and the data to match, which may be
    /// null.
    /// </summary>
    public class TagFilterParameter
    {
        public MemoryBank MB;
        public UInt16 Ptr;
        public UInt16 Length;
        public byte[] FilterData;
    }

    class MsgTagFilter : BaseMessage
    {
        public MsgTagFilter(bool isSave,TagFilterParameter param)
        {
            // The 6 header bytes are the save flag, the bank, pointer high and low, and length
            // high and low; e.g. 4 bytes of FilterData make a 10-byte body.
            int len = 6;

            if (param.FilterData != null)
                len += param.FilterData.Length;

            msgBody = new byte[len];

            msgBody[0] = (byte)(isSave ? 0x01 : 0x00);
            msgBody[1] = (Byte)param.MB;
            // Ptr 0x0120 goes out as 0x01, 0x20; Length is packed the same way.
            msgBody[2] = (Byte)(param.Ptr >> 8);
            msgBody[3] = (Byte)(param.Ptr & 0xFF);
            msgBody[4] = (Byte)(param.Length >> 8);
            msgBody[5] = (Byte)(param.Length & 0xFF);
            
            // Null FilterData sends the header alone.
            if (param.FilterData != null)
                Array.Copy(param.FilterData,0,msgBody,6,param.FilterData.Length);
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;

                if (ReceivedMessage.Result == true)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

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
                if (msgBody == null)
                    return null;

                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }

            public bool Result
            {
                get
                {
                    bool result = false;

                    if (buff.Length >= 1)
                    {
                        result = (buff[0] == 0x01);
                    }

                    return result;
                }
            }
        }
    }
}
