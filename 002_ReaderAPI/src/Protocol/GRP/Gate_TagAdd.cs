/*
 * Builds a command that adds one tag entry and reads back a one-byte result. The constructor lays
 * out an EPC, an always-empty UID and a status byte, with each variable field preceded by its
 * length. ReceivedMessage extracts the reply payload through Decode.getRxMessageData, yields null
 * when none is available, and exposes the payload's first byte as ConfigResult.
 */
using System;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 添加单个标签
    /// </summary>
    class Gate_TagAdd : BaseMessage
    {
        #region 添加单个标签
        /// <summary>
        /// 接收的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgdata = Decode.getRxMessageData(this.rxData);
                if (msgdata == null)
                {
                    return null;
                }

                return new ReceivedInfo(msgdata);

            }
        }
        /// <summary>
        /// 添加单个标签
        /// </summary>
        /// <param name="epc">标签EPC</param>
        /// <param name="status">标签状态</param>
        public Gate_TagAdd(  byte[] epc, byte status)
        {
            // UID is fixed at zero length, so its length byte is always 0 and the copy below moves
            // nothing.
            byte[] UID = new byte[0];
            //初始化命令内容结构
            msgBody = new byte[epc.Length + 1 + UID.Length + 1 + 1];

            msgBody[0] = (byte)(epc.Length);//EPC长度
            Array.Copy(epc, 0, msgBody, 1, epc.Length);
            msgBody[epc.Length + 1] = (byte)(UID.Length);//标签UID长度
            Array.Copy(UID, 0, msgBody, epc.Length + 2, UID.Length);
            // A 12-byte EPC gives a 15-byte body: 12 at index 0, the EPC at 1–12, 0 at 13 and the
            // status at 14.
            msgBody[epc.Length + UID.Length + 2] = status;
        }
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public byte ConfigResult
            {
                get
                {
                    byte Rslt = 0;
                    if (buff.Length >= 1)
                    {
                        Rslt = buff[0];
                    }
                    return Rslt;
                }
            }
            public ReceivedInfo(byte[] buff): base(buff)
            { }
        }

        #endregion
    }
}
