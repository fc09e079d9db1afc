/*
 * Builds the tag lock command. The body starts with a 4-byte big-endian antenna value, the lock
 * memory byte and the lock type byte. Optional tagged fields follow: 0x01 with a 2-byte length and
 * the select data, and 0x02 with the access password. The second constructor adds a 0x03 field
 * carrying exAnts. The reply is read through MsgWriteTag.ReceivedInfo, so StatusCode is Success
 * only when its WriteResult (byte 0) is 0x00.
 */
using System;
using ReaderAPI.EntityClass;


namespace ReaderAPI.Protocol.GXP
{
    class MsgLockTag : BaseMessage
    {
      public MsgLockTag()
      { 
      }
      public MsgLockTag(LockTagParameter param)
            : base()
        {
            // The size is 6 fixed bytes, plus 3 + n for select data of n bytes, plus 5 for the
            // password tag and four password bytes. With 8 bytes of select data and a password,
            // the body is 6 + 11 + 5 = 22 bytes. An AccessPassword longer than four bytes makes
            // Array.Copy throw.
            int length = 6;
            if (param.SelectTagParameter != null)
            {
                length += 3 + param.SelectTagParameter.Length;
            }
            if (param.AccessPassword != null)
            {
                length += 5;
            }
            int index = 0;
            msgBody = new byte[length];
            // The antenna goes out high byte first, so a value of 0x00000003 becomes {0,0,0,3}.
            msgBody[0] = (byte)(param.Antenna >> 24);
            msgBody[1] = (byte)(param.Antenna >> 16);
            msgBody[2] = (byte)(param.Antenna >> 8);
            msgBody[3] = (byte)(param.Antenna&0xff);

            msgBody[4]=(byte)param.LockMemory;

            msgBody[5]=(byte)param.LockType;

            index=6;

            // The field order is fixed: select data comes before the password, and each is present
            // only when its array is non-null.
            if (param.SelectTagParameter != null)
            {
                msgBody[index]= 0x01;
                index++;
                msgBody[index] = (byte)((param.SelectTagParameter.Length >> 8) & 0xff);
                index++;
                msgBody[index] = (byte)(param.SelectTagParameter.Length & 0xff);
                index++;
                Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
                index += param.SelectTagParameter.Length;
            }
            if (param.AccessPassword != null)
            { 
                msgBody[index] = 0x02;
                index++;
                Array.Copy(param.AccessPassword, 0, msgBody, index, param.AccessPassword.Length);
                index += param.AccessPassword.Length;
            }
      }

       public MsgLockTag(LockTagParameter param,UInt16 exAnts)
            : base()
        {
            // This is three more than the first constructor, for the 0x03 tag and the two exAnts
            // bytes. With neither select data nor password, the body is 9 bytes.
            int length = 9;
            if (param.SelectTagParameter != null)
            {
                length += 3 + param.SelectTagParameter.Length;
            }
            if (param.AccessPassword != null)
            {
                length += 5;
            }
            int index = 0;
            msgBody = new byte[length];
            msgBody[0] = (byte)(param.Antenna >> 24);
            msgBody[1] = (byte)(param.Antenna >> 16);
            msgBody[2] = (byte)(param.Antenna >> 8);
            msgBody[3] = (byte)param.Antenna ;

            msgBody[4]=(byte)param.LockMemory;

            msgBody[5]=(byte)param.LockType;

            index=6;

            if (param.SelectTagParameter != null)
            {
                msgBody[index] = (byte)0x01;
                index++;
                msgBody[index] = (byte)((param.SelectTagParameter.Length >> 8) & 0xff);
                index++;
                msgBody[index] = (byte)(param.SelectTagParameter.Length & 0xff);
                index++;
                Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
                index += param.SelectTagParameter.Length;
            }
            if (param.AccessPassword != null)
            { 
                msgBody[index] = 0x02;
                index++;
                Array.Copy(param.AccessPassword, 0, msgBody, index, param.AccessPassword.Length);
                index += param.AccessPassword.Length;
            }
           // The exAnts field always closes the body and is written high byte first.
           msgBody[index++] = 0x03;
           msgBody[index++] = (byte)((exAnts >> 8) & 0xff);
           msgBody[index] = (byte)(exAnts & 0xff);
      }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (ReceivedMessage.WriteResult == 0x00)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set
            {
                statusCode = value;
            }
        }
        /// <summary>
        /// Returns MsgWriteTag's reader rather than the nested type below, so StatusCode reads
        /// WriteResult; both types read byte 0.
        /// </summary>
        public MsgWriteTag.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgWriteTag.ReceivedInfo(msgBody);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Returns byte 0 of the body, or 0 when the body is empty.
            /// </summary>
            public byte LockResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }
}
