/*
 * Queries the frequency settings and rebuilds a FrequencyParameter from msgBody, using the layout
 * that MsgFrequencyConfig writes.
 */
using System;

namespace ReaderAPI.Protocol.CRP
{
    class MsgFrequencyQuery : BaseMessage
    {
        public MsgFrequencyQuery()
        { }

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

            public EntityClass.FrequencyParameter FrequencyParam
            {
                get
                {
                    EntityClass.FrequencyParameter param = new EntityClass.FrequencyParameter();
                    if (buff.Length >= 1)
                    {
                        // Only the value 1 in the mode byte means automatic selection, and any
                        // other value leaves IsAutoSet false.
                        param.IsAutoSet = buff[0] == 1;
                    }
                    if (buff.Length >= 3)
                    {
                        // The tag and two length bytes at indexes 1 and 2 are skipped rather than
                        // read, and the list is every byte from index 3 on. A three-byte buffer
                        // therefore gives an empty list, and a shorter one leaves FrequencyList
                        // unset.
                        param.FrequencyList = new byte[buff.Length - 3];
                        Array.Copy(buff, 3, param.FrequencyList, 0, param.FrequencyList.Length);
                    }
                    return param;
                }


            }


        }

        #endregion
    }
}
