/*
 * Queries the EAS settings with an empty body and turns the reply into an EasParameter.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    class Gate_EasQuery : BaseMessage
    {
        public Gate_EasQuery()
        {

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

            public EasParameter EasParam
            {
                get
                {
                    EasParameter ret = null;
                    // Two bytes are enough to get a non-null result. Byte 1 alone decides whether
                    // anything more is read, and any flag other than 1 returns the EasParameter as
                    // constructed.
                    if (buff.Length >= 2)
                    {
                        ret = new EasParameter();
                        if (buff[1] == 1)
                        {
                            // Fields are filled only when the reply is exactly 27 bytes: a result
                            // byte, the flag, Time, then 12 EPC bytes from offset 3 and 12 Mask
                            // bytes from offset 15. With a flag of 1 and any other length, the
                            // EasParameter is returned as constructed.
                            if (buff.Length == 27)
                            {
                                ret.Enable = true;
                                ret.Time = buff[2];
                                Array.Copy(buff, 3, ret.EPC, 0, 12);
                                Array.Copy(buff, 15, ret.Mask, 0, 12);
                            }
                        }
                    }
                    return ret;
                }
            }
        }
    }
}
