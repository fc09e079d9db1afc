/*
 * Builds the body of a working-frequency command in one of three layouts, and reports success when
 * the reply's first byte is 0x00. The region layout is six bytes: address, region, two zero bytes,
 * then start and end values. The stepped layout is nine bytes: address, band byte, two zeros,
 * spacing, count and a three-byte start frequency. The list layout is five header bytes (address,
 * region, auto flag, a zero byte, list length) followed by the list itself. Constructors without
 * an address parameter write 0x01 in byte 0.
 */
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 设置工作频率
    /// </summary>
    class Gate_FrequencyConfig : BaseMessage
    {
        public Gate_FrequencyConfig(byte region, byte startFreq, byte endFreq)
            : base()
        {
            // Bytes 2 and 3 are never written in this layout, so they stay 0 from the new array.
            msgBody = new byte[6];
            msgBody[0] = 0x01;
            msgBody[1] = region;
            msgBody[4] = startFreq;
            msgBody[5] = endFreq;
        }
        public Gate_FrequencyConfig(byte address, byte region, byte startFreq, byte endFreq)
            : base()
        {
            msgBody = new byte[6];
            msgBody[0] = address;
            msgBody[1] = region;
            msgBody[4] = startFreq;
            msgBody[5] = endFreq;
        }
        public Gate_FrequencyConfig(int startFreq, byte FreqSpace, int FreqQuantity)
            : base()
        {
            msgBody = new byte[9];
            msgBody[0] = 0x01;
            // This stepped form always sends 0x04 as the band byte rather than taking a region.
            msgBody[1] = 0x04;
            // The casts keep only the low 8 bits, so a FreqQuantity of 300 is sent as 44.
            msgBody[4] = (byte)FreqSpace;
            msgBody[5] = (byte)FreqQuantity;


            // The start frequency goes out big-endian in three bytes, and bits above 23 are
            // dropped. For example, 902750 is 0x0DC65E and is written as 0x0D, 0xC6, 0x5E.
            msgBody[6] = (byte)((startFreq >> 16) & 0xff);
            msgBody[7] = (byte)((startFreq >> 8) & 0xff);
            msgBody[8] = (byte)(startFreq & 0xff);
        }
        public Gate_FrequencyConfig(byte address, int startFreq, byte FreqSpace, int FreqQuantity)
            : base()
        {
            msgBody = new byte[9];
            msgBody[0] = address;
            msgBody[1] = 0x04;
            msgBody[4] = (byte)FreqSpace;
            msgBody[5] = (byte)FreqQuantity;


            msgBody[6] = (byte)((startFreq >> 16) & 0xff);
            msgBody[7] = (byte)((startFreq >> 8) & 0xff);
            msgBody[8] = (byte)(startFreq & 0xff);
        }

        public Gate_FrequencyConfig(byte region, bool isAuto, byte[] FreqList)
            : base()
        {
            // FreqList is read without a null check, so a null list throws before any body exists.
            // Its length byte keeps only the low 8 bits, while every element is still copied after
            // the five-byte header.
            msgBody = new byte[5 + FreqList.Length];
            msgBody[0] = 0x01;
            msgBody[1] = region;
            msgBody[2] = (byte)(isAuto ? 0x01 : 0x00);
            msgBody[3] = 0x00;//OEM 特殊定义
            msgBody[4] = (byte)FreqList.Length;

            for (int i = 0; i < FreqList.Length; i++)
            {
                msgBody[5 + i] = FreqList[i];
            }
        }
        public Gate_FrequencyConfig(byte address, byte region, bool isAuto, byte[] FreqList)
            : base()
        {
            msgBody = new byte[5 + FreqList.Length];
            msgBody[0] = address;
            msgBody[1] = region;
            msgBody[2] = (byte)(isAuto ? 0x01 : 0x00);
            msgBody[3] = 0x00;//OEM 特殊定义
            msgBody[4] = (byte)FreqList.Length;

            for (int i = 0; i < FreqList.Length; i++)
            {
                msgBody[5 + i] = FreqList[i];
            }
        }
        public Gate_FrequencyConfig(byte address, FrequencyParameter freqparam)
            : base()
        {
            // The TEST band selects the nine-byte stepped layout, filled from FreqSpace, FreqCount
            // and StartFreq. Every other band uses the list layout with FrequencyList and
            // IsAutoSet.
            if (freqparam.FrequencyBand == FrequencyArea.TEST)
            {
                msgBody = new byte[9];
                msgBody[0] = address;
                msgBody[1] = (byte)freqparam.FrequencyBand;
                msgBody[4] = (byte)freqparam.FreqSpace;
                msgBody[5] = (byte)freqparam.FreqCount;

                msgBody[6] = (byte)((freqparam.StartFreq >> 16) & 0xff);
                msgBody[7] = (byte)((freqparam.StartFreq >> 8) & 0xff);
                msgBody[8] = (byte)(freqparam.StartFreq & 0xff);
            }
            else
            {
                msgBody = new byte[5 + freqparam.FrequencyList.Length];
                msgBody[0] = address;
                msgBody[1] = (byte)freqparam.FrequencyBand;
                msgBody[2] = (byte)(freqparam.IsAutoSet ? 0x01 : 0x00);
                msgBody[3] = 0x00;
                msgBody[4] = (byte)freqparam.FrequencyList.Length;
                for (int i = 0; i < freqparam.FrequencyList.Length; i++)
                {
                    msgBody[5 + i] = freqparam.FrequencyList[i];
                }
            }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (this.rxData == null)
                    return MsgStatusCode.Timeout;
                // An empty reply body reads as 0 and therefore also counts as Success.
                if (ReceivedMessage.ConfigResult == 0x00)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;
                return statusCode;
            }
            set { statusCode = value; }
        }
        /// <summary>
        /// 封装后的返回类
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msg = Decode.getRxMessageData(this.rxData);
                if (msg == null)
                    return null;
                return new ReceivedInfo(msg);
            }
        }

        /// <summary>
        /// 封装后的返回类
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }
            /// <summary>
            /// 配置状态
            /// </summary>
            public byte ConfigResult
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
