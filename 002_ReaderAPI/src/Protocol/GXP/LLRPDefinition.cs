/*
 * Defines one message class per reader command, each with a body builder for sending and a nested
 * ReceivedInfo for reading the reply or report. Constructors fill msgBody with big-endian integers
 * and tagged parameters: an ID byte, sometimes a two-byte length, then data. Each ReceivedMessage
 * property wraps the current msgBody in a new parser. Parser getters mostly check the body length
 * first and return a default (0, empty string, null or FCC) when the body is too short.
 * Configuration commands override StatusCode to map the first reply byte to Success or Failed, and
 * most of them report Timeout when no reply data exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GXP
{
    /// <summary>
    /// 获取设备信息
    /// </summary>
    internal class MsgReaderInfoQuery : BaseMessage
    {
        public MsgReaderInfoQuery() { }
        /// <summary>
        /// Parses the device-info reply: version in bytes 0–3, a length-prefixed ASCII name from
        /// byte 4, then a four-byte powered-on time right after the name.
        /// </summary>
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public string Version
            {
                get
                {
                    string ver = "";
                    if (this.buff.Length >= 4)
                    {
                        ver = ((this.buff[0] << 8) + this.buff[1]).ToString("X");
                        string sVer1 = ((this.buff[2] << 8) + this.buff[3]).ToString("X4");
                        for (int i = 0; i < sVer1.Length; i++)
                        {
                            ver += sVer1.Substring(i, 1) + ".";
                        }
                        ver = ver.Trim(new char[] { '.' });
                    }
                    return ver;
                }
            }

            public string Name
            {
                get
                {
                    string name = "";
                    if (this.buff.Length >= 6)
                    {
                        // Name length is big-endian in bytes 4–5. If the body is shorter than 6
                        // plus that length, the empty string is returned.
                        int len = (buff[4] << 8) + buff[5];
                        if (this.buff.Length >= len+6)
                        {
                            byte[] data = new byte[len];
                            Array.Copy(buff, 6, data, 0, len);
                            name = System.Text.Encoding.ASCII.GetString(data);
                        }
                    }
                    return name;
                }
            }
            public int PoweredOnTime
            {
                get
                {
                    int time = 0;
                    if (this.buff.Length >= 6)
                    {
                        int len = (buff[4] << 8) + buff[5];
                        if (this.buff.Length >= len+10)
                        {
                            // The time starts right after the name, at offset 6 plus the name
                            // length, and is read as a big-endian 32-bit value. If any of its four
                            // bytes are missing, it returns 0.
                            int index = len + 6;
                            time = (buff[index] << 24) + (buff[index+1] << 16) + (buff[index+2] << 8) + buff[index+3];
                        }
                    }
                    return time;
                }
            }
        }

        /// <summary>
        /// Builds a new parser over the current body on every access; returns null while there is
        /// no body.
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }
    /// <summary>
    /// 获取基带版本
    /// </summary>
    internal class MsgBaseBandVersionQuery : BaseMessage
    {
        public MsgBaseBandVersionQuery() { }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public string Version
            {
                get
                {
                    string ver = "";
                    if (this.buff.Length >= 4)
                    {
                        ver = "V" + this.buff[0].ToString() + "." + this.buff[1].ToString() + "." + this.buff[2].ToString() + "." + this.buff[3].ToString();
                    }
                    return ver;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }


    internal class MsgKeepAlive : BaseMessage
    {
        public MsgKeepAlive() { }
        /// <summary>
        /// Serial number as four big-endian bytes. Example: 258 becomes 00 00 01 02.
        /// </summary>
        public MsgKeepAlive(int msgSerialNumber)
        {
            msgBody = new byte[4];
            msgBody[0] = (byte)(msgSerialNumber >> 24);
            msgBody[1] = (byte)(msgSerialNumber >> 16);
            msgBody[2] = (byte)(msgSerialNumber >> 8);
            msgBody[3] = (byte)(msgSerialNumber);
        }
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public int MsgSerialNumber
            {
                get
                {
                    int MsgSn = 0;
                    if(this.buff.Length >= 4)
                    {
                        // Reassembles the serial in the same big-endian order the constructor
                        // writes it; a body under 4 bytes gives 0.
                        MsgSn = (this.buff[0] << 24) + (this.buff[1] << 16) + (this.buff[2] << 8) + this.buff[3];
                    }
                    return MsgSn;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }

    internal class MsgRxdKeepAlive : BaseMessage
    {
        public MsgRxdKeepAlive() { }
        /// <summary>
        /// Same four-byte big-endian serial layout as MsgKeepAlive.
        /// </summary>
        public MsgRxdKeepAlive(int msgSerialNumber)
        {
            msgBody = new byte[4];
            msgBody[0] = (byte)(msgSerialNumber >> 24);
            msgBody[1] = (byte)(msgSerialNumber >> 16);
            msgBody[2] = (byte)(msgSerialNumber >> 8);
            msgBody[3] = (byte)(msgSerialNumber);
        }
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public int MsgSerialNumber
            {
                get
                {
                    int MsgSn = 0;
                    if(this.buff.Length >= 4)
                    {
                        MsgSn = (this.buff[0] << 24) + (this.buff[1] << 16) + (this.buff[2] << 8) + this.buff[3];
                    }
                    return MsgSn;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }


    internal class MsgRxdTagData : BaseMessageNotification
    {
        public MsgRxdTagData() { }
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            byte[] rssi;
            /// <summary>
            /// The tag report starts with a two-byte EPC length and the EPC, then two bytes, then
            /// the antenna byte at offset len+4. Optional parameters are parsed only if bytes
            /// remain after offset len+5.
            /// </summary>
            public ReceivedInfo(byte[] buff) : base(buff) {
                if (this.buff.Length >= 2)
                {
                    int len = (this.buff[0] << 8) + this.buff[1];
                    // Requires at least one byte past the antenna, so process always has a
                    // parameter ID to read.
                    if (this.buff.Length > len + 5)
                    {
                        process(len + 5); 
                    }
                }

            }
            //解析后面的数据： rssi，tid，user数据等
            void process(int p)
            {
                // Reads an ID byte, then that parameter's data. An ID other than 1–5 matches no
                // case, so the next byte is read as another ID. A truncated parameter stops
                // parsing and keeps what was read so far.
                do
                {
                    byte paramID = buff[p++];
                    switch (paramID)
                    {
                        // ID 1 is a single RSSI byte and ID 2 a single read-result byte. If the ID
                        // is the last byte, parsing stops.
                        case 1:
                            if (p >= buff.Length) return;
                            rssi = new byte[] { buff[p++] };
                            break;
                        case 2:
                            if (p >= buff.Length) return;
                            tagReadResult = buff[p++];
                            break;
                        case 3:
                            // IDs 3, 4 and 5 share one format: a two-byte big-endian length
                            // followed by that many bytes.
                            if (!ReadField(ref p, out tid)) return;
                            break;
                        case 4:
                            if (!ReadField(ref p, out user)) return;
                            break;
                        case 5:
                            if (!ReadField(ref p, out reserved)) return;
                            break;
                    }
                } while (p < buff.Length);
            }
            //读取带2字节长度前缀的数据段
            bool ReadField(ref int p, out byte[] data)
            {
                // Returns false, leaving data null, if the length prefix or the data would run
                // past the end. On success p ends just after the data. Example: p=10 with prefix
                // 00 04 copies bytes 12–15 and leaves p at 16.
                data = null;
                if (p + 2 > buff.Length) return false;
                int len = (buff[p] << 8) + buff[p + 1];
                p += 2;
                if (len > buff.Length - p) return false;
                data = new byte[len];
                Array.Copy(buff, p, data, 0, len);
                p += len;
                return true;
            }
            /// <summary>
            /// Filled only by the constructor's parameter pass; each stays null or 0 when its
            /// parameter is absent. The public setters can overwrite them.
            /// </summary>
            byte[] tid, user, reserved;
            byte tagReadResult;
            public byte[] EPC
            {
                get
                {
                    byte[] epc = null;
                    if (this.buff.Length >= 2)
                    {
                        // The EPC is the length-prefixed field at the start of the body; null if
                        // the body is shorter than the prefix says.
                        int len = (buff[0] << 8) + buff[1];
                        if(this.buff.Length >= len + 2)
                        { 
                            epc = new byte[len];
                            Array.Copy(buff, 2, epc, 0, len);
                        }
                    }
                    return epc;
                }
            }
            public byte Antenna
            {
                get
                {
                    byte ant = 0;
                    if (this.buff.Length >= 2)
                    {
                        // Antenna sits at len+4, after the EPC and the two bytes that follow it; 0
                        // when the body doesn't reach it.
                        int len = (buff[0] << 8) + buff[1];
                        if (this.buff.Length >= len + 5)
                        {
                            ant = buff[len + 4];
                        }
                    }
                    return ant;
                }
            }
            public double RSSI
            {
                get
                {
                    // Low 3 bits are a mantissa k and the upper 5 bits an exponent m. For m of 1
                    // or more, 2<<(m-1) is 2^m, so the value is 20·log10(2^m·(1+k/8)) − 110.
                    // Example: 0x50 gives k=0, m=10, 20·log10(1024) − 110 ≈ −49.8.
                    int k = rssi[0] & 0x07;
                    int m = rssi[0] >> 3;
                    double rs = 20 * Math.Log10((2 << (m - 1)) * (1 + ((double)k) / 8.0)) - 110;
                    return rs;
                }
            }
            public byte[] TID
            {
                get { return tid; }
                set { tid = value; }
            }
            public byte[] UserData
            {
                get { return user; }
                set { user = value; }
            }
            public byte TagReadResult
            {
                get { return tagReadResult; }
                set { tagReadResult = value; }
            }
            public byte[] Reserved
            {
                get { return reserved; }
                set { reserved = value; }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }



    /// <summary>
    /// 天线配置
    /// </summary>
    internal class MsgAntennaConfig : BaseMessage
    {
        /// <summary>
        /// Antenna value written as four big-endian bytes.
        /// </summary>
        public MsgAntennaConfig(UInt32 antenna)
        {
            msgBody = new byte[4];
            msgBody[0] = (byte)(antenna >> 24);
            msgBody[1] = (byte)(antenna >> 16);
            msgBody[2] = (byte)(antenna >> 8);
            msgBody[3] = (byte)(antenna);
        }
        /// <summary>
        /// No reply data means Timeout. Otherwise a first reply byte of 0 is Success and anything
        /// else is Failed. The result is also stored in statusCode.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (this.rxData==null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (this.ReceivedMessage.ConfigResult == 0x00)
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
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {

            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    byte rslt = 0;
                    if (this.buff.Length >= 1)
                    {
                        rslt = this.buff[0];
                    }
                    return rslt;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }
    /// <summary>
    /// 标签上报参数设置
    /// </summary>
    internal class MsgTagReportParamConfig : BaseMessage
    {
        /// <param name="time">重复上报的时间间隔</param>
        /// <param name="rssi">上报的门限RSSI</param>
        public MsgTagReportParamConfig(UInt16 time, byte rssi)
        {
            // Two tagged parameters: ID 1 with the repeat time as two big-endian bytes, then ID 2
            // with the RSSI threshold byte. Example: time 300 gives 01 01 2C 02 followed by rssi.
            msgBody = new byte[5];
            msgBody[0] = 1;//重复时间
            msgBody[1] = (byte)((time >> 8) & 0xFF);
            msgBody[2] = (byte)(time & 0xFF);
            msgBody[3] = 2;//设置rssi
            msgBody[4] = (byte)(rssi);
        }
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (this.rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (this.ReceivedMessage.ConfigResult == 0x00)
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
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {

            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    byte rslt = 0;
                    if (this.buff.Length >= 1)
                    {
                        rslt = this.buff[0];
                    }
                    return rslt;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }
    /// <summary>
    /// 查询标签上报参数
    /// </summary>
    internal class MsgTagReportParamQuery : BaseMessage
    {
        public MsgTagReportParamQuery() { }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }
            #region 重复上报时间
            /// <summary>
            /// The reply holds the repeat time in bytes 0–1 and the threshold in byte 2, with no ID
            /// bytes. Both getters need at least 3 bytes and return 0 otherwise.
            /// </summary>
            public UInt16 repeatTime
            {
                get
                {
                    UInt16 time = 0;
                    if (this.buff.Length >= 3)
                    {
                        time = (UInt16)((buff[0] << 8) | (buff[1]));
                    }
                    return time;
                }

            }
            #endregion
            #region 上报门限rssi
            public byte rssi
            {
                get
                {
                    byte rssi = 0;
                    if (this.buff.Length >= 3)
                    {
                        rssi = buff[2];
                    }
                    return rssi;
                }
            }
            #endregion
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }

    /// <summary>
    /// 标签盘存
    /// </summary>
    internal class MsgTagInventory : BaseMessage
    {
        #region Constructor
        public MsgTagInventory()
        {
            // Default body: antenna value 1 in four big-endian bytes, then loop flag 1.
            msgBody = new byte[5];
            msgBody[0] = 0;
            msgBody[1] = 0;
            msgBody[2] = 0;
            msgBody[3] = 1;
            msgBody[4] = 1;
        }
        public MsgTagInventory(EntityClass.ScanTagParameter param)
        {
            // Sizes the body before writing: 5 fixed bytes, the select block as ID + two-byte
            // length + data, TID as ID + 2 bytes, user data and reserved as ID + 3 bytes each.
            // Example: a 4-byte select plus TID gives 5+7+3 = 15.
            int len = 5;
            if (param.SelectTagParameter != null) len = len + 3 + param.SelectTagParameter.Length;
            if (param.TidParameter != null) len = len + 3;
            if (param.UserDataParameter != null) len = len + 4;
            if (param.ReserveParameter != null) len = len + 4;
            msgBody = new byte[len];
            //4 byte天线配置
            msgBody[0] = (byte)((UInt32)param.Antenna >> 24);
            msgBody[1] = (byte)((UInt32)param.Antenna >> 16);
            msgBody[2] = (byte)((UInt32)param.Antenna >> 8);
            msgBody[3] = (byte)((UInt32)param.Antenna);
            msgBody[4] = (byte)(param.IsLoop ? 1 : 0);
            int index = 5;
            if (param.SelectTagParameter != null)
            {
                msgBody[index] = 1;
                index++;
                msgBody[index] = (byte)((param.SelectTagParameter.Length >> 8) & 0xFF);
                index++;
                msgBody[index] = (byte)(param.SelectTagParameter.Length & 0xFF);
                index++;
                Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
                index = index + param.SelectTagParameter.Length;
            }
            // TidParameter must hold at least 2 bytes, and UserDataParameter and ReserveParameter
            // at least 3, or Array.Copy throws. Only that many bytes are sent.
            if (param.TidParameter != null)
            {
                msgBody[index] = 2;
                index++;
                Array.Copy(param.TidParameter, 0, msgBody, index, 2);
                index = index + 2;
            }
            if (param.UserDataParameter != null)
            {
                msgBody[index] = 3;
                index++;
                Array.Copy(param.UserDataParameter, 0, msgBody, index, 3);
                index = index + 3;
            }
            if (param.ReserveParameter != null)
            {
                msgBody[index] = 4;
                index++;
                Array.Copy(param.ReserveParameter, 0, msgBody, index, 3);
                index = index + 3;
            }
        }
        /// <summary>
        /// Builds the same antenna, loop, select, TID and user-data layout as the constructor
        /// above, but never adds the reserved parameter.
        /// </summary>
        public MsgTagInventory(EntityClass.ScanTagParameter param, UInt16 exAnts)
        {
            int len = 5;
            if (param.SelectTagParameter != null) len = len + 3 + param.SelectTagParameter.Length;
            if (param.TidParameter != null) len = len + 3;
            if (param.UserDataParameter != null) len = len + 4;
            msgBody = new byte[len];
            //4 byte天线配置
            msgBody[0] = (byte)((UInt32)param.Antenna >> 24);
            msgBody[1] = (byte)((UInt32)param.Antenna >> 16);
            msgBody[2] = (byte)((UInt32)param.Antenna >> 8);
            msgBody[3] = (byte)((UInt32)param.Antenna);
            msgBody[4] = (byte)(param.IsLoop ? 1 : 0);
            int index = 5;
            if (param.SelectTagParameter != null)
            {
                msgBody[index] = 1;
                index++;
                msgBody[index] = (byte)((param.SelectTagParameter.Length >> 8) & 0xFF);
                index++;
                msgBody[index] = (byte)(param.SelectTagParameter.Length & 0xFF);
                index++;
                Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
                index = index + param.SelectTagParameter.Length;
            }
            if (param.TidParameter != null)
            {
                msgBody[index] = 2;
                index++;
                Array.Copy(param.TidParameter, 0, msgBody, index, 2);
                index = index + 2;
            }
            if (param.UserDataParameter != null)
            {
                msgBody[index] = 3;
                index++;
                Array.Copy(param.UserDataParameter, 0, msgBody, index, 3);
                index = index + 3;
            }
        }

        #endregion

        public override MsgStatusCode StatusCode
        {
            get
            {
                // Unlike the other configuration messages, a missing reply returns whatever
                // statusCode already holds instead of Timeout.
                if (this.rxData != null)
                {
                    if (this.ReceivedMessage.ConfigResult == 0x00)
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

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {

            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    return this.buff[0];
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }

    /// <summary>
    /// 设置功率
    /// </summary>
    internal class MsgPowerConfig : BaseMessage
    {
        /// <summary>
        /// Writes one antenna-number and power pair per entry, in the dictionary's enumeration
        /// order. An empty dictionary gives an empty body.
        /// </summary>
        public MsgPowerConfig(Dictionary<byte, byte> powerList)
        {
            msgBody = new byte[powerList.Count * 2];
            int i = 0;
            foreach (byte antNo in powerList.Keys)
            {
                msgBody[i] = antNo;
                i++;
                msgBody[i] = powerList[antNo];
                i++;
            }
        }
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (this.rxData==null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (this.ReceivedMessage.ConfigResult == 0x00)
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
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {

            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    byte rslt = 0;
                    if (this.buff.Length >= 1)
                    {
                        rslt = this.buff[0];
                    }
                    return rslt;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }
    /// <summary>
    /// 查询功率
    /// </summary>
    internal class MsgPowerQuery : BaseMessage
    {
        public MsgPowerQuery() { }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public Dictionary<byte, byte> PowerList
            {
                get
                {
                    Dictionary<byte, byte> powerList = new Dictionary<byte, byte>();
                    // Reads the body as antenna-number and power pairs. A trailing odd byte is
                    // ignored, and a repeated antenna number makes Dictionary.Add throw.
                    for (int i = 0; i + 1 < buff.Length; i = i + 2)
                    {
                        powerList.Add(buff[i], buff[i + 1]);
                    }
                    return powerList;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }

    /// <summary>
    /// 设置频段
    /// </summary>
    internal class MsgFrequencyBandConfig : BaseMessage
    {
        public MsgFrequencyBandConfig(ReaderAPI.EntityClass.FrequencyArea frequencyBand)
        {
            msgBody = new byte[1];
            // Maps each band to its one-byte code; any enum value not listed is sent as 0x03, the
            // same code as FCC.
            switch (frequencyBand)
            {
                case EntityClass.FrequencyArea.CN1:
                    msgBody[0] = 0x00;
                    break;
                case EntityClass.FrequencyArea.CN2:
                    msgBody[0] = 0x01;
                    break;
                case EntityClass.FrequencyArea.CN3:
                    msgBody[0] = 0x02;
                    break;
                case EntityClass.FrequencyArea.FCC:
                    msgBody[0] = 0x03;
                    break;
                case EntityClass.FrequencyArea.ETSI:
                    msgBody[0] = 0x04;
                    break;
                case EntityClass.FrequencyArea.CUSTOM:
                    msgBody[0] = 0x09;
                    break;
                default:
                    msgBody[0] = 0x03;
                    break;
            }
        }
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (this.rxData==null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (this.ReceivedMessage.ConfigResult == 0x00)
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
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {

            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    byte rslt = 0;
                    if (this.buff.Length >= 1)
                    {
                        rslt = this.buff[0];
                    }
                    return rslt;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }
    /// <summary>
    /// 查询频段
    /// </summary>
    internal class MsgFrequencyBandQuery : BaseMessage
    {
        public MsgFrequencyBandQuery() { }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public EntityClass.FrequencyArea FrequencyBand
            {
                get
                {
                    // Reverse of the configuration mapping. An empty body or an unlisted code
                    // yields FCC.
                    EntityClass.FrequencyArea frequencyBand = EntityClass.FrequencyArea.FCC;
                    if (this.buff.Length >= 1)
                    {
                        switch (this.buff[0])
                        {
                            case 0x00:
                                frequencyBand = EntityClass.FrequencyArea.CN1;
                                break;
                            case 0x01:
                                frequencyBand = EntityClass.FrequencyArea.CN2;
                                break;
                            case 0x02:
                                frequencyBand = EntityClass.FrequencyArea.CN3;
                                break;
                            case 0x03:
                                frequencyBand = EntityClass.FrequencyArea.FCC;
                                break;
                            case 0x04:
                                frequencyBand = EntityClass.FrequencyArea.ETSI;
                                break;
                            case 0x09:
                                frequencyBand = EntityClass.FrequencyArea.CUSTOM;
                                break;
                        }
                    }
                    return frequencyBand;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }

    /// <summary>
    /// 设置频率
    /// </summary>
    internal class MsgFrequencyConfig : BaseMessage
    {
        public MsgFrequencyConfig(ReaderAPI.EntityClass.FrequencyParameter freqParam)
        {
            // Automatic mode is the single byte 0x01. Manual mode starts with 0x00, optionally
            // followed by parameter 1 carrying a two-byte length and the frequency list.
            if (freqParam.IsAutoSet)
            {
                msgBody = new byte[]{ 0x01};
            }
            else
            {
                // Example: a manual list of 3 bytes gives a 7-byte body: 00 01 00 03 followed by
                // the three list bytes.
                int len = 1;
                if (freqParam.FrequencyList != null) len = len + freqParam.FrequencyList.Length + 3;
                msgBody = new byte[len];
                msgBody[0] = 0x00;

                if (freqParam.FrequencyList != null)
                {
                    int index = 1; 
                    msgBody[index] = 0x01;
                    index++;
                    msgBody[index] = (byte)((freqParam.FrequencyList.Length >> 8) & 0xFF);
                    index++;
                    msgBody[index] = (byte)(freqParam.FrequencyList.Length & 0xFF);
                    index++;
                    Array.Copy(freqParam.FrequencyList, 0, msgBody, index, freqParam.FrequencyList.Length);
                }
            }
        }
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (this.rxData==null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (this.ReceivedMessage.ConfigResult == 0x00)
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
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {

            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    byte rslt = 0;
                    if (this.buff.Length >= 1)
                    {
                        rslt = this.buff[0];
                    }
                    return rslt;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }
    /// <summary>
    /// 查询频率
    /// </summary>
    internal class MsgFrequencyQuery : BaseMessage
    {
        public MsgFrequencyQuery() { }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public EntityClass.FrequencyParameter FrequencyParam
            {
                get
                {
                    EntityClass.FrequencyParameter frequencParam = new EntityClass.FrequencyParameter ();
                    // Byte 0 equal to 0x01 means automatic. The list length is read straight from
                    // bytes 1–2 with no parameter ID. The list is copied from byte 3 only if the
                    // body holds that many bytes; otherwise FrequencyList is left as the new
                    // object set it.
                    if (this.buff.Length >= 1)
                    {
                        frequencParam.IsAutoSet = (this.buff[0] == 0x01);
                    }
                    if (this.buff.Length >= 3)
                    {
                        int len = 0;
                        int index = 0;
                        len = (this.buff[1] << 8) + this.buff[2];
                        index = 3;
                        if (len <= this.buff.Length - index)
                        {
                            frequencParam.FrequencyList = new byte[len];
                            Array.Copy(this.buff, index, frequencParam.FrequencyList, 0, frequencParam.FrequencyList.Length);
                        }
                    }
                    return frequencParam;
                }
            }
        }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null) return null;
                return new ReceivedInfo(msgBody);
            }
        }
    }
}
