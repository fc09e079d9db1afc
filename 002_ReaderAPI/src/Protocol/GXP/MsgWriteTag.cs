/*
 * Builds the tag write command. Both constructors start the body with a 4-byte big-endian antenna
 * value, the memory bank byte, a 2-byte pointer and a 2-byte data length, followed by the data.
 * The EPC bank shifts the pointer and puts two extra bytes before the data. The first constructor
 * appends only optional select data, while the second also appends the access password, a 0x03
 * block-write field and a 0x04 exAnts field. WriteResult, byte 0 of the reply, decides StatusCode.
 */
using System;
using ReaderAPI.EntityClass;


namespace ReaderAPI.Protocol.GXP
{
    class MsgWriteTag : BaseMessage
    {
      public MsgWriteTag():base()
      { 
      }

      public MsgWriteTag(WriteTagParameter param)
            : base()
        {
           // Nine fixed bytes: antenna 4, bank 1, pointer 2 and length 2. The EPC bank adds 2, and
           // select data of n bytes adds 3 + n.
           int length = 9;
           if (param.WriteData != null)
           {
              length += param.WriteData.Length;
           }
           if (param.MemoryBank==MemoryBank.EPCMemory)
           {
              length += 2;
           }
           if (param.SelectTagParameter != null)
           {
              length += 3 + param.SelectTagParameter.Length;
           }
           int index = 0;
           msgBody = new byte[length];
           msgBody[index++] = (byte)(param.Antenna >> 24);
           msgBody[index++] = (byte)(param.Antenna >> 16);
           msgBody[index++] = (byte)(param.Antenna >> 8);
           msgBody[index++] = (byte)(param.Antenna );

           msgBody[index++] = (byte)param.MemoryBank;

           msgBody[index++] = (byte)(param.MemoryBankPtr >> 8);
           msgBody[index++] = (byte)(param.MemoryBankPtr &0xff);

            // The length field starts at 7; the EPC branch below rewrites the pointer first and so
            // restarts at 5.
            index=7;

           if (param.WriteData != null)
           {
              int writeDataLen=param.WriteData.Length ;
              if (param.MemoryBank == MemoryBank.EPCMemory)
              {
                  // In the EPC layout, pointer + 1 goes at 5-6 and data length + 2 at 7-8. Byte 9
                  // holds the data length in 2-byte units shifted left by 3, byte 10 stays 0, and
                  // the data starts at 11. With 12 data bytes and pointer 1, bytes 5-6 are {0, 2},
                  // bytes 7-8 are {0, 14}, byte 9 is 6 << 3 = 48, and the body is 9 + 12 + 2 = 23
                  // bytes.
                  index=5;
                 int writeDataPt = param.MemoryBankPtr + 1;
                  msgBody[index++] = (byte)(writeDataPt >> 8);
                  msgBody[index++] = (byte)(writeDataPt & 0xff);
                  writeDataLen += 2;
                 msgBody[index++] = (byte)(writeDataLen >> 8);
                 msgBody[index++] = (byte)(writeDataLen & 0xff);
                 msgBody[index++] = (byte)((param.WriteData.Length / 2) << 3);
                 index++;
              }
              else
              {
                 // For other banks, the plain data length goes at 7-8 and the data starts at 9.
                 msgBody[index++] = (byte)((param.WriteData.Length) >> 8);
                 msgBody[index++] = (byte)(param.WriteData.Length & 0xff);
              }
              Array.Copy(param.WriteData, 0, msgBody, index, param.WriteData.Length);
              index += param.WriteData.Length;
           }
           if (param.SelectTagParameter != null)
           {
              msgBody[index++] = (byte)0x01;
              msgBody[index++] = (byte)((param.SelectTagParameter.Length >> 8) & 0xff);
              msgBody[index++] = (byte)(param.SelectTagParameter.Length & 0xff);
              Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
              index += param.SelectTagParameter.Length;
           }
      }

       public MsgWriteTag(WriteTagParameter param,UInt16 exAnts)
            : base()
        {
           // The fixed part is 12 here, and the later += 2 brings it to 14: the nine header bytes
           // of the first constructor, plus 0x03 with its block byte and 0x04 with two exAnts
           // bytes. For a non-EPC bank with 4 data bytes and no select data or password, the body
           // is 18 bytes. The data sits at 9-12, 0x03 at 13, the block byte at 14, 0x04 at 15 and
           // exAnts at 16-17.
           int length = 12;
           if (param.WriteData != null)
           {
              length += param.WriteData.Length;
           }
           if (param.MemoryBank==MemoryBank.EPCMemory)
           {
              length += 2;
           }
           if (param.SelectTagParameter != null)
           {
              length += 3 + param.SelectTagParameter.Length;
           }
           // Five bytes: the 0x02 tag and a four-byte password. A longer AccessPassword makes
           // Array.Copy throw.
           if (param.AccessPassword != null)
           {
              length += 5 ;
           }
           length += 2;
           int index = 0;
           msgBody = new byte[length];
           msgBody[0] = (byte)(param.Antenna >> 24);
           msgBody[1] = (byte)(param.Antenna >> 16);
           msgBody[2] = (byte)(param.Antenna >> 8);
           msgBody[3] = (byte)(param.Antenna );

           msgBody[4] = (byte)param.MemoryBank;

           msgBody[5] = (byte)(param.MemoryBankPtr >> 8);
           msgBody[6] = (byte)(param.MemoryBankPtr & 0xff);

            index=7;

           if (param.WriteData != null)
           {
              int writeDataLen=param.WriteData.Length ;
              if (param.MemoryBank == MemoryBank.EPCMemory)
              {
                 // Uses the same EPC layout as the first constructor, written by fixed index.
                 // Index moves to 9 so that the two ++ below leave the data starting at 11.
                 int writeDataPt = param.MemoryBankPtr + 1;
                  msgBody[5] = (byte)(writeDataPt >> 8);
                  msgBody[6] = (byte)(writeDataPt & 0xff);
                  msgBody[9] = (byte)((param.WriteData.Length / 2) << 3);
                  index+=2;
                  writeDataLen+=2;
              } 
              msgBody[7] = (byte)(writeDataLen >> 8);
               index++;
              msgBody[8] = (byte)(writeDataLen & 0xff);
              index++;
              Array.Copy(param.WriteData, 0, msgBody, index, param.WriteData.Length);
              index += param.WriteData.Length;
           }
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
           if (param.AccessPassword != null) {
              msgBody[index] = 0x02;
              index++;
              Array.Copy(param.AccessPassword, 0, msgBody, index, param.AccessPassword.Length);
              index += param.AccessPassword.Length;
           }

           // The tagged fields always end the body in this order: 0x03 with BlockWriteParameter,
           // then 0x04 with exAnts high byte first.
           msgBody[index] = 0x03;
           index++;
           msgBody[index] = param.BlockWriteParameter;
           index++;
           msgBody[index++] = 0x04;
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
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public byte WriteResult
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
            public UInt16 WriteFailedAddress
            {
                get
                {
                    UInt16 address = 0;
                    // Set only when the reply is at least 4 bytes long and byte 1 is 1. Bytes 2-3
                    // are big-endian, so {1, 1, 0x01, 0x02} gives 258; any other reply gives 0.
                    if (buff.Length >= 4 && buff[1] == 1)
                    {
                        address =(UInt16)((buff[2] << 8) + buff[3]);
                    }
                    return address;
                }
            }
        }
    }
}
