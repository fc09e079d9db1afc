/*
 * Builds the tag lock command from a LockTagParameter and reads back a result flag and an error
 * byte. The constructor writes the access password and hands the select block to PutSelect, which
 * returns the next write offset. It then folds the chosen memory area and lock type into a 20-bit
 * mask-and-action value sent as three bytes. StatusCode turns the reply into Success, Failed or
 * Timeout.
 */
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.RRP
{
    /// <summary>
    /// Builds the lock command. Password, the select (5 bytes plus the mask), then a 3-byte mask and
    /// action word.
    /// </summary>
    class MsgLockTag : BaseMessage
    {
        public MsgLockTag(LockTagParameter param)
        {
            // 12 is a 4-byte password, 5 select bytes and 3 bytes of lock value. A select array
            // adds its bytes past the first four, e.g. a 10-byte select gives 18.
            int len = 12;
            byte[] select = param.SelectTagParameter;
            if (select != null)
                len += select.Length - 4;

            int k = 0;

            msgBody = new byte[len];

            System.Array.Copy(param.AccessPassword, 0, msgBody, k, param.AccessPassword.Length);
            k += param.AccessPassword.Length;

            k = PutSelect(select, k);

            int arg = 0x0;
            byte type = 0x0;

            // The two-bit type has its high bit set for the locking kinds and its low bit set for
            // the permanent kinds: Lock is binary 10 and PermanentLock is 11.
            switch (param.LockType)
            {
                case LockType.UnLock:
                    type = 0x0;
                    break;
                case LockType.Lock:
                    type = 0x2;
                    break;
                case LockType.PermanentUnLock:
                    type = 0x1;
                    break;
                case LockType.PermanentLock:
                    type = 0x3;
                    break;
            }

            // Each area sets its two mask bits within bits 10 to 19 and its two action bits in the
            // matching place within bits 0 to 9. For example, EPC with Lock gives 3<<14 plus 2<<4
            // = 0xC020. A LockMemory with no case leaves arg at 0.
            switch (param.LockMemory)
            {
                case LockMemory.KillPassword:
                    arg += 3 << 18;
                    arg += (type << 8);
                    break;
                case LockMemory.AccessPassword:
                    arg += 3 << 16;
                    arg += type << 6;
                    break;
                case LockMemory.EPC:
                    arg += 3 << 14;
                    arg += type << 4;
                    break;
                case LockMemory.TID:
                    arg += 3 << 12;
                    arg += type << 2;
                    break;
                case LockMemory.User:
                    arg += 3 << 10;
                    arg += type << 0;
                    break;
            }

            // The value goes out high byte first: 0xC020 is sent as 0x00, 0xC0, 0x20, and
            // KillPassword with PermanentLock (0xC0300) as 0x0C, 0x03, 0x00.
            msgBody[k] = (byte)((arg >> 16) & 0xFF);
            k++;
            msgBody[k] = (byte)((arg >> 8) & 0xFF);
            k++;
            msgBody[k] = (byte)(arg & 0xFF);
            k++;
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
                        // The second reply byte; it reads 0x00 if the reply is under two bytes.
                        err = buff[1];
                    }

                    return err;
                }
            }
        }
    }
}
