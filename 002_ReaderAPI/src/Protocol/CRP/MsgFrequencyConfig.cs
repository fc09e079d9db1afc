/*
 * Builds a request that either switches the reader to automatic frequency selection or sends an
 * explicit frequency list, then reads back a one-byte result. The body written here has the layout
 * MsgFrequencyQuery parses: a mode byte, then an optional tagged list with a two-byte length.
 */
using System;

namespace ReaderAPI.Protocol.CRP
{
    class MsgFrequencyConfig : BaseMessage
    {
        public MsgFrequencyConfig(EntityClass.FrequencyParameter freqParam)
        {
            // freqParam must not be null. In automatic mode the body is the single byte 0x01 and
            // FrequencyList is ignored.
            if (freqParam.IsAutoSet)
            {
                msgBody = new byte[] { 0x01 };
            }
            else
            {
                int length = 1;
                if (freqParam.FrequencyList != null)
                {
                    // Three header bytes come before the list: the 0x01 tag and a two-byte
                    // big-endian length.
                    length += freqParam.FrequencyList.Length + 3;
                }
                msgBody = new byte[length];
                // Mode byte 0x00 selects manual frequencies, and with a null list the body is just
                // this byte.
                msgBody[0] = 0x00;
                if (freqParam.FrequencyList != null)
                {
                    int cur = 1;
                    msgBody[cur] = 0x01;
                    cur++;

                    // For a three-entry list the body becomes 00 01 00 03 followed by the three
                    // entries, seven bytes in all.
                    msgBody[cur] = (byte)((freqParam.FrequencyList.Length >> 8) & 0xFF);
                    cur++;

                    msgBody[cur] = (byte)(freqParam.FrequencyList.Length & 0xFF);
                    cur++;

                    Array.Copy(freqParam.FrequencyList, 0, msgBody, cur, freqParam.FrequencyList.Length);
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
                // Only a ConfigResult of 0 counts as success, and a missing reply has already
                // returned Timeout above.
                if (ReceivedMessage.ConfigResult == 0)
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
                if (msgBody == null)
                {
                    return null;
                }
                return new ReceivedInfo(msgBody);
            }
        }

        #region Internal Class

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// 获取配置结果
            /// </summary>
            public byte ConfigResult
            {
                get
                {

                    byte state = 0;
                    // An empty buffer reads as 0, which StatusCode counts as success.
                    if (buff.Length >= 1)
                    {
                        state = buff[0];
                    }

                    return state;
                }

            }
        }

        #endregion
    }
}
