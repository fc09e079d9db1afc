/*
 * Sends an empty query and exposes a view that turns the first three buffer bytes into a
 * WGParameter, in the same enable, format, content order that MsgWGParamConfig writes.
 */
namespace ReaderAPI.Protocol.CRP
{
    using ReaderAPI.Core;
    using ReaderAPI.EntityClass;

    internal class MsgWGParamQuery : BaseMessage
    {
        public MsgWGParamQuery()
        {
        }

        public MsgWGParamQuery.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgWGParamQuery.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }

            public WGParameter wgparam
            {
                get
                {
                    // A new object comes back on every read. With fewer than 3 bytes its fields
                    // keep their zero defaults: disable, WG_26 and EPC_Tail.
                    WGParameter result = new WGParameter();
                    if (buff.Length >= 3)
                    {
                        // The bytes are cast without range checks, so a value such as 5 becomes an
                        // unnamed enum value.
                        result.isenable = (WGParameter.WGEnable) buff[0];
                        result.format = (WGParameter.WGConnFormat) buff[1];
                        result.transcontent = (WGParameter.TransContent) buff[2];
                    }
                    return result;
                }
            }
        }
    }
}
