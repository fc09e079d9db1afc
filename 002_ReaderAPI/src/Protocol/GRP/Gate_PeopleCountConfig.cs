/*
 * Writes the people-count settings as a 17-byte body: three counters, each led by a flag byte,
 * then a display-mode flag and the mode itself. The one-byte reply is read as the result.
 */
using System;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_PeopleCountConfig : BaseMessage
    {
        public Gate_PeopleCountConfig(ReaderAPI.EntityClass.Gate_PeopleCountParameter param)
        {
            msgBody = new byte[17];
            int index = 0;
            // Each flag is 1 when its value is nonzero and 0 otherwise, so a counter of 0 goes out
            // as flag 0 followed by its encoded zero.
            msgBody[index] = param.Inter == 0 ? (byte)0 : (byte)1;
            index++;
            // Byte order and count come from Util.Int32ToBytes. The 17-byte total fits when it
            // yields four bytes for each of the three counters: 3 × 5 + 2 = 17.
            byte[] buffer = Util.Int32ToBytes(param.Inter);
            Array.Copy(buffer, 0, msgBody, index, buffer.Length);
            index += buffer.Length;

            msgBody[index] = param.In == 0 ? (byte)0 : (byte)1;
            index++;
            buffer = Util.Int32ToBytes(param.In);
            Array.Copy(buffer, 0, msgBody, index, buffer.Length);
            index += buffer.Length;

            msgBody[index] = param.Out == 0 ? (byte)0 : (byte)1;
            index++;
            buffer = Util.Int32ToBytes(param.Out);
            Array.Copy(buffer, 0, msgBody, index, buffer.Length);
            index += buffer.Length;

            msgBody[index] = param.DisplayMode == 0 ? (byte)0 : (byte)1;
            index++;
            // The last byte, at index 16, is DisplayMode itself, after its own nonzero flag at 15.
            msgBody[index] = param.DisplayMode;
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
                    if (buff.Length >= 1)
                    {
                        ret = buff[0];
                    }
                    return ret;
                }
            }
        }
    }
}
