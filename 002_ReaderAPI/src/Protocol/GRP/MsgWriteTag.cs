/*
 * Builds write commands for tag memory and maps the reply to a status and a failure address. The
 * two constructors lay the body out differently. The first sends 0x01 and a four-byte antenna; the
 * second sends a single antenna byte and adds a block-write field and the exAnts value at the end.
 * Both work out the body size up front, then use a running index to fill the memory bank, word
 * pointer, length, data, an optional 0x01 selection section and an optional 0x02 password section.
 * Writes to EPC memory shift the pointer by one word and insert a two-byte header ahead of the
 * data.
 */
using System;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    class MsgWriteTag : BaseMessage
    {
        public MsgWriteTag() { }

        public MsgWriteTag( WriteTagParameter param)
        {
            // There are ten fixed bytes: 0x01, four antenna bytes, bank, two pointer bytes and two
            // length bytes. EPC writes add two header bytes, a selection adds three plus its
            // length, and a password adds five.
            int length = 10;
            if (param.WriteData != null)
            {
                length += param.WriteData.Length;
            }
            if (param.MemoryBank == MemoryBank.EPCMemory)
            {
                length += 2;
            }
            if (param.SelectTagParameter != null)
            {
                length += param.SelectTagParameter.Length + 3;
            }
            if (param.AccessPassword != null)
            {
                length += 5;
            }

            // Bank and pointer go at offsets 5 to 7; the pointer bytes are overwritten below for
            // EPC writes.
            int index = 5;
            msgBody = new byte[length];
            msgBody[0] = 0x01;
            msgBody[1] =(byte)( param.Antenna >> 24);
            msgBody[2] = (byte)(param.Antenna >> 16);
            msgBody[3] = (byte)(param.Antenna >> 8);
            msgBody[4] = (byte)( param.Antenna);
            msgBody[index++] = (byte)(param.MemoryBank);
            msgBody[index++] = (byte)(param.MemoryBankPtr >> 8);
            msgBody[index++] = (byte)(param.MemoryBankPtr & 0xFF);
            index = 8;
            if (param.WriteData != null)
            {
                int data_length = param.WriteData.Length;
                if (param.MemoryBank == MemoryBank.EPCMemory)
                {
                    // For example, a 12-byte EPC write at pointer 2 puts 0x00, 0x03 at offsets 6–7
                    // and length 14 as 0x00, 0x0E at 8–9. It then puts 6 << 3 = 0x30 at offset 10,
                    // leaves 11 zero, and copies the data to 12–23.
                    index = 6;
                    int temp = param.MemoryBankPtr + 1;
                    msgBody[index++] = (byte)(temp >> 8);
                    msgBody[index++] = (byte)(temp & 0xFF);
                    data_length += 2;
                    // High byte of the length, then the low byte.
                    msgBody[index++] = (byte)(data_length >> 8);
                    msgBody[index++] = (byte)(data_length & 0xFF);
                    // This is the data's word count (the byte length halved, since / binds before
                    // <<) shifted left three bits. The byte after it stays zero.
                    msgBody[index++] = (byte)(param.WriteData.Length / 2 << 3);
                    index++;
                }
                else
                {
                    // Other banks put the plain data length at offsets 8–9 and the data from
                    // offset 10.
                    msgBody[index++] = (byte)(param.WriteData.Length >> 8);
                    msgBody[index++] = (byte)(param.WriteData.Length & 0xFF);
                }
                Array.Copy(param.WriteData, 0, msgBody, index, param.WriteData.Length);
                index += param.WriteData.Length;
            }
            if (param.SelectTagParameter != null)
            {
                // The selection and password sections follow the data in this fixed order, each
                // starting with its tag byte.
                msgBody[index] = 0x01;
                index++;

                msgBody[index] = (byte)((param.SelectTagParameter.Length >> 8) &0xff);
                index++;

                msgBody[index] = (byte)(param.SelectTagParameter.Length & 0xFF);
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
        public MsgWriteTag(WriteTagParameter param, UInt16 exAnts)
        {
            // Nine base bytes plus the two added below make eleven: one antenna byte, bank, two
            // pointer bytes, two length bytes, the 0x03 tag with its byte, and the 0x04 tag with
            // two bytes.
            int length = 9;

            if (param.WriteData != null)
            {
                length += param.WriteData.Length;
            }
            if (param.MemoryBank == MemoryBank.EPCMemory)
            {
                length += 2;
            }
            if (param.SelectTagParameter != null)
            {
                length += 3 + param.SelectTagParameter.Length;
            }
            if (param.AccessPassword != null)
            {
                length += 5;
            }
            length += 2;

            int index = 0;
            msgBody = new byte[length];
            // Only the low byte of Antenna is sent in this layout.
            msgBody[0] = (byte)(param.Antenna);
            msgBody[1] = (byte)(param.MemoryBank);
            msgBody[2] = (byte)(param.MemoryBankPtr >> 8);
            msgBody[3] = (byte)(param.MemoryBankPtr & 0xFF);
            index = 4;
            if (param.WriteData != null)
            {
                int data_length = param.WriteData.Length;
                if (param.MemoryBank == MemoryBank.EPCMemory)
                {
                    // For EPC the header byte goes to offset 6 and index moves ahead by two. After
                    // the two length bytes the data therefore starts at 8, with offset 7 left
                    // zero.
                    int temp = param.MemoryBankPtr + 1;
                    msgBody[2] = (byte)(temp >> 8);
                    msgBody[3] = (byte)(temp & 0xFF);

                    msgBody[6] = (byte)(param.WriteData.Length / 2 << 3);
                    index += 2;
                    data_length += 2;
                }
                // High byte of the length, the same as in the first constructor.
                msgBody[4] = (byte)(data_length >> 8);
                index++;
                msgBody[5] = (byte)(data_length & 0xFF);
                index++;

                Array.Copy(param.WriteData, 0, msgBody, index, param.WriteData.Length);
                index += param.WriteData.Length;
            }
            if (param.SelectTagParameter != null)
            {
                msgBody[index] = 0x01;
                index++;

                msgBody[index] = (byte)((param.SelectTagParameter.Length >> 8) & 0xff);
                index++;

                msgBody[index] = (byte)(param.SelectTagParameter.Length & 0xFF);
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
            // The closing fields are tag 0x03 with the block-write byte, then tag 0x04 with exAnts
            // big-endian, filling the last five reserved bytes.
            msgBody[index++] = 0x03;
            msgBody[index++] = param.BlockWriteParameter;

            msgBody[index++] = 0x04;
            msgBody[index++] = (byte)(exAnts >> 8 &0xFF);
            msgBody[index] = (byte)(exAnts & 0xFF);
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
               
                // No reply gives Timeout; a write result of 0 is Success and anything else is
                // Failed.
                if (this.ReceivedMessage.WriteResult == 0)
                {
                    statusCode =  MsgStatusCode.Success;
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

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] buff = Decode.getRxMessageData(rxData);
                if (buff == null)
                {
                    return null;
                }
                return new ReceivedInfo(buff);
            }
        }
		//信息应答
        /// <summary>
        /// 处理数据流的信息，得到对应的属性信息
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }
            /// <summary>
            /// 写结果
            /// </summary>
            public byte WriteResult
            {
                get
                {
					byte result = 0;
                    // 0 on an empty payload, which StatusCode reads as success.
                    if (this.buff.Length >= 1)
                    {
                        result = this.buff[0];
                    }
                    return result;
                }
            }
            /// <summary>
            /// 写入失败时失败字地址
            /// </summary>
            public UInt16 WriteFailedAddress
            {
                get
                {
                    UInt16 result = 0;
                    // The address is read only when byte 1 is 0x01 and four bytes are present.
                    // Bytes 2–3 are big-endian, so 0x00, 0x04 gives 4.
                    if (this.buff.Length >= 4 && buff[1] == 0x01)
                    {
                        result = (UInt16)((buff[2] << 8) + buff[3]);
                    }
                    return result;
                }
            }
        }
    }
}
