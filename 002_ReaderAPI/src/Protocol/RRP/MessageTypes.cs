/*
 * Defines one class per reader command. Each constructor packs its arguments into the inherited
 * msgBody. Each class exposes ReceivedMessage, which wraps the current msgBody in a nested
 * ReceivedInfo that decodes it field by field. Every Config class overrides StatusCode: it reports
 * Timeout while rxData is null, and otherwise Success or Failed depending on whether the first
 * body byte is 0x01. Multi-byte numbers are big-endian, and flags are packed as bits of one byte.
 */
using System;
using System.Collections.Generic;

namespace ReaderAPI.Protocol.RRP
{
    /// <summary>
    /// 获取硬件版本
    /// </summary>
    internal class MsgHardwareVersionQuery : BaseMessage
    {
        /// <summary>
        /// Takes no parameters; any body is whatever the base class sets.
        /// </summary>
        public MsgHardwareVersionQuery()
            : base()
        { }

        /// <summary>
        /// Builds a new decoder over msgBody on each read; the result is null only when msgBody is
        /// null.
        /// </summary>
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

        /// <summary>
        /// Decoders in this file read the body through the inherited buff.
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                :base(buff)
            {   }

            public string Version
            {
                get
                {
                    string version = string.Empty;
                    // At least 3 bytes are needed, or an empty string is returned. Each byte is
                    // printed in decimal after a V and joined with dots: bytes 01 02 0A give
                    // V1.2.10.
                    if (buff.Length >= 3)
                    {
                        version = "V";
                        for (int i = 0; i < buff.Length; i++)
                        {
                            version += buff[i].ToString() + ".";
                        }
                        // Removes the dot left after the last byte.
                        version = version.Trim('.');
                    }
                    return version;
                }
            }
        }
    }

    /// <summary>
    /// 获取固件版本
    /// </summary>
    internal class MsgFirmwareVersionQuery : BaseMessage
    {
        /// <summary>
        /// Decode uses this request as both its connect and its disconnect message.
        /// </summary>
        public MsgFirmwareVersionQuery()
            : base()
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public string Version
            {
                get
                {
                    string version = string.Empty;
                    // Same format as the hardware version; a body of 2 bytes or fewer gives an
                    // empty string.
                    if (buff.Length >= 3)
                    {
                        version = "V";
                        for (int i = 0; i < buff.Length; i++)
                        {
                            version += buff[i].ToString() + ".";
                        }
                        version = version.Trim('.');
                    }
                    return version;
                }
            }
        }
    }

    /// <summary>
    /// 配置天线功率
    /// </summary>
    internal class MsgPowerConfig : BaseMessage
    {
        /// <summary>
        /// The 6-byte body holds flags, the antenna number, then read power and write power, each
        /// 16-bit and big-endian. Example: isOpen true, isSave true, antenna 1 and readPower 3000
        /// give 02 01 0B B8, followed by the write power.
        /// </summary>
        public MsgPowerConfig(bool isOpen, bool isSave, byte antennaNum, ushort readPower, ushort writePower)
            : base()
        {
            msgBody = new byte[6];
            // Bit 0 is set when isOpen is false, and bit 1 when isSave is true. The two additions
            // touch different bits of a zero byte, so += acts as OR.
            msgBody[0] += (byte)(isOpen ? 0 : 1);
            msgBody[0] += (byte)(isSave ? 2 : 0);
            msgBody[1] = antennaNum;
            msgBody[2] = (byte)(readPower >> 8);
            msgBody[3] = (byte)(readPower & 0xFF);
            msgBody[4] = (byte)(writePower >> 8);
            msgBody[5] = (byte)(writePower & 0xFF);
        }

        public override MsgStatusCode StatusCode
        {
            // Recomputed on every read: Timeout while no reply data is held, otherwise Success
            // only for a first body byte of 0x01. The outcome overwrites the stored statusCode, so
            // a value given to the setter is replaced once a reply is present.
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.Result)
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public bool Result
            {
                get
                {
                    bool result = false;
                    // Only a first byte of exactly 0x01 counts as success; an empty body gives
                    // false.
                    if (buff.Length >= 1)
                    {
                        result = buff[0] == 0x01;
                    }
                    return result;
                }
            }
        }
    }

    /// <summary>
    /// 查询天线功率
    /// </summary>
    internal class MsgPowerQuery : BaseMessage
    {
        public MsgPowerQuery()
            : base()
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public bool IsOpen
            {
                get
                {
                    bool isOpen = false;
                    if (buff != null && buff.Length >= 1)
                    {
                        // Inverse of the encoding in MsgPowerConfig: the antenna counts as open
                        // when bit 0 is clear.
                        isOpen = (buff[0] & 0x01) <= 0;
                    }
                    return isOpen;
                }
            }

            public bool IsSave
            {
                get
                {
                    bool isSave = false;
                    if (buff != null && buff.Length >= 1)
                    {
                        // Bit 1 carries the save flag, in the same place MsgPowerConfig writes it.
                        isSave = (buff[0] & 0x02) > 0;
                    }
                    return isSave;
                }
            }

            public Dictionary<byte, PowerInfo> PowerList
            {
                get
                {
                    Dictionary<byte, PowerInfo> powerList = new Dictionary<byte, PowerInfo>();
                    // After the flag byte come 5-byte records: antenna number, read power and
                    // write power. The bytes after the first must form whole records.
                    for (int i = 1; i < buff.Length; i += 5)
                    {
                        PowerInfo pwrInfo = new PowerInfo();
                        pwrInfo.ReadPower = (ushort)((buff[i + 1] << 8) + buff[i + 2]);
                        pwrInfo.WritePower = (ushort)((buff[i + 3] << 8) + buff[i + 4]);
                        // Antenna 0 applies its powers to antennas 1 to 4, which all share one
                        // PowerInfo object. Keys already present are kept, so the first record
                        // wins. Example: 00, 00 0B B8 0B B8, 02 07 D0 07 D0 maps antennas 1-4 to
                        // 3000 and skips the record for antenna 2.
                        if (buff[i] == 0)
                        {
                            for (byte index = 1; index <= 4; index++)
                            {
                                if (!powerList.ContainsKey(index))
                                {
                                    powerList.Add(index, pwrInfo);
                                }
                            }
                        }
                        else
                        {
                            if (!powerList.ContainsKey(buff[i]))
                            {
                                powerList.Add(buff[i], pwrInfo);
                            }
                        }
                    }
                    return powerList;
                }
            }
        }
    }

    /// <summary>
    /// Read and write power of one antenna, as the 16-bit values carried in power frames.
    /// </summary>
    public class PowerInfo
    {
        public UInt16 ReadPower;
        public UInt16 WritePower;
    }



    /// <summary>
    /// 设置频率
    /// </summary>
    internal class MsgFreqConfig : BaseMessage
    {
        /// <summary>
        /// The body is a count byte, then 3 big-endian bytes per frequency, so only the low 24 bits
        /// of each value are sent. A null array gives the one-byte body 00. Example: {920125} gives
        /// 01 0E 0A 3D.
        /// </summary>
        public MsgFreqConfig(int[] freqs)
            : base()
        {
            int bodylen = 1;
            if (freqs != null)
            {
                bodylen += freqs.Length * 3;
            }
            msgBody = new byte[bodylen];
            // The count is cast to byte, so more than 255 frequencies would wrap.
            msgBody[0] = (byte)(freqs != null ? freqs.Length : 0);
            if (freqs != null)
            {
                for (int i = 0; i < freqs.Length; i++)
                {
                    msgBody[3 * i + 1] = (byte)((freqs[i] >> 16) & 0xFF);
                    msgBody[3 * i + 2] = (byte)((freqs[i] >> 8) & 0xFF);
                    msgBody[3 * i + 3] = (byte)(freqs[i] & 0xFF);
                }
            }
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // Same Timeout, Success and Failed rule as MsgPowerConfig.StatusCode.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.Result)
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public bool Result
            {
                get
                {
                    bool result = false;
                    if (buff.Length >= 1)
                    {
                        result = buff[0] == 0x01;
                    }
                    return result;
                }
            }
        }
    }

    /// <summary>
    /// 查询频率
    /// </summary>
    internal class MsgFreqQuery : BaseMessage
    {
        public MsgFreqQuery()
            : base()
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public int[] FreqList
            {
                get
                {
                    int[] szFreq = null;
                    if (buff != null && buff.Length > 1)
                    {
                        // Byte 0 is skipped; the rest is read as (Length - 1) / 3 three-byte
                        // big-endian values, so a 7-byte body yields 2 frequencies. A body of one
                        // byte or less gives null.
                        szFreq = new int[(buff.Length - 1) / 3];
                        for (int i = 1; i < buff.Length; i += 3)
                        {
                            // i runs 1, 4, 7 and so on, so i / 3 gives slots 0, 1, 2.
                            szFreq[i / 3] = (buff[i] << 16) + (buff[i + 1] << 8) + buff[i + 2];
                        }
                    }
                    return szFreq;
                }
            }
        }
    }

    /// <summary>
    /// 配置高级射频参数
    /// </summary>
    internal class MsgGen2ParamConfig : BaseMessage
    {
        /// <summary>
        /// Packs Gen2Param into the first 4 of 8 body bytes; bytes 4 to 7 stay zero. Fields are
        /// combined with +, so each must fit its bit width or it spills into its neighbour.
        /// </summary>
        public MsgGen2ParamConfig(Gen2Param gen2Param)
            : base()
        {
            msgBody = new byte[8];
            // Byte 0 holds Select_Target in bits 7-5, Select_Action in bits 4-2, truncate in bit 1
            // and auto Q in bit 0.
            msgBody[0] = (byte)((gen2Param.Select_Target << 5) +
                                (gen2Param.Select_Action << 2) +
                                (gen2Param.Select_IsTruncate ? (byte)0x02 : (byte)0x00) +
                                 (gen2Param.IsAutoQ ? (byte)0x01 : (byte)0x00));
            // Byte 1 holds StartQ in the high nibble and MinQ in the low one: StartQ 4 with MinQ 0
            // gives 0x40.
            msgBody[1] = (byte)((gen2Param.StartQ << 4) + gen2Param.MinQ);
            // Byte 2 holds MaxQ in bits 7-4, Query_DR in bit 3, Query_M in bits 2-1 and
            // Query_TRext in bit 0.
            msgBody[2] = (byte)((gen2Param.MaxQ << 4) + (gen2Param.Query_DR << 3) + (gen2Param.Query_M << 1) + (gen2Param.Query_TRext));
            // Byte 3 holds Query_Sel in bits 7-6, Query_Session in bits 5-4, Query_Target in bit 3
            // and LinkFrequency in bits 2-0.
            msgBody[3] = (byte)((gen2Param.Query_Sel << 6) + (gen2Param.Query_Session << 4) + (gen2Param.Query_Target << 3) + gen2Param.LinkFrequency);
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.Result)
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public bool Result
            {
                get
                {
                    bool result = false;
                    if (buff.Length >= 1)
                    {
                        result = buff[0] == 0x01;
                    }
                    return result;
                }
            }
        }
    }

    /// <summary>
    /// 查询射频高级参数
    /// </summary>
    internal class MsgGen2ParamQuery : BaseMessage
    {
        public MsgGen2ParamQuery()
            : base()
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public Gen2Param Gen2Param
            {
                get
                {
                    Gen2Param gen2Param = null;
                    // At least 8 body bytes are needed, otherwise null. Only bytes 0 to 3 are
                    // decoded, with the layout MsgGen2ParamConfig writes, so each value
                    // round-trips when it fits its width.
                    if (buff != null && buff.Length >= 8)
                    {
                        gen2Param = new Gen2Param();
                        gen2Param.Select_Target = (byte)(buff[0] >> 5);
                        gen2Param.Select_Action = (byte)((buff[0] >> 2) & 0x07);
                        gen2Param.Select_IsTruncate = (buff[0] & 0x02) > 0;
                        gen2Param.IsAutoQ = (buff[0] & 0x01) > 0;
                        gen2Param.StartQ = (byte)(buff[1] >> 4);
                        gen2Param.MinQ = (byte)(buff[1] & 0x0F);
                        gen2Param.MaxQ = (byte)(buff[2] >> 4);
                        gen2Param.Query_DR = (byte)((buff[2] >> 3) & 0x01);
                        // Query_M is two bits, masked with 0x03 after TRext is shifted out.
                        gen2Param.Query_M = (byte)((buff[2] >> 1) & 0x03);
                        gen2Param.Query_TRext = (byte)(buff[2] & 0x01);
                        gen2Param.Query_Sel = (byte)(buff[3] >> 6);
                        gen2Param.Query_Session = (byte)((buff[3] >> 4) & 0x03);
                        gen2Param.Query_Target = (byte)((buff[3] >> 3) & 0x01);
                        gen2Param.LinkFrequency = (byte)(buff[3] & 0x07);
                    }
                    return gen2Param;
                }
            }
        }
    }

    /// <summary>
    /// Holder for the Gen2 fields; each is packed into a few bits of the body, and values wider
    /// than those bits are not kept intact by MsgGen2ParamConfig.
    /// </summary>
    public class Gen2Param
    {
        /// <summary>
        /// 目标标签指示
        /// </summary>
        public byte Select_Target;
        /// <summary>
        /// 标签匹配中的动作
        /// </summary>
        public byte Select_Action;
        /// <summary>
        /// 截断
        /// </summary>
        public bool Select_IsTruncate;
        /// <summary>
        /// 是否自动Q值
        /// </summary>
        public bool IsAutoQ;
        /// <summary>
        /// 起始值0~15
        /// </summary>
        public byte StartQ;
        /// <summary>
        /// 小值0~MaxQ
        /// </summary>
        public byte MinQ;
        /// <summary>
        /// 大值0~15
        /// </summary>
        public byte MaxQ;
        /// <summary>
        /// 除法因子
        /// </summary>
        public byte Query_DR;
        /// <summary>
        /// 编码方式
        /// </summary>
        public byte Query_M;
        /// <summary>
        /// 是否发送
        /// </summary>
        public byte Query_TRext;
        /// <summary>
        /// Two bits: bits 7-6 of body byte 3.
        /// </summary>
        public byte Query_Sel;
        /// <summary>
        /// session
        /// </summary>
        public byte Query_Session;
        /// <summary>
        /// One bit: bit 3 of body byte 3.
        /// </summary>
        public byte Query_Target;
        /// <summary>
        /// Three bits: bits 2-0 of body byte 3, values 0 to 7.
        /// </summary>
        public byte LinkFrequency;
    }

    /// <summary>
    /// 配置工作天线
    /// </summary>
    internal class MsgAntennaConfig : BaseMessage
    {
        /// <summary>
        /// The body is a save flag of 01 or 00, then the 16-bit antenna value big-endian: antenna
        /// 0x0003 with isSave gives 01 00 03.
        /// </summary>
        public MsgAntennaConfig(UInt16 antenna, bool isSave)
            : base()
        {
            msgBody = new byte[3];
            msgBody[0] = (byte)(isSave ? 0x01 : 0x00);
            msgBody[1] = (byte)(antenna >> 8);
            msgBody[2] = (byte)(antenna & 0xFF);
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // Same reply rule as the other Config classes: no data means Timeout.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.Result)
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public bool Result
            {
                get
                {
                    bool result = false;
                    if (buff.Length >= 1)
                    {
                        result = buff[0] == 0x01;
                    }
                    return result;
                }
            }
        }
    }

    /// <summary>
    /// 查询工作天线
    /// </summary>
    internal class MsgAntennaQuery : BaseMessage
    {
        public MsgAntennaQuery()
            : base()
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public UInt16 Antenna
            {
                get
                {
                    UInt16 antenna = 0x0000;
                    // Reads the first two bytes big-endian; fewer than 2 bytes give 0. The value
                    // is also logged as hex with at least two digits.
                    if (buff.Length >= 2)
                    {
                        antenna = (UInt16)((buff[0] << 8) + buff[1]);
                        Log.Debug("Antenna:" + antenna.ToString("X2"));
                    }
                    return antenna;
                }
            }
        }
    }

    /// <summary>
    /// 设置频段
    /// </summary>
    internal class MsgFreqAreaConfig : BaseMessage
    {
        /// <summary>
        /// Byte 0 is the save flag and byte 1 the region code.
        /// </summary>
        public MsgFreqAreaConfig(EntityClass.FrequencyArea freqArea, bool isSave)
            : base()
        {
            msgBody = new byte[2];
            msgBody[0] = (byte)(isSave ? 0x01 : 0x00);
            // The codes are CN1 02, CN2 01, ETSI 04, FCC 08 and JP 32 in hex; any other enum value
            // leaves byte 1 at 0.
            switch (freqArea)
            {
                case EntityClass.FrequencyArea.CN1:
                    msgBody[1] = 0x02;
                    break;
                case EntityClass.FrequencyArea.CN2:
                    msgBody[1] = 0x01;
                    break;
                case EntityClass.FrequencyArea.ETSI:
                    msgBody[1] = 0x04;
                    break;
                case EntityClass.FrequencyArea.FCC:
                    msgBody[1] = 0x08;
                    break;
                case EntityClass.FrequencyArea.JP:
                    msgBody[1] = 0x32;
                    break;
            }
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.Result)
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public bool Result
            {
                get
                {
                    bool result = false;
                    if (buff.Length >= 1)
                    {
                        result = buff[0] == 0x01;
                    }
                    return result;
                }
            }
        }
    }

    /// <summary>
    /// 查询频段
    /// </summary>
    internal class MsgFreqAreaQuery : BaseMessage
    {
        public MsgFreqAreaQuery()
            : base()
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            /// <summary>
            /// Byte 0 is read as a result flag even in this query reply; the region code follows in
            /// byte 1.
            /// </summary>
            public bool Result
            {
                get
                {
                    bool result = false;
                    if (buff.Length >= 1)
                    {
                        result = buff[0] == 0x01;
                    }
                    return result;
                }
            }

            public EntityClass.FrequencyArea FreqArea
            {
                get
                {
                    // FCC is the default, returned for a body of one byte or less and for any code
                    // not listed below.
                    EntityClass.FrequencyArea freqArea = EntityClass.FrequencyArea.FCC;
                    if (buff != null && buff.Length > 1)
                    {
                        // Byte 1 is decoded with the same table MsgFreqAreaConfig writes.
                        switch (buff[1])
                        {
                            case 0x02:
                                freqArea = EntityClass.FrequencyArea.CN1;
                                break;
                            case 0x01:
                                freqArea = EntityClass.FrequencyArea.CN2;
                                break;
                            case 0x04:
                                freqArea = EntityClass.FrequencyArea.ETSI;
                                break;
                            case 0x08:
                                freqArea = EntityClass.FrequencyArea.FCC;
                                break;
                            case 0x32:
                                freqArea = EntityClass.FrequencyArea.JP;
                                break;
                        }
                    }
                    return freqArea;
                }
            }
        }
    }

    /// <summary>
    /// 配置GPIO
    /// </summary>
    internal class MsgGpioConfig : BaseMessage
    {
        /// <summary>
        /// Byte 0 is a mask of the ports being set and byte 1 their levels, with port n at bit n-1.
        /// Ports outside 1 to 8 are ignored. Example: {1: true, 3: false} gives 05 01.
        /// </summary>
        public MsgGpioConfig(Dictionary<byte, bool> gpios)
            : base()
        {
            msgBody = new byte[2];

            // Dictionary keys are distinct, so each bit is added at most once and += behaves like
            // OR.
            foreach (byte port in gpios.Keys)
            {
                switch(port)
                {
                    case 1:
                        msgBody[0] += 0x01;
                        msgBody[1] += (byte)(gpios[port] ? 0x01 : 0x00);
                        break;
                    case 2:
                        msgBody[0] += (1 << 1);
                        msgBody[1] += (byte)(gpios[port] ? (1 << 1) : 0x00);
                        break;
                    case 3:
                        msgBody[0] += (1 << 2);
                        msgBody[1] += (byte)(gpios[port] ? (1 << 2) : 0x00);
                        break;
                    case 4:
                        msgBody[0] += (1 << 3);
                        msgBody[1] += (byte)(gpios[port] ? (1 << 3) : 0x00);
                        break;
                    case 5:
                        msgBody[0] += (1 << 4);
                        msgBody[1] += (byte)(gpios[port] ? (1 << 4) : 0x00);
                        break;
                    case 6:
                        msgBody[0] += (1 << 5);
                        msgBody[1] += (byte)(gpios[port] ? (1 << 5) : 0x00);
                        break;
                    case 7:
                        msgBody[0] += (1 << 6);
                        msgBody[1] += (byte)(gpios[port] ? (1 << 6) : 0x00);
                        break;
                    case 8:
                        msgBody[0] += (1 << 7);
                        msgBody[1] += (byte)(gpios[port] ? (1 << 7) : 0x00);
                        break;
                }   
            }
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // Same reply rule as the other Config classes.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.Result)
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public bool Result
            {
                get
                {
                    bool result = false;
                    if (buff.Length >= 1)
                    {
                        result = buff[0] == 0x01;
                    }
                    return result;
                }
            }
        }
    }

    /// <summary>
    /// 查询GPIO
    /// </summary>
    internal class MsgGpioQuery : BaseMessage
    {
        /// <summary>
        /// Byte 0 is a mask of the ports asked for, with port n at bit n-1; byte 1 stays 0.
        /// </summary>
        public MsgGpioQuery(byte[] gpioPorts)
            : base()
        {
            msgBody = new byte[2];

            // Bits are added, so each port should appear once: port 1 listed twice adds 0x01 twice
            // and sets 0x02, the bit for port 2.
            foreach (byte port in gpioPorts)
            {
                switch (port)
                {
                    case 1:
                        msgBody[0] += 0x01;
                        break;
                    case 2:
                        msgBody[0] += (1 << 1);
                        break;
                    case 3:
                        msgBody[0] += (1 << 2);
                        break;
                    case 4:
                        msgBody[0] += (1 << 3);
                        break;
                    case 5:
                        msgBody[0] += (1 << 4);
                        break;
                    case 6:
                        msgBody[0] += (1 << 5);
                        break;
                    case 7:
                        msgBody[0] += (1 << 6);
                        break;
                    case 8:
                        msgBody[0] += (1 << 7);
                        break;
                }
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public bool Result
            {
                get
                {
                    bool result = false;
                    if (buff.Length >= 1)
                    {
                        result = buff[0] == 0x01;
                    }
                    return result;
                }
            }

            public Dictionary<byte, bool> GpioInfo
            {
                get
                {
                    Dictionary<byte, bool> gpioInfo = null;
                    // Byte 0 is the result, byte 1 the mask of reported ports and byte 2 their
                    // levels. Each set bit n-1 in the mask adds port n with the same bit of byte
                    // 2: mask 05 and levels 04 give {1: false, 3: true}. A body of one byte or
                    // less gives null.
                    if (buff != null && buff.Length > 1)
                    {
                        gpioInfo = new Dictionary<byte, bool>();
                        if ((buff[1] & 0x01) > 0)
                        {
                            gpioInfo.Add(1, (buff[2] & 0x01) > 0);
                        }
                        if ((buff[1] & (1 << 1)) > 0)
                        {
                            gpioInfo.Add(2, (buff[2] & (1 << 1)) > 0);
                        }
                        if ((buff[1] & (1 << 2)) > 0)
                        {
                            gpioInfo.Add(3, (buff[2] & (1 << 2)) > 0);
                        }
                        if ((buff[1] & (1 << 3)) > 0)
                        {
                            gpioInfo.Add(4, (buff[2] & (1 << 3)) > 0);
                        }
                        if ((buff[1] & (1 << 4)) > 0)
                        {
                            gpioInfo.Add(5, (buff[2] & (1 << 4)) > 0);
                        }
                        if ((buff[1] & (1 << 5)) > 0)
                        {
                            gpioInfo.Add(6, (buff[2] & (1 << 5)) > 0);
                        }
                        if ((buff[1] & (1 << 6)) > 0)
                        {
                            gpioInfo.Add(7, (buff[2] & (1 << 6)) > 0);
                        }
                        if ((buff[1] & (1 << 7)) > 0)
                        {
                            gpioInfo.Add(8, (buff[2] & (1 << 7)) > 0);
                        }
                    }
                    return gpioInfo;
                }
            }
        }
    }

    /// <summary>
    /// 配置射频参数
    /// </summary>
    internal class MsgRfParamConfig : BaseMessage
    {
        /// <summary>
        /// Byte 0 is 01 when saving, byte 1 stays 0 and byte 2 carries param.
        /// </summary>
        public MsgRfParamConfig(byte param, bool isSave)
            : base()
        {
            msgBody = new byte[3];
            if (isSave)
            {
                msgBody[0] = 0x01;
            }
            msgBody[2] = param;
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                // Same reply rule as the other Config classes.
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.Result)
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public bool Result
            {
                get
                {
                    bool result = false;
                    if (buff.Length >= 1)
                    {
                        result = buff[0] == 0x01;
                    }
                    return result;
                }
            }
        }
    }

    /// <summary>
    /// 查询RF参数
    /// </summary>
    internal class MsgRfParamQuery : BaseMessage
    {
        public MsgRfParamQuery()
            : base()
        {
            // The query sends two zero bytes as its body.
            msgBody = new byte[2]; 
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            { }

            public bool Result
            {
                get
                {
                    bool result = false;
                    if (buff.Length >= 1)
                    {
                        result = buff[0] == 0x01;
                    }
                    return result;
                }
            }

            public byte RFParam
            {
                get
                {
                    byte param = 0x00;
                    // Reads byte 2, where MsgRfParamConfig places the value; fewer than 3 bytes
                    // give 0.
                    if (buff != null && buff.Length >= 3)
                    {
                        param = buff[2];
                    }
                    return param;
                }
            }
        }
    }
}
