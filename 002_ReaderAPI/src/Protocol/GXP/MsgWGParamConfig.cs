/*
 * Defines WGParameter, a settings object with three enum fields, and a message that writes them as
 * one byte each in the order enable, format, content. The query message reads the reply back in
 * the same three-byte order. StatusCode returns Timeout when nothing was received; otherwise reply
 * byte 0 maps to Success when zero and to Failed for any other value.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    public class WGParameter
    {
        #region 有效

        /// <summary>
        /// The explicit values 0 and 1 are the bytes sent on the wire.
        /// </summary>
        public enum WGEnable
        {
            disable = 0,
            enable = 1
        }

        #endregion

        #region 转换格式

        /// <summary>
        /// The members take implicit values WG_26 = 0, WG_34 = 1 and WG_66 = 2, and these numbers
        /// are what is transmitted.
        /// </summary>
        public enum WGConnFormat
        {
            WG_26,
            WG_34,
            WG_66
        }

        #endregion

        #region 传输内容

        /// <summary>
        /// EPC_Tail is sent as 0 and TID_Tail as 1.
        /// </summary>
        public enum TransContent
        {
            EPC_Tail,
            TID_Tail
        }

        #endregion

        public WGEnable isenable;

        public WGConnFormat format;

        public TransContent transcontent;

        /// <summary>
        /// The fields keep their zero defaults: disable, WG_26 and EPC_Tail.
        /// </summary>
        public WGParameter()
        { }
    }

    internal class MsgWGParamConfig : BaseMessage
    {
        public MsgWGParamConfig(WGParameter wgParam)
        {
            msgBody = new byte[3];
            int k = 0;
            // The order is fixed: byte 0 is enable, byte 1 format and byte 2 content. For example,
            // enable, WG_34 and TID_Tail send 01 01 01.
            msgBody[k] = (byte)wgParam.isenable;
            k++;
            msgBody[k] = (byte)wgParam.format;
            k++;
            msgBody[k] = (byte)wgParam.transcontent;
        }

       public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                   return MsgStatusCode.Timeout;
                }
                // The getter writes statusCode as well as returning it, so a value set earlier
                // does not survive a read once rxData is present.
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    // An empty reply reads as 0.
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
