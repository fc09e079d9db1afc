/*
 * Queries the reader's RF capabilities and decodes msgBody as three single bytes followed by two
 * length-prefixed lists. The single bytes are minimum power, maximum power and antenna count, and
 * the lists are frequencies, then protocols. Each getter re-reads the lengths from the buffer.
 * RfidProtocolList finds its own length field only by skipping the frequency list.
 */
using System;

namespace ReaderAPI.Protocol.CRP
{
    class MsgRfidCapabilityQuery : BaseMessage
    {
        public MsgRfidCapabilityQuery()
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


            /// <summary>
            /// 获取读写器可配置的最小功率
            /// </summary>
            public byte MinPower
            {
                get
                {
                    byte min = 0;
                    // Each single-byte getter returns 0 when the buffer is too short to hold its
                    // byte.
                    if (buff.Length >= 1)
                    {
                        min = buff[0];

                    }
                    return min;
                }
            }

            /// <summary>
            /// 获取读写器可配置的最大功率
            /// </summary>
            public byte MaxPower
            {
                get
                {
                    byte max = 0;
                    if (buff.Length >= 2)
                    {
                        max = buff[1];

                    }
                    return max;
                }

            }

            /// <summary>
            /// 获取读写器最大支持天线数
            /// </summary>
            public byte AntennaCount
            {
                get
                {
                    byte ant = 0;
                    if (buff.Length >= 3)
                    {
                        ant = buff[2];

                    }
                    return ant;
                }
            }

            /// <summary>
            /// 获取读写器射频支持频率列表
            /// </summary>
            public byte[] FreqList
            {
                get
                {
                    byte[] list = null;
                    if (buff.Length >= 5)
                    {
                        // Bytes 3 and 4 hold the big-endian frequency-list length, and the list
                        // starts at byte 5.
                        int listLen = (buff[3] << 8) + buff[4];
                        list = new byte[listLen];
                        // If the buffer is shorter than the declared list, the zero-filled array
                        // of that length is returned as is. Fewer than five bytes give null.
                        if (buff.Length >= listLen + 5)
                        {
                            Array.Copy(buff, 5, list, 0, listLen);
                        }

                    }
                    return list;
                }

            }

            /// <summary>
            /// 获取读写器支持的协议列表
            /// </summary>
            public byte[] RfidProtocolList
            {
                get
                {
                    byte[] list = null;
                    if (buff.Length >= 5)
                    {
                        // For 00 1E 04 00 02 a b 00 01 p, listLen is 2 and the protocol length at
                        // bytes 7 and 8 is 1, so the protocol list is the single byte at index 9.
                        int listLen = (buff[3] << 8) + buff[4];
                        list = new byte[listLen];
                        if (buff.Length >= listLen + 7)
                        {
                            int protocolListLen = (buff[listLen + 5] << 8) + buff[listLen + 6];
                            list = new byte[protocolListLen];
                            // When a later length check fails, the array allocated last is
                            // returned unfilled.
                            if (buff.Length >= protocolListLen + listLen + 7)
                            {
                                Array.Copy(buff, listLen + 7, list, 0, protocolListLen);
                            }
                        }
                        
                    }
                    return list;
                }

            }


        }


        #endregion
    }
}
