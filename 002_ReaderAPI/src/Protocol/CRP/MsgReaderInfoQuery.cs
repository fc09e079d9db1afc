/*
 * Queries reader information and reads three fields from msgBody. The version comes from bytes 0
 * to 3, a length-prefixed ASCII name starts at byte 4, and a four-byte powered-on time follows
 * right after the name. PoweredOnTime re-reads the name length at bytes 4 and 5 to find its
 * offset.
 */
using System;

namespace ReaderAPI.Protocol.CRP
{
    class MsgReaderInfoQuery : BaseMessage
    {
        public MsgReaderInfoQuery() { }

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
            /// 获取读写器软件版本号
            /// </summary>
            public string Version
            {
                get
                {
                    string version = "";
                    if (buff.Length >= 4)
                    {
                        // Bytes 0 and 1 are printed as unpadded hex, while bytes 2 and 3 are
                        // always printed as four hex digits.
                        version = ((buff[0] << 8) + buff[1]).ToString("X");
                        string x = ((buff[2] << 8) + buff[3]).ToString("X4");
                        for (int i = 0; i < x.Length; i++)
                        {
                            version += x.Substring(i, 1) + '.';
                        }
                        version = version.Trim(new char[] { '.' });
                    }

                    return version;
                }
            }

            /// <summary>
            /// 获取读写器型号的ASCII码
            /// </summary>
            public string Name
            {
                get
                {
                    string name = "";
                    if (buff.Length >= 6)
                    {
                        int nameLen = (buff[4] << 8) + buff[5];
                        // The whole name must fit in the buffer, otherwise the empty string is
                        // returned.
                        if (buff.Length >= nameLen + 6)
                        {
                            byte[] nameBytes = new byte[nameLen];
                            Array.Copy(buff, 6, nameBytes, 0, nameLen);
                            name = System.Text.Encoding.ASCII.GetString(nameBytes);
                        }
                    }
                    return name;
                }

            }

            /// <summary>
            /// 获取读写器上电时间
            /// </summary>
            public int PoweredOnTime
            {
                get
                {
                    int onTime = 0;
                    if (buff.Length >= 6)
                    {
                        int nameLen = (buff[4] << 8) + buff[5];
                        // Needs four bytes after the name. With a 5-byte name the time is read
                        // big-endian from bytes 11 to 14, otherwise 0 is returned.
                        if (buff.Length >= nameLen + 10)
                        {
                            int i = nameLen + 6;
                            onTime = (buff[i] << 24) + (buff[i + 1] << 16) + (buff[i + 2] << 8) + buff[i + 3];
                        }
                    }

                    return onTime;
                }
            }
        }

        #endregion
    }
}
