/*
 * Holds two messages for the inventory mode. One writes a GateInventoryModeParameter as seven
 * bytes, and the other reads the same seven fields back. The query reply has a leading byte before
 * the fields, so each field sits one offset later than in the config body. Both classes expose
 * ReceivedMessage, which is null when the reply can't be decoded.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_InventoryModeConfig : BaseMessage
    {
        public Gate_InventoryModeConfig(GateInventoryModeParameter param)
        {
            // This is the wire order: Address, Mode, Session, Target, Repeat, Q, BandRate. The
            // query parser relies on the same order.
            msgBody = new byte[7];
            msgBody[0] = param.Address;
            msgBody[1] = param.Mode;
            msgBody[2] = param.Session;
            msgBody[3] = param.Target;
            msgBody[4] = param.Repeat;
            msgBody[5] = param.Q;
            msgBody[6] = param.BandRate;
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            /// <summary>
            /// 配置结果  1：成功
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte ret = 0;
                    // An empty reply reads as 0.
                    if (buff.Length >= 1)
                    {
                        ret = buff[0];
                    }
                    return ret;
                }
            }
        }

    }

    /// <summary>
    /// Reads back the inventory mode, sending a one-byte address body, and parses the seven fields
    /// from the reply.
    /// </summary>
    class Gate_InventoryModeQuery : BaseMessage
    {
        public Gate_InventoryModeQuery()
        {
           // Sends 0x01 as the body, the same as calling the other constructor with address 1.
           msgBody = new byte[1] { 0x01 };
        }

        public Gate_InventoryModeQuery(byte address)
        {
            msgBody = new byte[1] { address };
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            public GateInventoryModeParameter GateInventoryModeParam
            {
                get
                {
                    GateInventoryModeParameter ret = null;
                    // All seven fields need eight bytes. Anything shorter returns null rather than
                    // a partly filled parameter.
                    if (buff.Length >= 8)
                    {
                        ret = new GateInventoryModeParameter();
                        // Each offset is the config body's index plus one. Address is at 1 here
                        // and at 0 in the config body, and BandRate is at 7 here and at 6 there.
                        ret.Address = buff[1];
                        ret.Mode = buff[2];
                        ret.Session = buff[3];
                        ret.Target = buff[4];
                        ret.Repeat = buff[5];
                        ret.Q = buff[6];
                        ret.BandRate = buff[7];
                    }
                    return ret;
                }
            }
        }

    }
}
