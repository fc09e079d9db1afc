/*
 * Turns the reader-client setting on or off in a 7-byte body, adding an IPv4 address and port when
 * on, and reads back a one-byte result.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_ReaderClientConfig : BaseMessage
    {
        public Gate_ReaderClientConfig(Gate_ReaderClientParameter param)
        {
            if (param.IsEnable == false)
            {
                // Disabled still sends 7 bytes, with byte 0 set to 2 and the rest zero.
                msgBody = new byte[7];
                msgBody[0] = (byte)(param.IsEnable ? 1 : 2);
            }
            else
            {
                msgBody = new byte[7];
                int index = 0;
                msgBody[index] = (byte)(param.IsEnable ? 1 : 2);
                index++;
                // The dotted parts fill bytes 1–4 in order, so the layout below expects exactly
                // four parts. byte.Parse throws on a part that is not a number from 0 to 255.
                string[] strIp = param.IP.Split('.');
                foreach (string s in strIp)
                {
                    msgBody[index] = byte.Parse(s);
                    index++;
                }

                // Port follows high byte first in bytes 5–6, so 8080 gives 0x1F, 0x90.
                msgBody[index] = (byte)(param.Port >> 8);
                index++;
                msgBody[index] = (byte)(param.Port & 0xff);
            }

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
