/*
 * Holds the fields shared by every outgoing frame, and defines the concrete commands sent to the
 * module. MessageFrame supplies the fixed head, type and version bytes, plus msgType, msgBody and
 * crc, which GreetMessage and BaseMessage read when building a frame. SearchModule is built on
 * GreetMessage's short header; every other command here uses BaseMessage. In the BaseMessage
 * commands, a nested ReceivedInfo wraps the reply body taken by Decode.getRxMessageData. Its first
 * byte is the result code, and the remaining bytes are exposed as ASCII text, a raw byte copy or
 * small fields. All of them except StopRead and GetFreqChannel override StatusCode to judge the
 * reply by that result byte.
 */
using ReaderAPI.Core;
using System;
using System.Text;

namespace ReaderAPI.Protocol.VALLEZO
{
    /// <summary>
    /// Carries state only; the frame builders in GreetMessage and BaseMessage read these fields,
    /// and the constructors of those bases fill msgType.
    /// </summary>
    internal abstract class MessageFrame
    {
        /// <summary>
        /// HEAD
        /// </summary>
        protected Byte head = 0x55;
        /// <summary>
        /// 地址：0x01
        /// </summary>
        protected Byte type = 0x01;
        /// <summary>
        /// VER 
        /// </summary>
        protected Byte version = 0x20;
        /// <summary>
        /// 长度
        /// 指MSG TYPE+Message Body的字节数之和
        /// </summary>
        protected UInt16 msgLength;
        /// <summary>
        /// Filled from the class name by the base constructors; 0 when the name is not in
        /// MessageType.msgClass. Only the low 16 bits are written into a frame.
        /// </summary>
        protected UInt32 msgType;
        /// <summary>
        /// A null body counts as empty when a frame is built. Commands with parameters set it in
        /// their constructor, as GetPowerInfo does.
        /// </summary>
        protected byte[] msgBody;
        /// <summary>
        /// 校验数据
        /// 指MSG TYPE和Message Body 的内容进行CRC16运算后的结果， 运算种子为0x0000
        /// </summary>
        protected UInt16 crc;
    }

    /// <summary>
    /// s上位机发送询问模块指令，一发一收
    /// 14:模块上电之后，上位机应的询问模块，如果自动模块的响应消息中状态码返回成功，
    /// 模块已进入主机控制模式，上位机询问指令交互过程结束，之后如有发送设置数据指令，
    /// 模块将会回复设置成功或者是错误码。
    /// 15:、上位机接收到模块的响应消息，如果状态码为成功，认为主机控制模式成功建立，
    /// 以之后交互过程中则不再发送测距过程指令的报文。
    /// 16:如果接收到的模块响应消息中的状态码是错误状态码，
    /// 则认为建立主机控制模式失败，需要按照上述步骤重新发送测距过程指令才能建立连接，否则指令将不会生效。
    /// </summary>
    internal class SearchModule : GreetMessage
    {
        /// <summary>
        /// No body is set, so the transmitted frame is the seven-byte minimum, with length field 2.
        /// </summary>
        public SearchModule()
        {
        }

        /// <summary>
        /// 数据区：模块自身状态数据，长度为几个字节，携带可用的状态数据指示。
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            // This hides GreetMessage.ReceivedMessage. For the seven-byte reply that
            // GreetMessage.StatusCode counts as success, getRxMessageData returns null, so this
            // returns null.
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        /// <summary>
        /// Adds nothing to Core.ReceivedInfo; it only gives the raw body a type scoped to this
        /// command.
        /// </summary>
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }
        }
    }

    /// <summary>
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class GetProductModel : BaseMessage
    {
        /// <summary>
        /// No body, so the frame is nine bytes with length field 4; the class name alone selects
        /// the command code.
        /// </summary>
        public GetProductModel()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // A missing reply returns Timeout without storing it. Otherwise the first body byte
            // decides: 0 stores Success, anything else stores Failed. A nine-byte reply has an
            // empty body, its ConfigResult is 0, and so it reports Success.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                // Cuts the body out between the seven-byte header and the two CRC bytes, then
                // wraps it for the typed accessors below.
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }
            /// <summary>
            /// 数据区：模块型号，ASCII字符表示。
            /// </summary>
            public string productModel
            {
                // Skips the leading result byte and decodes the rest as ASCII; for example, body
                // {0x00, 0x41, 0x42} gives "AB". A body of one byte or less gives "".
                get
                {
                    string str = "";
                    if (this.buff.Length > 1)
                    {
                        //去掉第一个配置参数字节
                        str = Encoding.ASCII.GetString(buff, 1, buff.Length - 1);
                    }
                    return str;
                }
            }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                // Reads the first body byte; an empty body gives 0, which StatusCode counts as
                // Success.
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }
        }
    }

    /// <summary>
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class GetSoftVersion : BaseMessage
    {
        /// <summary>
        /// Same request and reply shape as GetProductModel; only the class name, and so the command
        /// code, differs.
        /// </summary>
        public GetSoftVersion()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // Same rule as GetProductModel.StatusCode: no reply means Timeout, and the first body
            // byte chooses Success or Failed.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                // The body excludes header and CRC, so the result byte comes first.
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }
            /// <summary>
            /// 数据区：软件版本号，ASCII字符表示。
            /// </summary>
            public string softVersion
            {
                // Version text after the result byte, decoded as ASCII; "" when the body has no
                // bytes beyond the result byte.
                get
                {
                    string str = "";
                    if (this.buff.Length > 1)
                    {
                        //去掉第一个配置参数字节
                        str = Encoding.ASCII.GetString(buff, 1, buff.Length - 1);
                    }
                    return str;
                }
            }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }
        }
    }
    /// <summary>
    /// 查询模块硬件版本号
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class GetHardVersion : BaseMessage
    {
        /// <summary>
        /// Empty-body request; the reply body is a result byte followed by ASCII text.
        /// </summary>
        public GetHardVersion()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }
            /// <summary>
            /// 数据区：硬件版本号，ASCII字符表示。
            /// </summary>
            public string hardVersion
            {
                // ASCII text after the result byte, as in GetSoftVersion.
                get
                {
                    string str = "";
                    if (this.buff.Length > 1)
                    {
                        //去掉第一个配置参数字节
                        str = Encoding.ASCII.GetString(buff, 1, buff.Length - 1);
                    }
                    return str;
                }
            }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0x10;
                    if (this.buff.Length > 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }
        }
    }

    /// <summary>
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class GetSerialNumber : BaseMessage
    {
        /// <summary>
        /// Empty-body request; the reply carries a result byte followed by ASCII text.
        /// </summary>
        public GetSerialNumber()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // Same rule as the other commands: Timeout without a reply, else Success only when the
            // result byte is 0.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }
            /// <summary>
            /// 数据区：模块序列号，ASCII字符表示。
            /// </summary>
            public string comStr
            {
                // The ASCII text that follows the result byte; "" when nothing follows it.
                get
                {
                    string str = "";
                    if (this.buff.Length > 1)
                    {
                        //去掉第一个配置参数字节
                        str = Encoding.ASCII.GetString(buff, 1, buff.Length - 1);
                    }
                    return str;
                }
            }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    // An empty body gives 0, so a reply carrying no data bytes counts as Success.
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }
        }
    }

    /// <summary>
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class StopRead : BaseMessage
    {
        /// <summary>
        /// No StatusCode override, so BaseMessage's rule applies: it reads rxData[7], the same
        /// result byte, but only for replies longer than eight bytes. Shorter replies keep the
        /// stored status.
        /// </summary>
        public StopRead()
        {
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                // StatusCode does not read this here; it is offered to callers that hold the typed
                // reply.
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }
        }
    }

    /// <summary>
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class FactoryReset : BaseMessage
    {
        /// <summary>
        /// Empty-body request; only the result byte of the reply is interpreted.
        /// </summary>
        public FactoryReset()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // Timeout when there is no reply; otherwise 0 in the result byte means Success and any
            // other value means Failed.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }
        }
    }

    /// <summary>
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class ReStart : BaseMessage
    {
        /// <summary>
        /// Empty-body request; only the result byte of the reply is interpreted.
        /// </summary>
        public ReStart()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // The same result-byte rule as FactoryReset.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }
        }
    }

    /// <summary>
    /// Like StopRead, this has no StatusCode override, so BaseMessage's length-guarded test of
    /// rxData[7] applies.
    /// </summary>
    internal class GetFreqChannel : BaseMessage
    {
        public GetFreqChannel()
        {
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }

            /// <summary>
            /// Channel reported as ASCII text after the result byte; "" when the body is one byte
            /// or shorter.
            /// </summary>
            public string channel
            {
                get
                {
                    string str = "";
                    if (this.buff.Length > 1)
                    {
                        //去掉第一个配置参数字节
                        str = Encoding.ASCII.GetString(buff, 1, buff.Length - 1);
                    }
                    return str;
                }
            }
        }
    }

    /// <summary>
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class GetFreqPoint : BaseMessage
    {
        /// <summary>
        /// Empty-body request; the reply payload after the result byte is returned as raw bytes.
        /// </summary>
        public GetFreqPoint()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // Timeout without a reply; otherwise the result byte picks Success or Failed.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }

            /// <summary>
            /// A new copy of every byte after the result byte on each read; for example, {0x00,
            /// 0x12, 0x34} gives {0x12, 0x34}. Null when the body is one byte or shorter.
            /// </summary>
            public byte[] freqPoint
            {
                get
                {
                    byte[] ret = null;
                    if (this.buff.Length > 1)
                    {
                        ret = new byte[buff.Length - 1];
                        Array.Copy(this.buff, 1, ret, 0, ret.Length);
                    }
                    return ret;
                }
            }
        }
    }
    /// <summary>
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class GetPowerLevel : BaseMessage
    {
        /// <summary>
        /// Empty-body request; the payload after the result byte comes back as raw bytes.
        /// </summary>
        public GetPowerLevel()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // Same result-byte rule as the other commands.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }

            /// <summary>
            /// Copies the bytes after the result byte into a new array, or returns null when there
            /// are none.
            /// </summary>
            public byte[] powerLevel
            {
                get
                {
                    byte[] ret = null;
                    if (this.buff.Length > 1)
                    {
                        ret = new byte[buff.Length - 1];
                        Array.Copy(this.buff, 1, ret, 0, ret.Length);
                    }
                    return ret;
                }
            }
        }
    }

    /// <summary>
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class GetPowerInfo : BaseMessage
    {
        /// <summary>
        /// Without a port the body stays null, and the frame is the nine-byte minimum.
        /// </summary>
        public GetPowerInfo()
        {
        }
        /// <summary>
        /// The port number is the whole body, so the frame grows to ten bytes and the length field
        /// becomes 5.
        /// </summary>
        public GetPowerInfo(byte portnum)
        {
            this.msgBody = new byte[] { portnum };
        }
        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // Same result-byte rule; a reply with no body reports Success because ConfigResult
            // falls back to 0.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }

            /// <summary>
            /// Raw payload after the result byte as a new array; null when the body holds only the
            /// result byte.
            /// </summary>
            public byte[] Powers
            {
                get
                {
                    byte[] ret = null;
                    if (this.buff.Length > 1)
                    {
                        ret = new byte[buff.Length - 1];
                        Array.Copy(this.buff, 1, ret, 0, ret.Length);
                    }
                    return ret;
                }
            }
        }
    }
    /// <summary>
    /// 51:上位机主动发起控制消息，模块回复确认消息。
    /// </summary>
    internal class GetAntEnable : BaseMessage
    {
        /// <summary>
        /// Empty-body request; the payload after the result byte is returned as raw bytes.
        /// </summary>
        public GetAntEnable()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // Same result-byte rule as the other commands.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }

            /// <summary>
            /// New copy of the bytes after the result byte; null when none follow it.
            /// </summary>
            public byte[] Ants
            {
                get
                {
                    byte[] ret = null;
                    if (this.buff.Length > 1)
                    {
                        ret = new byte[buff.Length - 1];
                        Array.Copy(this.buff, 1, ret, 0, ret.Length);
                    }
                    return ret;
                }
            }
        }
    }

    /// <summary>
    /// Empty-body request; the reply carries a flag byte and a 16-bit value after the result byte.
    /// </summary>
    internal class GetRSSISwitch : BaseMessage
    {
        public GetRSSISwitch()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // Same result-byte rule as the other commands.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }

            /// <summary>
            /// True only when body byte 1 equals exactly 1; any other value, or a body too short to
            /// hold it, gives false.
            /// </summary>
            public bool isEnable
            {
                get
                {
                    bool v = false;
                    if (buff.Length > 1)
                    {
                        v = (buff[1] == 1);
                    }
                    return v;
                }
            }

            /// <summary>
            /// Big-endian 16-bit value from body bytes 2 and 3; for example, {0x00, 0x01, 0x01,
            /// 0x2C} gives 300. Bodies shorter than four bytes give 0.
            /// </summary>
            public UInt16 RSSI
            {
                get
                {
                    UInt16 v = 0;
                    if (buff.Length > 3)
                    {
                        v = (UInt16)((buff[2] << 8) + buff[3]);
                    }
                    return v;
                }
            }
        }
    }

    /// <summary>
    /// Empty-body request; the reply's mode is the byte after the result byte.
    /// </summary>
    internal class GetInventoryMode : BaseMessage
    {
        public GetInventoryMode()
        {
        }

        /// <summary>
        /// 错误消息: 操作成功:成功;操作失败:由于具体指令而异;操作超时:失败:响应超时;
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            // Same result-byte rule as the other commands.
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;
                if (this.ReceivedMessage.ConfigResult == 0)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set { statusCode = value; }
        }

        /// <summary>
        /// 模块获取的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] msgData = Decode.getRxMessageData(rxData);
                if (msgData == null)
                    return null;
                return new ReceivedInfo(msgData);
            }
        }
        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            /// <summary>
            /// 模块配置结果：0无错误；1有错误
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte val = 0;
                    if (this.buff.Length >= 1)
                    {
                        val = this.buff[0];
                    }
                    return val;
                }
            }

             

            /// <summary>
            /// Body byte 1 widened to int; 0 when the body holds only the result byte, so a missing
            /// mode and mode 0 look the same.
            /// </summary>
            public int inventoryMode
            {
                get
                {
                    int v = 0;
                    if (buff.Length > 1)
                    {
                        v = buff[1];
                    }
                    return v;
                }
            }
        }
    }
}
