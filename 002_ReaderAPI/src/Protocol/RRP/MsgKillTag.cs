/*
 * Builds the kill command for a tag: a kill password followed by an optional select filter. It
 * reads a result flag and an error byte from the reply. KillTagParameter carries the inputs, and
 * the constructor lays them out in msgBody. StatusCode maps the reply's first byte to Success or
 * Failed, or gives Timeout when rxData is null.
 */
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.RRP
{
    public class KillTagParameter
    {
        /// <summary>
        /// Starts as four zero bytes; the body size in MsgKillTag counts on a four-byte password.
        /// </summary>
        public byte[] KillPassword = new byte[4];

        /// <summary>
        /// May be null to kill without a filter; the five filter header bytes are then sent as
        /// zeros.
        /// </summary>
        public TagFilterParameter TagFilterParame;
    }

    class MsgKillTag : BaseMessage
    {
        public MsgKillTag(KillTagParameter param)
        {
            // 9 is the 4-byte password plus the 5-byte filter header (bank, 2-byte pointer, 2-byte
            // length). Filter data adds its own length, e.g. 12 bytes of data give 21.
            int len = 9;
            if (param.TagFilterParame != null && param.TagFilterParame.FilterData != null)
            {
                len += param.TagFilterParame.FilterData.Length;
            }

            int k = 0;

            msgBody = new byte[len];

            System.Array.Copy(param.KillPassword, 0, msgBody, k, param.KillPassword.Length);
            k += param.KillPassword.Length;

            if (param.TagFilterParame != null)
            {
                msgBody[k] = (byte)param.TagFilterParame.MB;
                k++;
                // Pointer and length go high byte first: Ptr 0x0020 becomes 0x00, 0x20.
                msgBody[k] = (byte)(param.TagFilterParame.Ptr >> 8);
                k++;
                msgBody[k] = (byte)(param.TagFilterParame.Ptr & 0xFF);
                k++;
                msgBody[k] = (byte)(param.TagFilterParame.Length >> 8);
                k++;
                msgBody[k] = (byte)(param.TagFilterParame.Length & 0xFF);
                k++;
                if (param.TagFilterParame.FilterData != null)
                {
                    System.Array.Copy(param.TagFilterParame.FilterData, 0, msgBody, k, param.TagFilterParame.FilterData.Length);
                    k += param.TagFilterParame.FilterData.Length;
                }
            }
            else
            {
                // Skipping leaves the header slots at zero, since a new byte array starts zeroed.
                k += 5;
            }
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;

                if (ReceivedMessage.Result == true)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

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
                if (msgBody == null)
                    return null;

                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }

            public bool Result
            {
                get
                {
                    bool result = false;

                    if (buff.Length >= 1)
                    {
                        result = (buff[0] == 0x01);
                    }

                    return result;
                }
            }

            public byte Errflag
            {
                get
                {
                    byte err = 0x00;

                    if (buff.Length >= 2)
                    {
                        // The second reply byte is the error code; it reads 0x00 when the reply is
                        // shorter than two bytes.
                        err = buff[1];
                    }

                    return err;
                }
            }
        }
    }
}
