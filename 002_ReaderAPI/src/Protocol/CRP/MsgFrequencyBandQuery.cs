/*
 * Queries the reader's frequency area and decodes the reply from msgBody in two ways.
 * FrequencyBand maps the first byte to an area. freqParam reads a custom channel layout that is
 * present only when the first byte is 0xFF and the second is 0x01.
 */
namespace ReaderAPI.Protocol.CRP
{
    class MsgFrequencyBandQuery : BaseMessage
    {
        public MsgFrequencyBandQuery()
        { }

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

            public EntityClass.FrequencyArea FrequencyBand
            {
                get
                {
                    // FCC is the fallback both for an empty buffer and for any code outside the
                    // switch.
                    EntityClass.FrequencyArea freq = EntityClass.FrequencyArea.FCC;
                    if (buff.Length >= 1)
                    {
                        switch (buff[0])
                        {
                            case 0x00: freq = EntityClass.FrequencyArea.CN1; break;
                            case 0x01: freq = EntityClass.FrequencyArea.CN2; break;
                            case 0x02: freq = EntityClass.FrequencyArea.CN3; break;
                            case 0x03: freq = EntityClass.FrequencyArea.FCC; break;
                            case 0x04: freq = EntityClass.FrequencyArea.ETSI; break;
                            // 0xFF maps to TEST, and it is also the marker that freqParam requires
                            // in byte 0.
                            case 0xFF: freq = EntityClass.FrequencyArea.TEST; break;
                            default:
                                break;
                        }
                    }


                    return freq;
                }


            }

            public EntityClass.FrequencyParameter freqParam
            {
                get
                {
                    EntityClass.FrequencyParameter param = new EntityClass.FrequencyParameter();
                    // Needs at least ten bytes that start with 0xFF then 0x01. Otherwise the
                    // getter returns null instead of the empty param built above.
                    if (buff.Length >= 10 && buff[0] == 0xFF && buff[1] == 0x01)
                    {
                        // Bytes 2 to 5 form a big-endian 32-bit start frequency.
                        param.StartFreq = ((buff[2] << 24) | (buff[3] << 16) | (buff[4] << 8) | buff[5]);
                        // Bytes 6 and 7 are a big-endian 16-bit value divided by 10 with integer
                        // division, so 0x01 0xF4 (500) gives 50.
                        param.FreqSpace = (((buff[6] << 8) | buff[7]) / 10);
                        param.FreqCount = (buff[8]);
                        param.Interval = buff[9];
                        return param;
                    }
                    return null;

                }
            }
        }

        #endregion
    }
}
