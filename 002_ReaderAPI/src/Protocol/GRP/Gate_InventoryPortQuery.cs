/*
 * Sends an empty-bodied query and reads back the inventory time and the 40 port bytes that
 * Gate_InventoryPortConfig writes. In the reply, byte 0 is not read. The time sits at byte 1 and
 * the ports at bytes 2 to 41, one position later than in the config body.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_InventoryPortQuery : BaseMessage
    {
        /// <summary>
        /// 查询实时盘存端口
        /// </summary>
        public Gate_InventoryPortQuery()
            : base()
        {
            msgBody = new byte[0];
        }
        /// <summary>
        /// 回复的消息数据对象
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] recv = Decode.getRxMessageData(this.rxData);
                if (recv == null)
                    return null;
                return new ReceivedInfo(recv);
            }
        }
        /// <summary>
        /// 收到的消息对象
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }
            /// <summary>
            /// 每次盘存的时间
            /// </summary>
            public byte InventoryTime
            {
                get
                {
                    byte result = 0;
                    // A null body, or one shorter than 2 bytes, gives 0 rather than null.
                    if (buff != null && buff.Length >= 2)
                    {
                        result = buff[1];
                    }
                    return result;
                }
            }
            /// <summary>
            /// 当前配置的端口
            /// </summary>
            public byte[] InventoryPorts
            {
                get
                {
                    // A 40-byte array is always returned. If the reply has fewer than 42 bytes the
                    // array stays all zero, so a short reply cannot be told apart from a
                    // configuration whose port bytes are all zero.
                    byte[] result = new byte[40];
                    if (buff != null && buff.Length >= 42)
                    {
                        Array.Copy(buff, 2, result, 0, 40);
                    }
                    return result;
                }
            }
        }
    }
}
