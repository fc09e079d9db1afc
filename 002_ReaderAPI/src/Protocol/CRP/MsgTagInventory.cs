/*
 * Builds the requests that start a tag inventory and reads the reader's one-byte acknowledgement.
 * MsgTagInventory writes an antenna byte and a loop flag, then optional fields, each opened by a
 * type byte: 0x01 for selection data with a two-byte length, 0x02 for TID settings, 0x03 for
 * user-data settings, 0x04 for reserved settings and 10 for extended antenna bytes.
 * Msg6BTagInventory builds a shorter body with fixed positions. In each constructor the length
 * computed first must match the bytes written afterwards, so a new field needs changes in both
 * parts. Unlike the configuration messages, StatusCode here keeps the stored status when no reply
 * has arrived instead of reporting a timeout.
 */
using System;

namespace ReaderAPI.Protocol.CRP
{
    /// <summary>
    /// 触发/停止标签盘点
    /// </summary>
    class MsgTagInventory : BaseMessage
    {
        /// <summary>
        /// 触发标签盘点
        /// </summary>
        public MsgTagInventory()
        {
            // The default request uses antenna byte 0x01 with the loop flag set and has no
            // optional fields.
            msgBody = new byte[2];
            msgBody[0] = 0x01;
            msgBody[1] = 0x01;
        }

        public MsgTagInventory(EntityClass.ScanTagParameter param)
        {
            int length = 2;

            if (param.SelectTagParameter != null)
            {
                // Three bytes for the 0x01 tag and the two-byte length, plus the selection data
                // itself.
                length += 3 + param.SelectTagParameter.Length;
            }

            // TID, user and reserved settings have fixed sizes of 2, 3 and 3 data bytes plus their
            // type byte. Each array must be at least that long or Array.Copy throws.
            if (param.TidParameter != null)
            {
                length += 3;
            }

            if (param.UserDataParameter != null)
            {
                length += 4;
            }

            if (param.ReserveParameter != null)
            {
                length += 4;
            }

            // Any of bits 8 to 23 in Antenna adds the extended antenna field, and bits above 23
            // are never sent.
            if ((param.Antenna & 0xFFFF00) > 0)
            {
                length += 3;
            }


            msgBody = new byte[length];
            // Only the low eight bits of Antenna go into byte 0, and the higher bits go in the
            // type 10 field.
            msgBody[0] = (byte)(param.Antenna);
            msgBody[1] = (byte)(param.IsLoop ? 1 : 0);
            int cur = 2;

            if (param.SelectTagParameter != null)
            {
                msgBody[cur] = 0x01;
                cur++;

                msgBody[cur] = (byte)((param.SelectTagParameter.Length >> 8) & 0xFF);
                cur++;

                msgBody[cur] = (byte)(param.SelectTagParameter.Length & 0xFF);
                cur++;

                Array.Copy(param.SelectTagParameter, 0, msgBody, cur, param.SelectTagParameter.Length);
                cur += param.SelectTagParameter.Length;
            }

            if (param.TidParameter != null)
            {
                msgBody[cur] = 0x02;
                cur++;

                Array.Copy(param.TidParameter, 0, msgBody, cur, 2);
                cur += 2;
            }

            if (param.UserDataParameter != null)
            {
                msgBody[cur] = 0x03;
                cur++;

                Array.Copy(param.UserDataParameter, 0, msgBody, cur, 3);
                cur += 3;
            }

            if (param.ReserveParameter != null)
            {
                msgBody[cur] = 0x04;
                cur++;

                Array.Copy(param.ReserveParameter, 0, msgBody, cur, 3);
                cur += 3;
            }

            // For Antenna 0x000105, byte 0 is 0x05 and this field adds 10, 0x00, 0x01.
            if ((param.Antenna & 0xFFFF00) > 0)
            {
                msgBody[cur] = 10;
                cur++;

                msgBody[cur] = (byte)((param.Antenna >> 16) & 0xFF);
                cur++;

                msgBody[cur] = (byte)((param.Antenna >> 8) & 0xFF);
                cur++;
            }



        }
        /// <summary>
        /// 指定天线号
        /// </summary>
        /// <param name="param"></param>
        /// <param name="exAnts"></param>
        public MsgTagInventory(EntityClass.ScanTagParameter param, UInt16 exAnts)
        {
            // The base length of 5 includes the type 10 field, which this constructor always
            // appends. ReserveParameter is not read here.
            int length = 5;

            if (param.SelectTagParameter != null)
            {
                length += 3 + param.SelectTagParameter.Length;
            }

            if (param.TidParameter != null)
            {
                length += 3;
            }

            if (param.UserDataParameter != null)
            {
                length += 4;
            }


            msgBody = new byte[length];
            msgBody[0] = (byte)(param.Antenna);
            msgBody[1] = (byte)(param.IsLoop ? 1 : 0);
            int cur = 2;

            if (param.SelectTagParameter != null)
            {
                msgBody[cur] = 0x01;
                cur++;

                msgBody[cur] = (byte)((param.SelectTagParameter.Length >> 8) & 0xFF);
                cur++;

                msgBody[cur] = (byte)(param.SelectTagParameter.Length & 0xFF);
                cur++;

                Array.Copy(param.SelectTagParameter, 0, msgBody, cur, param.SelectTagParameter.Length);
                cur += param.SelectTagParameter.Length;
            }

            if (param.TidParameter != null)
            {
                msgBody[cur] = 0x02;
                cur++;

                Array.Copy(param.TidParameter, 0, msgBody, cur, 2);
                cur += 2;
            }

            if (param.UserDataParameter != null)
            {
                msgBody[cur] = 0x03;
                cur++;

                Array.Copy(param.UserDataParameter, 0, msgBody, cur, 3);
                cur += 3;
            }



            // exAnts is written big-endian after the optional fields, so 0x0102 gives 10, 0x01,
            // 0x02.
            msgBody[cur++] = 10;

            msgBody[cur++] = ((byte)((exAnts >> 8) & 0xFF));

            msgBody[cur++] = ((byte)(exAnts & 0xFF));
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // Without a reply the stored status is returned unchanged, so the value given to
                // the setter stands until data arrives.
                if (rxData != null)
                {
                    if (ReceivedMessage.ConfigResult == 0)
                    {
                        statusCode = MsgStatusCode.Success;
                    }
                    else
                    {
                        statusCode = MsgStatusCode.Failed;
                    }
                }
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
            /// 获取配置结果
            /// </summary>
            public byte ConfigResult
            {
                get
                {

                    // The first byte is returned directly, and an empty buffer throws
                    // IndexOutOfRangeException.
                    byte state = buff[0]; ;


                    return state;
                }

            }
        }

        #endregion
    }

    /// <summary>
    /// The 6B inventory request places its fields at fixed indexes; only the extended antenna field
    /// uses the running cursor.
    /// </summary>
    class Msg6BTagInventory : BaseMessage
    {
        /// <summary>
        /// 触发标签盘点
        /// </summary>
        public Msg6BTagInventory()
        {
            // The default body is 0xFF, 0x01, 0x00.
            msgBody = new byte[3];
            msgBody[0] = 0xFF;
            msgBody[1] = 0x01;
            msgBody[2] = 0x00;
        }

        public Msg6BTagInventory(EntityClass.ScanTagParameter param)
        {
            int length = 3;
            int cur = 3;

            // User-data settings add three bytes at indexes 3 to 5, and without them index 2 keeps
            // the value 0.
            if (param.UserDataParameter != null)
            {
                length += 3;
            }

            if ((param.Antenna & 0xFFFF00) > 0)
            {
                length += 3;
            }


            msgBody = new byte[length];
            msgBody[0] = (byte)(param.Antenna);
            msgBody[1] = 1;

            if (param.UserDataParameter != null)
            {
                // Indexes 2 and 3 are both set to 1, followed by bytes 1 and 2 of
                // UserDataParameter. Its byte 0 is not sent, and the array needs at least three
                // bytes.
                msgBody[2] = 1;
                msgBody[3] = 1;
                msgBody[4] = param.UserDataParameter[1];
                msgBody[5] = param.UserDataParameter[2];
                cur = 6;
            }

            // The extended antenna field starts at index 3, or at 6 when user-data settings were
            // written.
            if ((param.Antenna & 0xFFFF00) > 0)
            {
                msgBody[cur] = 10;
                cur++;

                msgBody[cur] = (byte)((param.Antenna >> 16) & 0xFF);
                cur++;

                msgBody[cur] = (byte)((param.Antenna >> 8) & 0xFF);
                cur++;
            }



        }
        
        public override MsgStatusCode StatusCode
        {
            get
            {
                // As in MsgTagInventory, a missing reply leaves the stored status as it is.
                if (rxData != null)
                {
                    if (ReceivedMessage.ConfigResult == 0)
                    {
                        statusCode = MsgStatusCode.Success;
                    }
                    else
                    {
                        statusCode = MsgStatusCode.Failed;
                    }
                }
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
            /// 获取配置结果
            /// </summary>
            public byte ConfigResult
            {
                get
                {

                    byte state = buff[0]; ;


                    return state;
                }

            }
        }

        #endregion
    }
}
