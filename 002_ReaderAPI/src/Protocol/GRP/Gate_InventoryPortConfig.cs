/*
 * Builds a 41-byte command: the per-inventory time byte followed by exactly 40 port bytes copied
 * unchanged from the caller. The reply is decoded on demand through ReceivedMessage. StatusCode is
 * not overridden, so status handling comes from BaseMessage.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 智能物料管理指令集
    /// </summary>
    class Gate_InventoryPortConfig : BaseMessage
    {
        /// <summary>
        /// 设置每次盘存时间
        /// </summary>
        /// <param name="time">1-255</param>
        /// <param name="ports">1-256个端口</param>
        public Gate_InventoryPortConfig(byte time, byte[] ports)
            : base()
        {
            // A null array, or any length other than 40, is rejected with ArgumentException before
            // msgBody is allocated, so no partial body is ever built.
            if (ports == null || ports.Length != 40)
                throw new ArgumentException("Invalid argument");
            msgBody = new byte[41];
            msgBody[0] = time;
            Array.Copy(ports, 0, msgBody, 1, 40);
        }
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
        /// 接收实体
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }
            /// <summary>
            /// 配置状态
            /// </summary>
            public byte ConfigResult
            {//0x00表示成功，0x01表示无天线端口
                get
                {
                    byte result = 0;
                    // An empty reply body returns 0.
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
