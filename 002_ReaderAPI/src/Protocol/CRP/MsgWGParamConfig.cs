/*
 * WGParameter holds three enum fields whose declared order gives the byte values 0, 1 and 2.
 * MsgWGParamConfig writes those fields as a 3-byte body in the order enable, format, content.
 * StatusCode reports Timeout without rxData. Otherwise it reports Success when ConfigResult is 0
 * and Failed for any other value. ConfigResult reads byte 0 of msgBody, or gives 0 when that is
 * empty.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    /// <summary>
    /// The fields are public and unvalidated, so any enum value, named or not, is sent as its low
    /// byte.
    /// </summary>
    public class WGParameter
    {
        public WGParameter.WGEnable isenable;
        public WGParameter.WGConnFormat format;
        public WGParameter.TransContent transcontent;

        /// <summary>
        /// EPC_Tail is 0 and TID_Tail is 1.
        /// </summary>
        public enum TransContent
        {
            EPC_Tail,
            TID_Tail
        }

        /// <summary>
        /// WG_26 is 0, WG_34 is 1, and WG_66 is 2.
        /// </summary>
        public enum WGConnFormat
        {
            WG_26,
            WG_34,
            WG_66
        }

        public enum WGEnable
        {
            disable,
            enable
        }
    }

    internal class MsgWGParamConfig : BaseMessage
    {
        public MsgWGParamConfig(WGParameter wgParam)
        {
            // The body is always exactly 3 bytes. For example, enable, WG_34 and TID_Tail encode
            // as 01 01 01.
            msgBody = new byte[3];
            int index = 0;
            msgBody[index] = (byte) wgParam.isenable;
            index++;
            msgBody[index] = (byte) wgParam.format;
            index++;
            msgBody[index] = (byte) wgParam.transcontent;
        }

        public override MsgStatusCode StatusCode
        {
            // A value set through the setter is replaced on the next read whenever rxData is
            // present.
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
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

        public MsgWGParamConfig.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgWGParamConfig.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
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
