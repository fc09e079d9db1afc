/*
 * Builds a combined read request that gives TID and user lengths, and parses the reply into
 * antenna, EPC, TID and user-data fields. Each field in the reply is a length byte followed by
 * that many bytes. Each later field's offset therefore depends on every length before it, so the
 * getters chain their index arithmetic. Any reply at all is reported as Success.
 */
using System;
using ReaderAPI;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.VALLEZO
{
    class GeneralRead : BaseMessage
    {
        public GeneralRead()
            : base()
        { }

        public GeneralRead(byte tidlen, byte[] useraddr, byte userlen)
            : base()
        {
            // useraddr must hold at least two bytes. The body is four zero bytes, then tidlen, the
            // two address bytes, then userlen, eight bytes in all.
            msgBody = new byte[8] { 0, 0, 0, 0, tidlen, useraddr[0], useraddr[1], userlen };
        }

        public override MsgStatusCode StatusCode
        {
            get
            {

                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }

                statusCode = MsgStatusCode.Success;

                return statusCode;
            }
            set
            {
                statusCode = value;
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rxbody = Decode.getRxMessageData(rxData);
                if (rxbody == null)
                {
                    return null;
                }
                return new ReceivedInfo(rxbody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {

            public ReceivedInfo(byte[] buff)
              : base(buff)
            {
            }
            public byte Antenna
            {
                get
                {
                    // Antenna is the second reply byte, or 0 when the reply is shorter than two
                    // bytes.
                    byte v = 0x00;
                    if (buff.Length >= 2)
                    {
                        v = buff[1];
                    }
                    return v;
                }
            }
            public byte[] EPC
            {
                get
                {
                    byte[] v = null;
                    // The EPC length sits at offset 2 and the EPC starts at offset 3. The EPC is
                    // returned only when its whole declared length fits, otherwise null.
                    if (buff.Length > 4)
                    {
                        int epclen = buff[2];
                        if (3 + epclen <= buff.Length)
                        {
                            v = new byte[epclen];
                            Array.Copy(buff, 3, v, 0, epclen);
                        }
                    }
                    return v;
                }
            }

            public byte[] TID
            {
                get
                {
                    byte[] v = null;
                    // The TID length byte follows the EPC at 3 + epclen. With a 12-byte EPC it is
                    // at index 15 and the TID starts at 16.
                    if (buff.Length > 3 && buff.Length > 3 + buff[2])
                    {
                        int tidlen = buff[buff[2] + 3];
                        if (4 + buff[2] + tidlen <= buff.Length)
                        {
                            v = new byte[tidlen];
                            Array.Copy(buff, 4 + buff[2], v, 0, tidlen);
                        }
                    }
                    return v;
                }
            }
            public byte[] USER
            {
                get
                {
                    byte[] v = null;
                    // The user length byte follows the TID. With a 12-byte EPC and a 12-byte TID
                    // it sits at index 28 and the data starts at 29, so 4 user bytes need a
                    // 33-byte reply.
                    if (buff.Length > 3 && buff.Length > 3 + buff[2] && buff.Length > 4 + buff[2] + buff[buff[2] + 3])
                    {
                        int userlen = buff[4 + buff[2] + buff[buff[2] + 3]];
                        if (5 + buff[2] + buff[buff[2] + 3] + userlen <= buff.Length)
                        {
                            v = new byte[userlen];
                            Array.Copy(buff, 5 + buff[2] + buff[buff[2] + 3], v, 0, userlen);
                        }
                    }
                    return v;
                }
            }
        }
    }
}
