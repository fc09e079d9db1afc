/*
 * Writes a map from antenna number to power value into the request body, then turns the reader's
 * one-byte reply into a status. The pairs go in antenna-then-power order, the same order
 * MsgPowerQuery reads back into a dictionary.
 */
using System.Collections.Generic;

namespace ReaderAPI.Protocol.CRP
{
    /// <summary>
    /// 配置天线/射频功率
    /// </summary>
    class MsgPowerConfig : BaseMessage
    {
        /// <summary>
        /// 配置天线属性
        /// </summary>
        public MsgPowerConfig(Dictionary<byte, byte> powerList)
        {
            // Two bytes per entry, so an empty dictionary gives an empty body. powerList must not
            // be null.
            msgBody = new byte[powerList.Count * 2];
            int i = 0;
            // Pairs are written in the dictionary's enumeration order; one ordering of {1:30,
            // 2:25} gives 01 1E 02 19.
            foreach (byte ant in powerList.Keys)
            {
                msgBody[i] = ant;
                i++;
                msgBody[i] = powerList[ant];
                i++;
            }
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    // A missing reply is a timeout and leaves statusCode unchanged.
                    return MsgStatusCode.Timeout;
                }
                // Zero is success, and any non-zero result byte is Failed.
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
                    // An empty buffer gives 0 and so counts as success.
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
