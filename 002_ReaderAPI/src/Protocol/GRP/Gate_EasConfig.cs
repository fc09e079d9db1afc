/*
 * Builds the body that turns the EAS function on or off and reads the one-byte result. The
 * disabled and enabled paths lay the body out differently, so its length depends on Enable and on
 * the EPC and Mask arrays.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_EasConfig : BaseMessage
    {
        public Gate_EasConfig(EasParameter param)
        {
            if (param.Enable == false)
            {
                // Disabled sends a fixed 26 bytes with only byte 0 set, to 2. The rest stay zero.
                msgBody = new byte[26];
                msgBody[0] = (byte)(param.Enable ? 1 : 2);
            }
            else
            {
                // The enabled length is 2 plus the EPC and Mask lengths. With 12 bytes each that
                // is 26, the same size as the disabled body.
                int messageLength = 2;
                if (param.EPC != null)
                    messageLength += param.EPC.Length;
                if (param.Mask != null)
                    messageLength += param.Mask.Length;
                msgBody = new byte[messageLength];
                int index = 0;
                msgBody[index++] = (byte)(param.Enable ? 1 : 2);
                // Byte 1 is Time. EPC follows from byte 2, and Mask comes right after it.
                msgBody[index++] = param.Time;
                // The copies read EPC and Mask directly, so both must be non-null on this path.
                Array.Copy(param.EPC, 0, msgBody, index, param.EPC.Length);
                index += param.EPC.Length;
                Array.Copy(param.Mask, 0, msgBody, index, param.Mask.Length);
                index += param.Mask.Length;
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
