/*
 * Provides a query command with an empty constructor, and a reply reader that exposes a 16-bit
 * repeat time and an RSSI byte.
 */
using System;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgTagReportParamQuery : BaseMessage
    {
        public MsgTagReportParamQuery()
        {
            
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new ReceivedInfo(msgBody);

            }
        }
        //查询应答
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }
            
            public UInt16 repeatTime
            {
                get
                {
                    UInt16 result = 0;
                    // Both properties require at least three bytes. Bytes 0 and 1 form the time
                    // big-endian, so 0x01, 0x2C gives 300.
                    if (this.buff.Length >= 3)
                    {
                        result = (UInt16)(((UInt16)this.buff[0] << 8) | this.buff[1]);
                    }
                    return result;
                }
            }
            public byte rssi
            {
                get
                {
                    byte result = 0;
                    if (this.buff.Length >= 3)
                    {
                        // The RSSI byte sits at offset 2, right after the time.
                        result = this.buff[2];
                    }
                    return result;
                }
            }

        }
    }
}
