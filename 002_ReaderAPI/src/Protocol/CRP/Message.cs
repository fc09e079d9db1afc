/*
 * Builds the byte bodies that configure or query the reader: serial and RS485 baud rates, IP
 * settings, GPO levels, GPI triggers, tag write, lock and kill, and EPC baseband parameters. It
 * also decodes the matching reply bodies. Each command class derives from BaseMessage and fills
 * msgBody in its constructor. Its ReceivedMessage wraps msgBody in a nested ReceivedInfo whose
 * properties pick fields out of the bytes. The StatusCode overrides report Timeout while rxData is
 * null and otherwise treat a first reply byte of 0x00 as success. Multi-byte numbers are
 * big-endian, and optional fields in the tag commands are led by a one-byte id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Timers;
using ReaderAPI;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.CRP
{
    // 保存端口波特率
    internal class MsgComParamConfig : BaseMessage
    {
        /// <summary>
        /// The body is a single baud-rate code: 9600 is 0x00, 19200 is 0x01, 115200 is 0x02, 230400
        /// is 0x03 and 460800 is 0x04. MsgRS485ParamConfig writes the same table, and both query
        /// replies decode it.
        /// </summary>
        public MsgComParamConfig(BaudRate baudRate)
            :base()
        {
            msgBody = new byte[1];
            switch (baudRate)
            {
                case BaudRate.R9600:
                    msgBody[0] = 0x00;
                    break;
                case BaudRate.R19200:
                    msgBody[0] = 0x01;
                    break;
                case BaudRate.R115200:
                    msgBody[0] = 0x02;
                    break;
                case BaudRate.R230400:
                    msgBody[0] = 0x03;
                    break;
                case BaudRate.R460800:
                    msgBody[0] = 0x04;
                    break;
                // Any BaudRate outside those five values is sent as 0x02, the same code as 115200,
                // so the body never holds a code above 0x04.
                default:
                    msgBody[0] = 0x02;
                    break;
            }
        }
        /// <summary>
        /// The getter recomputes on every read. It returns Timeout while rxData is null, without
        /// touching the backing field. Otherwise it returns Success when ConfigResult is 0x00 and
        /// Failed for any other byte, storing that result first. A value written through the setter
        /// is therefore never what the getter hands back.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.ConfigResult == 0x00)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set { statusCode = value; }
        }
        /// <summary>
        /// Builds a new ReceivedInfo around the current msgBody on each access, and returns null
        /// only when msgBody is null.
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if ( msgBody == null)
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
            {
            }
            /// <summary>
            /// An empty buffer yields 0x00, which StatusCode reads as Success. Any non-zero first
            /// byte counts as failure.
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0x00;
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }

        }


    }
    // 查询端口波特率
    internal class MsgComParamQuery : BaseMessage
    {
        /// <summary>
        /// The query sends no body. The reply is read through ReceivedMessage.
        /// </summary>
        public MsgComParamQuery()
            : base()
        {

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
            {
            }
            /// <summary>
            /// Decodes the first byte with the table the config command writes. A null or empty
            /// buffer, or a byte above 0x04, yields R115200. For example, 0x03 gives R230400 and
            /// 0x07 gives R115200.
            /// </summary>
            public BaudRate BaudRate
            {
                get
                {
                    BaudRate r = BaudRate.R115200;
                    if (buff != null && buff.Length >= 1)
                    {
                        switch (buff[0])
                        {
                            case 0x00:
                                r = BaudRate.R9600;
                                break;
                            case 0x01:
                                r = BaudRate.R19200;
                                break;
                            case 0x02:
                                r = BaudRate.R115200;
                                break;
                            case 0x03:
                                r = BaudRate.R230400;
                                break;
                            case 0x04:
                                r = BaudRate.R460800;
                                break;
                        }
                    }
                    return r;
                }
            }
        }


    }
    // 保存RS485参数
    internal class MsgRS485ParamConfig : BaseMessage
    {
        /// <summary>
        /// The body is three bytes: the device address, a fixed 0x01, and the baud code from the
        /// table used by MsgComParamConfig. Address 5 at 19200 gives 05 01 01.
        /// </summary>
        public MsgRS485ParamConfig(RS485Parameter param)
            : base()
        {
            msgBody = new byte[3];
            msgBody[0] = param.Address;
            msgBody[1] = 0x01;
            switch (param.BaudRate)
            {
                case BaudRate.R9600:
                    msgBody[2] = 0x00;
                    break;
                case BaudRate.R19200:
                    msgBody[2] = 0x01;
                    break;
                case BaudRate.R115200:
                    msgBody[2] = 0x02;
                    break;
                case BaudRate.R230400:
                    msgBody[2] = 0x03;
                    break;
                case BaudRate.R460800:
                    msgBody[2] = 0x04;
                    break;
                // Unlisted rates fall back to 0x02, as in MsgComParamConfig.
                default:
                    msgBody[2] = 0x02;
                    break;
            }
        }
        /// <summary>
        /// Same rules as the other config commands. It returns Timeout while rxData is null,
        /// otherwise Success only for a first reply byte of 0x00.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.ConfigResult == 0x00)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set { statusCode = value; }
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
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }
            /// <summary>
            /// An empty buffer yields 0x00, which StatusCode reads as Success.
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0x00;
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }


    }
    // 查询RS485参数
    internal class MsgRS485ParamQuery : BaseMessage
    {
        public MsgRS485ParamQuery()
            : base()
        {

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
            public ReceivedInfo(byte[] buff) : base(buff)
            {

            }
            /// <summary>
            /// The reply is read as two bytes, address then baud code, with no fixed middle byte
            /// like the config body has. With fewer than two bytes the result is null. A baud code
            /// above 0x04 leaves BaudRate at whatever a new RS485Parameter holds. For example, 0A
            /// 04 gives address 10 at R460800.
            /// </summary>
            public RS485Parameter RS485Param 
            {
                get
                {
                    RS485Parameter r = null;
                    if (buff != null && buff.Length >= 2)
                    {
                        r = new RS485Parameter();
                        r.Address = buff[0];
                        switch (buff[1])
                        {
                            case 0x00:
                                r.BaudRate = BaudRate.R9600;
                                break;
                            case 0x01:
                                r.BaudRate = BaudRate.R19200;
                                break;
                            case 0x02:
                                r.BaudRate = BaudRate.R115200;
                                break;
                            case 0x03:
                                r.BaudRate = BaudRate.R230400;
                                break;
                            case 0x04:
                                r.BaudRate = BaudRate.R460800;
                                break;
                        }
                    }
                    return r;
                }
            }
        }


    }
    // 保存IP参数
    internal class MsgIpParamConfig : BaseMessage
    {
        /// <summary>
        /// The body is exactly the array getData returns, so its layout is set by IpParameter, not
        /// here.
        /// </summary>
        public MsgIpParamConfig(IpParameter ipParam)
            : base()
        {
            msgBody = ipParam.getData();
        }
        /// <summary>
        /// Timeout while rxData is null. Otherwise a first reply byte of 0x00 is Success and
        /// anything else Failed.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.ConfigResult == 0x00)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set { statusCode = value; }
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
            public ReceivedInfo(byte[] buff) : base(buff)
            {

            }
            /// <summary>
            /// An empty buffer yields 0x00, which reads as Success.
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0x00;
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }



        }
    }
    // 查询IP参数
    internal class MsgIpParamQuery : BaseMessage
    {
        public MsgIpParamQuery()
            : base()
        {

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
            {

            }
            /// <summary>
            /// Every access creates a new IpParameter and passes the whole reply buffer to setData,
            /// so each read returns a separate object.
            /// </summary>
            public IpParameter IpParam
            {
                get
                {
                    IpParameter r = new IpParameter();
                    r.setData(buff);
                    return r;
                }
            }
        }


    }
    // GPIO (读写器GPO选项)
    public class GpioParameter
    {
        /// <summary>
        /// Low is 0 and High is 1, and these are the level bytes on the wire.
        /// </summary>
        public enum GpioLevel
        {
            Low,
            High
        }
        /// <summary>
        /// Port1 to Port4 are enum values 0 to 3. The GPO config adds one and the GPI query
        /// subtracts one, so on the wire they are 1 to 4.
        /// </summary>
        public enum GpioPort
        {
            Port1,
            Port2,
            Port3,
            Port4
        }
        public GpioPort Port;
        public GpioLevel Level;
    }
    // 保存GPIO参数
    internal class MsgGpoConfig : BaseMessage
    {
        /// <summary>
        /// The body holds one two-byte pair per list entry: port number plus one, then level. For
        /// example, [Port2 High, Port1 Low] gives 02 01 01 00, and an empty list gives an empty
        /// body.
        /// </summary>
        public MsgGpoConfig(List<GpioParameter> gpioParam)
            : base()
        {
            msgBody = new byte[ gpioParam.Count * 2];
            int index = 0;
            foreach (GpioParameter param in gpioParam)
            {
                // Port1 is enum value 0 but is sent as 1.
                msgBody[index] = (byte)((byte)(param.Port) + 1);
                index++;
                msgBody[index] = (byte)param.Level;
                index++;
            }
        }
        /// <summary>
        /// Timeout while rxData is null; otherwise Success only for a first reply byte of 0.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.ConfigResult == 0x00)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set { statusCode = value; }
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
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }
            /// <summary>
            /// An empty buffer yields 0, which StatusCode reads as Success.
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
    // 查询GPIO参数
    internal class MsgGpiQuery : BaseMessage
    {
        /// <summary>
        /// The query sends no body. The reply lists the GPI states as pairs.
        /// </summary>
        public MsgGpiQuery()
            : base()
        {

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
            public ReceivedInfo(byte[] buff) : base(buff)
            {

            }
            /// <summary>
            /// Reads the reply as port and level byte pairs. The loop advances i once through ++i
            /// and once more at the end of each pass, so every pass consumes two bytes. Port bytes
            /// are reduced by one, so 01 01 03 00 gives Port1 High and Port3 Low. A new list is
            /// built on every access.
            /// </summary>
            public List<GpioParameter> GpiParams 
            {
                get
                {
                    List<GpioParameter> gpioParams = new List<GpioParameter>();
                    for (int i = 0; i < buff.Length; i++)
                    {
                        GpioParameter param = new GpioParameter();
                        param.Port = (GpioParameter.GpioPort)(buff[i] - 1);
                        param.Level = (GpioParameter.GpioLevel)(buff[++i]);
                        gpioParams.Add(param);
                    }
                    return gpioParams;
                }
            }
        }


    }
    // 保存触发器参数
    public class GpiTrigerParameter
    {
        /// <summary>
        /// Values 0 to 5 are the bytes written into the trigger config body and read back from the
        /// query reply.
        /// </summary>
        public enum TriggerStartCondition
        {
            Disable,
            LowLevel,
            HighLevel,
            RisingEdge,
            FallingEdge,
            AnyEdge
        }
        /// <summary>
        /// Values 0 to 5 go on the wire unchanged, as with the start condition.
        /// </summary>
        public enum TriggerStopCondition
        {
            HoldOn,
            LowLevel,
            HighLevel,
            RisingEdge,
            FallingEdge,
            Delay
        }
        /// <summary>
        /// GPI1 is 0. The trigger commands send this byte with no offset, unlike the GPO config.
        /// </summary>
        public enum GpiPort
        {
            GPI1,
            GPI2,
            GPI3,
            GPI4
        }
        public GpiPort Port;
        public TriggerStartCondition StartCondition;
        /// <summary>
        /// MsgGpiTriggerConfig embeds this command's TransmitterData into its body, and the query
        /// reply rebuilds it from the same bytes.
        /// </summary>
        internal IMessage Msg;
        public TriggerStopCondition StopCondition;
        /// <summary>
        /// StopTime is sent as two big-endian bytes after the stop condition.
        /// </summary>
        public ushort StopTime;
    }
    internal class MsgGpiTriggerConfig : BaseMessage
    {
        /// <summary>
        /// Body order: GPI port, start condition, the embedded command's frame minus its first byte
        /// and last two bytes, stop condition, then StopTime as two big-endian bytes. For a 10-byte
        /// embedded frame, the 7 bytes at offsets 1 to 7 are copied, and the body is 5 + 10 - 3 =
        /// 12 bytes.
        /// </summary>
        public MsgGpiTriggerConfig(GpiTrigerParameter triggerParam)
            : base()
        {
            // Array.Copy throws if this frame holds fewer than three bytes, because the copy
            // length would be negative.
            byte[] recvMsg = triggerParam.Msg.TransmitterData;
            msgBody = new byte[5 + recvMsg.Length - 3];
            int index = 0;
            msgBody[index] = (byte)triggerParam.Port; index++;
            msgBody[index] = (byte)triggerParam.StartCondition; index++;
            Array.Copy(recvMsg, 1, msgBody, index, recvMsg.Length - 3);
            index += recvMsg.Length - 3;
            msgBody[index] = (byte)triggerParam.StopCondition; index++;
            // For example, a StopTime of 300 (0x012C) is written as 01 then 2C.
            msgBody[index] = (byte)(triggerParam.StopTime >> 8); index++;
            msgBody[index] = (byte)(triggerParam.StopTime & 0xFF);
        }
        /// <summary>
        /// Timeout while rxData is null; otherwise Success only for a first reply byte of 0x00.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.ConfigResult == 0x00)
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
            public ReceivedInfo(byte[] buff) : base(buff)
            {
            }
            public byte ConfigResult
            {
                get
                {
                    byte result = 0x00;
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }

    }
    /// <summary>
    /// A trigger start notification, read from msgBody. Each property returns a default when the
    /// body is too short.
    /// </summary>
    internal class GpiTriggerStartResponse : BaseMessageNotification
    {
        public GpiTriggerStartResponse()
            : base()
        {
        }
        /// <summary>
        /// The raw frame goes into rxData, but the properties below read msgBody.
        /// </summary>
        public GpiTriggerStartResponse(byte[] rxBuff)
            : this()
        {
            rxData = rxBuff;
        }
        /// <summary>
        /// Byte 0 is cast straight to the enum, so 0 is Port1. A body with no bytes also gives
        /// Port1.
        /// </summary>
        public GpioParameter.GpioPort GpiPort
        {
            get
            {
                GpioParameter.GpioPort result = GpioParameter.GpioPort.Port1;
                if (msgBody.Length >= 1)
                {
                    result = (GpioParameter.GpioPort)msgBody[0];
                }
                return result;
            }
        }
        /// <summary>
        /// Byte 1 is cast straight to the enum, so 0 is Low and 1 is High. A body shorter than two
        /// bytes gives Low.
        /// </summary>
        public GpioParameter.GpioLevel Level
        {
            get
            {
                GpioParameter.GpioLevel result = GpioParameter.GpioLevel.Low;
                if (msgBody.Length >= 2)
                {
                    result = (GpioParameter.GpioLevel)msgBody[1];
                }
                return result;
            }
        }
        /// <summary>
        /// Needs at least 10 body bytes. Bytes 0-3 are big-endian whole seconds and bytes 4-7 are
        /// big-endian microseconds. The result counts from 1970-01-01 UTC. For example, seconds 1
        /// and microseconds 500000 give 10,000,000 + 5,000,000 ticks, which is 1.5 s after
        /// 1970-01-01 UTC.
        /// </summary>
        public DateTime UTC
        {
            get
            {
                // Bodies shorter than ten bytes yield DateTime.MinValue.
                DateTime r = DateTime.MinValue;
                if (msgBody.Length >= 10)
                {
                    // int is signed, so a seconds field of 0x80000000 or above turns negative and
                    // gives a date before 1970.
                    int seconds = msgBody[0] << 24 ^ msgBody[1] << 16 ^ msgBody[2] << 8 ^ msgBody[3];
                    int micros = msgBody[4] << 24 ^ msgBody[5] << 16 ^ msgBody[6] << 8 ^ msgBody[7];
                    // Both values are cast to long before multiplying, so seconds times 10,000,000
                    // is not computed in int. Multiplying microseconds by 10 turns them into
                    // 100-nanosecond ticks.
                    long utcTicks = (long)seconds * 10000000 + (long)micros * 10;
                    r = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(utcTicks);
                }
                return r;
            }
        }


    }
    /// <summary>
    /// The stop counterpart of the start notification, with the same field positions and defaults.
    /// </summary>
    internal class GpiTriggerStopResponse : BaseMessageNotification
    {
        public GpiTriggerStopResponse()
            : base()
        {

        }
        /// <summary>
        /// The raw frame goes into rxData, while the properties read msgBody.
        /// </summary>
        public GpiTriggerStopResponse(byte[] rxBuff)
            : this()
        {
            rxData = rxBuff;
        }
        /// <summary>
        /// Byte 0 is cast directly to the enum, and an empty body gives Port1.
        /// </summary>
        public GpioParameter.GpioPort GpiPort
        {
            get
            {
                GpioParameter.GpioPort result = GpioParameter.GpioPort.Port1;
                if (msgBody.Length >= 1)
                {
                    result = (GpioParameter.GpioPort)msgBody[0];
                }
                return result;
            }
        }
        /// <summary>
        /// Byte 1 is cast directly, and a body shorter than two bytes gives Low.
        /// </summary>
        public GpioParameter.GpioLevel Level
        {
            get
            {
                GpioParameter.GpioLevel result = GpioParameter.GpioLevel.Low;
                if (msgBody.Length >= 2)
                {
                    result = (GpioParameter.GpioLevel)msgBody[1];
                }
                return result;
            }
        }
        /// <summary>
        /// Same layout as the start notification: big-endian seconds in bytes 0-3, microseconds in
        /// 4-7, at least 10 bytes required, and a result counted from 1970-01-01 UTC.
        /// </summary>
        public DateTime UTC
        {
            get
            {
                // Bodies shorter than ten bytes yield DateTime.MinValue.
                DateTime r = DateTime.MinValue;
                if (msgBody.Length >= 10)
                {
                    int seconds = msgBody[0] << 24 ^ msgBody[1] << 16 ^ msgBody[2] << 8 ^ msgBody[3];
                    int micros = msgBody[4] << 24 ^ msgBody[5] << 16 ^ msgBody[6] << 8 ^ msgBody[7];
                    // One second is 10,000,000 ticks and one microsecond is 10 ticks, so seconds 2
                    // and micros 250 give 20,002,500 ticks.
                    long utcTicks = (long)seconds * 10000000 + (long)micros * 10;
                    r = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(utcTicks);
                }
                return r;
            }
        }


    }
    // 查询触发器参数
    internal class MsgGpiTriggerQuery : BaseMessage
    {
        /// <summary>
        /// The body is the single port byte, from 0x00 for GPI1 to 0x03 for GPI4.
        /// </summary>
        public MsgGpiTriggerQuery(GpiTrigerParameter.GpiPort port)
            : base()
        {
            msgBody = new byte[1] { (byte)port };
        }
        /// <summary>
        /// The reply is read as trigger parameters, through the nested ReceivedInfo below.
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }
            /// <summary>
            /// The reply is read as: start condition, a two-byte big-endian length, that many bytes
            /// of the embedded command, the stop condition, then a two-byte StopTime. A length of 7
            /// needs 13 bytes, with the stop condition at offset 10 and StopTime at 11 and 12. Port
            /// is not in the reply, so it stays GPI1. A shorter buffer throws
            /// IndexOutOfRangeException. A new object is built on each access.
            /// </summary>
            public GpiTrigerParameter GpiTriggerParam
            {
                get
                {
                    GpiTrigerParameter r = new GpiTrigerParameter();
                    int index = 0;
                    r.StartCondition = (GpiTrigerParameter.TriggerStartCondition)buff[index]; index++;
                    // The length is read high byte first, so 00 07 gives 7.
                    int len = buff[index] << 8 ^ buff[index + 1]; index += 2;
                    // The embedded command gets 0xAA at its front and two zero bytes at its end.
                    // That restores the one leading and two trailing byte positions
                    // MsgGpiTriggerConfig dropped.
                    byte[] recvMsg = new byte[3 + len];
                    recvMsg[0] = 0xAA;
                    Array.Copy(buff, index, recvMsg, 1, len); index += len;
                    r.Msg = parseMessage(recvMsg);

                    r.StopCondition = (GpiTrigerParameter.TriggerStopCondition)buff[index]; index++;
                    // StopTime is read as two big-endian bytes, as MsgGpiTriggerConfig writes it.
                    r.StopTime = (ushort)((buff[index] << 8) + buff[index + 1]);

                    return r;
                }
            }
            private IMessage parseMessage(byte[] recvMsg)
            {
                return null;
            }
        }


    }
    // 重启读写器
    internal class MsgReaderReset : BaseMessage
    {
        /// <summary>
        /// Beyond base(), the only state this constructor sets is isReturn. It assigns no body.
        /// </summary>
        public MsgReaderReset()
            : base()
        {
            this.isReturn = false;
        }

    }
    // 写标签
    internal class MsgWriteTag : BaseMessage
    {
        /// <summary>
        /// This constructor leaves msgBody unset.
        /// </summary>
        public MsgWriteTag()
            : base()
        {
        }
        /// <summary>
        /// The body is: antenna, bank, big-endian word pointer, big-endian data length, then the
        /// data. After that come fields each led by an id byte: 0x01 for the select parameter with
        /// a two-byte length, 0x02 for the access password, and always 0x03 with the block-write
        /// byte. bodyLen adds 6 for the fixed head, the data length, 2 for the EPC bank, 3 plus the
        /// length for select, 5 for the password and 2 for the block-write pair.
        /// </summary>
        public MsgWriteTag(WriteTagParameter param)
            : base()
        {
            int bodyLen = 6;
            if (param.WriteData != null)
            {
                bodyLen += param.WriteData.Length;
            }
            if (param.MemoryBank == MemoryBank.EPCMemory)
            {
                bodyLen += 2;
            }
            if (param.SelectTagParameter != null)
            {
                bodyLen = bodyLen + 3 + param.SelectTagParameter.Length;
            }
            if (param.AccessPassword != null)
            {
                bodyLen += 5;
            }
            bodyLen += 2;
            int index = 0;
            msgBody = new byte[bodyLen];
            msgBody[0] = (byte)param.Antenna;
            msgBody[1] = (byte)param.MemoryBank;
            msgBody[2] = (byte)(param.MemoryBankPtr >> 8);
            msgBody[3] = (byte)(param.MemoryBankPtr & 0xFF);
            index = 4;
            if (param.WriteData != null)
            {
                int WriteLen = param.WriteData.Length;
                // For the EPC bank, the pointer is raised by one and two bytes go ahead of the
                // data. Byte 6 holds the data's word count shifted left by three, which puts the
                // count in the top five bits of a 16-bit word whose low byte, byte 7, stays zero.
                // For example, pointer 1 with 12 data bytes gives pointer 2, length 14, byte 6 = 6
                // << 3 = 0x30, and data from offset 8.
                if (param.MemoryBank == MemoryBank.EPCMemory)
                {
                    int ptr = param.MemoryBankPtr + 1;
                    msgBody[2] = (byte)(ptr >> 8);
                    msgBody[3] = (byte)(ptr & 0xFF);
                    msgBody[6] = (byte)((param.WriteData.Length / 2) << 3);
                    index += 2;
                    WriteLen += 2;
                }
                msgBody[4] = (byte)(WriteLen >> 8);
                index ++;
                msgBody[5] = (byte)(WriteLen & 0xFF);
                index++;
                // Data starts at offset 6, or at offset 8 for the EPC bank.
                Array.Copy(param.WriteData, 0, msgBody, index, param.WriteData.Length);
                index += param.WriteData.Length;
            }
            if (param.SelectTagParameter != null)
            {
                // Id 0x01 is followed by the select data's length as two big-endian bytes, then
                // the data itself.
                msgBody[index] = 0x01;
                index++;
                msgBody[index] = (byte)((param.SelectTagParameter.Length >> 8) & 0xff);
                index++;
                msgBody[index] = (byte)(param.SelectTagParameter.Length & 0xff);
                index++;
                Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
                index += param.SelectTagParameter.Length;
            }
            // Only 5 bytes were reserved for this field, so the password is expected to be four
            // bytes long.
            if (param.AccessPassword != null)
            {
                msgBody[index] = 0x02;
                index++;
                Array.Copy(param.AccessPassword, 0, msgBody, index, param.AccessPassword.Length);
                index += param.AccessPassword.Length;
            }
            // Every body from this constructor ends with the block-write id and its byte.
            msgBody[index] = 0x03;
            index++;
            msgBody[index] = param.BlockWriteParameter;
            index++;
        }
        // 多天线的写标签指令
        public MsgWriteTag(WriteTagParameter param, ushort exAnts)
            : base()
        {
            // Same layout as the single-antenna constructor, with three more bytes reserved (9
            // instead of 6). They hold a trailing 0x04 id and exAnts as two big-endian bytes, so
            // exAnts 0x0102 ends the body with 04 01 02.
            int bodyLen = 9;
            if (param.WriteData != null)
            {
                bodyLen += param.WriteData.Length;
            }
            if (param.MemoryBank == MemoryBank.EPCMemory)
            {
                bodyLen += 2;
            }
            if (param.SelectTagParameter != null)
            {
                bodyLen = bodyLen + 3 + param.SelectTagParameter.Length;
            }
            if (param.AccessPassword != null)
            {
                bodyLen += 5;
            }
            bodyLen += 2;
            int index = 0;
            msgBody = new byte[bodyLen];
            msgBody[0] = (byte)param.Antenna;
            msgBody[1] = (byte)param.MemoryBank;
            msgBody[2] = (byte)(param.MemoryBankPtr >> 8);
            msgBody[3] = (byte)(param.MemoryBankPtr & 0xFF);
            index = 4;
            if (param.WriteData != null)
            {
                int WriteLen = param.WriteData.Length;
                // EPC handling is the same as in the single-antenna constructor: pointer plus one,
                // two extra bytes and the word count in byte 6.
                if (param.MemoryBank == MemoryBank.EPCMemory)
                {
                    int ptr = param.MemoryBankPtr + 1;
                    msgBody[2] = (byte)(ptr >> 8);
                    msgBody[3] = (byte)(ptr & 0xFF);
                    msgBody[6] = (byte)((param.WriteData.Length / 2) << 3);
                    index += 2;
                    WriteLen += 2;
                }
                msgBody[4] = (byte)(WriteLen >> 8);
                index++;
                msgBody[5] = (byte)(WriteLen & 0xFF);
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
            msgBody[index] = 0x03;
            index++;
            msgBody[index] = param.BlockWriteParameter;
            index++;
            // The 0x04 field follows the block-write pair, so exAnts always occupies the last two
            // bytes.
            msgBody[index++] = 0x04;
            msgBody[index++] = (byte)(exAnts >> 8 & 0xFF);
            msgBody[index] = (byte)(exAnts & 0XFF);
        }


        /// <summary>
        /// Success only when WriteResult is 0x00; Timeout while rxData is null.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.WriteResult == 0x00)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set { statusCode = value; }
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
            {
            }
            /// <summary>
            /// An empty buffer yields 0x00, which StatusCode reads as Success.
            /// </summary>
            public byte WriteResult
            {
                get
                {
                    byte result = 0x00;
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
            /// <summary>
            /// Bytes 2 and 3 are read big-endian only when the reply has at least four bytes and
            /// byte 1 is 0x01. For example, 01 01 00 20 gives 32; any other reply gives 0.
            /// </summary>
            public ushort WriteFailedAddress
            {
                get
                {
                    ushort add = 0;
                    if (buff.Length >= 4 && buff[1] == 0x01)
                    {
                        add = (ushort)((buff[2] << 8) + buff[3]);
                    }
                    return add;
                }
            }
        }


    }
    // 锁标签
    internal class MsgLockTag : BaseMessage
    {
        public MsgLockTag()
            : base()
        {
        }
        /// <summary>
        /// The body is antenna, lock memory and lock type, then an optional 0x01 select field
        /// (two-byte length plus data) and an optional 0x02 password. There is no block-write
        /// field. bodyLen reserves 3 fixed bytes, 3 plus the select length, and 5 for a four-byte
        /// password.
        /// </summary>
        public MsgLockTag(LockTagParameter param)
            : base()
        {
            int bodyLen = 3;
            if (param.SelectTagParameter != null)
            {
                bodyLen = bodyLen + 3 + param.SelectTagParameter.Length;
            }
            if (param.AccessPassword != null)
            {
                bodyLen += 5;
            }
            int index = 0;
            msgBody = new byte[bodyLen];
            msgBody[0] = (byte)param.Antenna;
            msgBody[1] = (byte)param.LockMemory;
            msgBody[2] = (byte)param.LockType;
            index = 3;
            if (param.SelectTagParameter != null)
            {
                msgBody[index] = 0x01;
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

        // 多天线的锁标签
        public MsgLockTag(LockTagParameter param, ushort exAnts)
            : base()
        {
            // Three more bytes than the single-antenna form, for a trailing 0x03 id and exAnts in
            // big-endian order. In this command 0x03 marks the antenna field.
            int bodyLen = 6;
            if (param.SelectTagParameter != null)
            {
                bodyLen = bodyLen + 3 + param.SelectTagParameter.Length;
            }
            if (param.AccessPassword != null)
            {
                bodyLen += 5;
            }
            int index = 0;
            msgBody = new byte[bodyLen];
            msgBody[0] = (byte)param.Antenna;
            msgBody[1] = (byte)param.LockMemory;
            msgBody[2] = (byte)param.LockType;
            index = 3;
            if (param.SelectTagParameter != null)
            {
                msgBody[index] = 0x01;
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
            msgBody[index++] = 0x03;
            msgBody[index++] = (byte)(exAnts >> 8 & 0xFF);
            msgBody[index] = (byte)(exAnts & 0XFF);
        }
        /// <summary>
        /// The result is read through MsgWriteTag.ReceivedInfo's WriteResult: Success for 0x00,
        /// Failed otherwise, and Timeout while rxData is null.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.WriteResult == 0x00)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set { statusCode = value; }
        }
        /// <summary>
        /// Returns MsgWriteTag.ReceivedInfo, so callers see WriteResult and WriteFailedAddress, not
        /// the LockResult declared below.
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

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }
            /// <summary>
            /// An empty buffer yields 0x00.
            /// </summary>
            public byte LockResult
            {
                get
                {
                    byte result = 0x00;
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }


    }
    // 销毁标签
    internal class MsgKillTag : BaseMessage
    {
        public MsgKillTag()
            : base()
        {
        }
        /// <summary>
        /// The body is the antenna, then the kill password at offsets 1 to 4, then an optional 0x01
        /// select field with a two-byte length. Both bodyLen and index assume a four-byte password.
        /// </summary>
        public MsgKillTag(KillTagParameter param)
            : base()
        {
            int bodyLen = 5;
            if (param.SelectTagParameter != null)
            {
                bodyLen = bodyLen + 3 + param.SelectTagParameter.Length;
            }
            int index = 0;
            msgBody = new byte[bodyLen];
            msgBody[0] = (byte)param.Antenna;
            Array.Copy(param.KillPassword, 0, msgBody, 1, param.KillPassword.Length);
            index = 5;
            if (param.SelectTagParameter != null)
            {
                msgBody[index] = 0x01;
                index++;
                msgBody[index] = (byte)((param.SelectTagParameter.Length >> 8) & 0xff);
                index++;
                msgBody[index] = (byte)(param.SelectTagParameter.Length & 0xff);
                index++;
                Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
                index += param.SelectTagParameter.Length;
            }
        }
        // 多天线的销毁标签
        public MsgKillTag(KillTagParameter param, ushort exAnts)
            : base()
        {
            // Three bytes beyond the single-antenna form, for a trailing 0x02 id and exAnts in
            // big-endian order. In the kill command, the antenna field uses id 0x02.
            int bodyLen = 8;
            if (param.SelectTagParameter != null)
            {
                bodyLen = bodyLen + 3 + param.SelectTagParameter.Length;
            }
            int index = 0;
            msgBody = new byte[bodyLen];
            msgBody[0] = (byte)param.Antenna;
            Array.Copy(param.KillPassword, 0, msgBody, 1, param.KillPassword.Length);
            index = 5;
            if (param.SelectTagParameter != null)
            {
                msgBody[index] = 0x01;
                index++;
                msgBody[index] = (byte)((param.SelectTagParameter.Length >> 8) & 0xff);
                index++;
                msgBody[index] = (byte)(param.SelectTagParameter.Length & 0xff);
                index++;
                Array.Copy(param.SelectTagParameter, 0, msgBody, index, param.SelectTagParameter.Length);
                index += param.SelectTagParameter.Length;
            }
            msgBody[index++] = 0x02;
            msgBody[index++] = (byte)(exAnts >> 8 & 0xFF);
            msgBody[index] = (byte)(exAnts & 0XFF);
        }
        /// <summary>
        /// Success only when KillResult is 0x00; Timeout while rxData is null.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.KillResult == 0x00)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set { statusCode = value; }
        }
        public MsgKillTag.ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new MsgKillTag.ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }
            /// <summary>
            /// An empty buffer yields 0x00, which StatusCode reads as Success.
            /// </summary>
            public byte KillResult
            {
                get
                {
                    byte result = 0x00;
                    if (buff.Length >= 1)
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }


    }
    // 保存EPC基带参数
    internal class MsgEpcBasebandParameterConfig : BaseMessage
    {
        /// <summary>
        /// The body holds one pair per dictionary entry: the parameter's enum value as a byte, then
        /// its setting. Pairs follow the dictionary's enumeration order, so two entries give four
        /// bytes and an empty dictionary gives an empty body.
        /// </summary>
        public MsgEpcBasebandParameterConfig(Dictionary<EpcBasebandParam,byte> paramList)
            : base()
        {
            msgBody = new byte[paramList.Count * 2];
            int index = 0;
            foreach (EpcBasebandParam param in paramList.Keys)
            {
                byte type = (byte)param;
                msgBody[index] = type;
                index++;
                msgBody[index] = paramList[(EpcBasebandParam)type];
                index++;
            }

        }
        /// <summary>
        /// Timeout while rxData is null; otherwise Success only for a first reply byte of 0x00.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                if (ReceivedMessage.ConfigResult == 0x00)
                {
                    statusCode = MsgStatusCode.Success;
                }
                else
                {
                    statusCode = MsgStatusCode.Failed;
                }
                return statusCode;
            }
            set { statusCode = value; }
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
            public ReceivedInfo(byte[] buff) : base(buff)
            {

            }
            /// <summary>
            /// An empty buffer yields 0x00, which reads as Success.
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0x00;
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
