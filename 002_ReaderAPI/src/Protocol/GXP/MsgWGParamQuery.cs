/*
 * Sends a query with no body set and decodes the first three reply bytes back into a WGParameter,
 * using the byte order that the config message writes.
 */
using ReaderAPI.Core;
using System.Runtime.CompilerServices;

namespace ReaderAPI.Protocol.GXP
{
    internal class MsgWGParamQuery : BaseMessage
    {
        public MsgWGParamQuery()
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public WGParameter wgparam
            {
                get
                {
                    WGParameter result = new WGParameter();
                    // A reply under three bytes returns all-zero fields (disable, WG_26,
                    // EPC_Tail), which look the same as a real all-zero reply. The casts do not
                    // check whether a byte names a defined member.
                    if (buff.Length >= 3)
                    {
                        result.isenable = (WGParameter.WGEnable)buff[0];
                        result.format = (WGParameter.WGConnFormat)buff[1];
                        result.transcontent = (WGParameter.TransContent)buff[2];
                    }
                    return result;
                }
            }
        }
    }
}
