/*
 * Queries antenna power settings and decodes msgBody as antenna/power byte pairs.
 */
using System.Collections.Generic;

namespace ReaderAPI.Protocol.CRP
{
    class MsgPowerQuery : BaseMessage
    {
        /// <summary>
        /// 查询配置天线功率
        /// </summary>
        public MsgPowerQuery()
        { }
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

            public Dictionary<byte, byte> PowerList
            {
                get
                {
                    System.Collections.Generic.Dictionary<byte, byte> list = new Dictionary<byte, byte>();
                    // The i + 1 bound drops a trailing odd byte, so five bytes give two entries.
                    for (int i = 0; i + 1 < buff.Length; i += 2)
                    {
                        // Dictionary.Add throws ArgumentException if an antenna number appears
                        // twice in the buffer.
                        list.Add(buff[i], buff[i + 1]);
                    }


                    return list;
                }


            }


        }

        #endregion
    }
}
