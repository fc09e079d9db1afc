/*
 * Builds the body of a command that sets two 16-bit times. The body starts with a leading byte,
 * followed by three-byte blocks, each made of selector 0x01 or 0x02 plus a big-endian value. The
 * three constructors share this layout and differ only in the leading byte: the two-argument
 * overload writes 0x01, and the others write the given address. The 0x01 block is written every
 * time, while the 0x02 block is written only for a non-zero freqkeeptime, so the body is 4 or 7
 * bytes. ReceivedMessage wraps the reply payload from Decode.getRxMessageData, or returns null,
 * and ConfigResult gives its first byte.
 */
using System;

namespace ReaderAPI.Protocol.GRP
{
    class MsgKeepTimeConfig : BaseMessage
    {
        #region 保存时间
        #region 成员变量定义

        public MsgKeepTimeConfig(UInt16 antkeeptime, UInt16 freqkeeptime)
        {
            // nLen starts at 1 for the leading byte and grows by 3 per block; i is the next write
            // index, starting just after that byte.
            int nLen = 1;
            int i = 1;
            // antkeeptime is unsigned, so this test always holds and the 0x01 block is always
            // counted and written. Only freqkeeptime can drop its block, by being 0.
            if (antkeeptime >= 0)
                nLen += 3;
            if (freqkeeptime > 0)
                nLen += 3;

            msgBody = new Byte[nLen];

            msgBody[0] = 0x01; //读写器

            if (antkeeptime >= 0)
            {
                msgBody[i++] = 0x01;//读写器
                // antkeeptime 300 (0x012C) writes 0x01, 0x01, 0x2C after the leading byte. Adding
                // freqkeeptime 10 appends 0x02, 0x00, 0x0A, for a 7-byte body.
                msgBody[i++] = (byte)(antkeeptime >> 8);//时间高8位
                msgBody[i++] = (byte)antkeeptime;//时间低8位
            }
            if (freqkeeptime > 0)
            {
                msgBody[i++] = 0x02;//内置跳频板
                msgBody[i++] = (byte)(freqkeeptime >> 8);//时间高8位
                msgBody[i++] = (byte)freqkeeptime;//时间低8位
            }
        }
        /// <summary>
        /// 打包设置工作时间和延时时间报文
        /// </summary>
        /// <param name="address">地址</param>
        /// <param name="antkeeptime">工作时间，单位：秒</param>
        /// <param name="freqkeeptime">启动延时时间，单位：秒</param>
        public MsgKeepTimeConfig(byte address,UInt16 antkeeptime, UInt16 freqkeeptime)
        {
            int nLen = 1;
            int i = 1;
            if (antkeeptime >= 0)
                nLen += 3;
            if (freqkeeptime > 0)
                nLen += 3;

            msgBody = new Byte[nLen];

            // The caller's address replaces the fixed 0x01 leading byte; everything after it
            // matches the two-argument overload.
            msgBody[0] = address; //读写器

            if (antkeeptime >= 0)
            {
                msgBody[i++] = 0x01;//读写器
                msgBody[i++] = (byte)(antkeeptime >> 8);//时间高8位
                msgBody[i++] = (byte)antkeeptime;//时间低8位
            }
            if (freqkeeptime > 0)
            {
                msgBody[i++] = 0x02;//内置跳频板
                msgBody[i++] = (byte)(freqkeeptime >> 8);//时间高8位
                msgBody[i++] = (byte)freqkeeptime;//时间低8位
            }
        }
        /// <summary>
        /// The layout is the same as the other overloads, with the frequency block tagged with
        /// selector 0x02.
        /// </summary>
        public MsgKeepTimeConfig(byte address, UInt16 antkeeptime, UInt16 freqkeeptime, bool autoQ )
        {
            int nLen = 1;
            int i = 1;
            if (antkeeptime >= 0)
                nLen += 3;
            if (freqkeeptime > 0)
                nLen += 3;

            msgBody = new Byte[nLen];

            msgBody[0] = address; //读写器

            if (antkeeptime >= 0)
            {
                msgBody[i++] = 0x01;//读写器
                msgBody[i++] = (byte)(antkeeptime >> 8);//时间高8位
                msgBody[i++] = (byte)antkeeptime;//时间低8位
            }
            if (freqkeeptime > 0)
            {
                msgBody[i++] = 0x02;//内置跳频板
                msgBody[i++] = (byte)(freqkeeptime >> 8);//时间高8位
                msgBody[i++] = (byte)freqkeeptime;//时间低8位
            }
        }

        #region 查询工作时间和延时时间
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
        /// 接收信息
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="buff">接收信息BUFF数据</param>
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }
            /// <summary>
            /// 修改结果
            /// </summary>
            public Byte ConfigResult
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

        #endregion
        #endregion
        #endregion
    }
}
