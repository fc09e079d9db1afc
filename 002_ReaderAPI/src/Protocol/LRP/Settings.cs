/*
 * Defines one message class per reader command, in two groups: setting or querying reader
 * parameters, and running inventories and decoding the tag and statistics packets they return.
 * Each constructor fills msgBody, the command's parameter bytes, for sending by BaseMessage. The
 * reply kept in rxData is read back through ReceivedMessage, which strips the framing with
 * Decode.getRxMessageData and wraps the remaining data bytes in a nested ReceivedInfo.
 * ReceivedInfo's properties pick fields out by offset. Configuration commands compare a status
 * byte with 0x10 to choose Success or Failed, query commands that override StatusCode accept any
 * reply as Success, and a missing reply is reported as Timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.LRP
{
    #region Set Modules

    /// <summary>
    /// set the baud rate with the  reader
    /// </summary>
    class ComBaudrateConfig : BaseMessage
    {
        /// <summary>
        /// One-byte body: 115200 baud is sent as 0x04 and 38400 as 0x03. Any other BaudRate value
        /// has no case and leaves the byte at its default 0.
        /// </summary>
        public ComBaudrateConfig(BaudRate baudRate)
        {
            msgBody = new byte[1];
            switch (baudRate)
            {
                case BaudRate.R115200:
                    msgBody[0] = 0x04;
                    break;
                case BaudRate.R38400:
                    msgBody[0] = 0x03;
                    break;
            }
        }

        /// <summary>
        /// With no reply, this returns Timeout without touching statusCode; otherwise the first
        /// data byte decides. Once a reply exists the getter recomputes and overwrites statusCode
        /// on every read, so a value stored through the setter does not survive the next read.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
        /// Getting the data section through Decode.getRxMessageData means a reply frame of five
        /// bytes or fewer, which holds no data, yields null here.
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        /// <summary>
        /// Wraps only the data bytes, so index 0 is the first byte after the command ID, not the
        /// frame header.
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// The first data byte is the run status byte; an empty buffer gives 0, which
            /// StatusCode reports as Failed.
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

    /// <summary>
    /// config the IP param
    /// </summary>
    class IPConfig : BaseMessage
    {
        /// <summary>
        /// The body is whatever IpParameter.getData produces; its length and layout come entirely
        /// from that class.
        /// </summary>
        public IPConfig(ReaderAPI.EntityClass.IpParameter ipParam)
        {
            msgBody = ipParam.getData();
        }

        /// <summary>
        /// Same rule as the other setters: 0x10 in the first data byte is Success, any other value
        /// is Failed, and no reply is Timeout.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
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
    /// query the IP param
    /// </summary>
    class IPQuery : BaseMessage
    {
        public IPQuery()
        {
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
        /// Both IPParam and ConfigResult below read the same data bytes, and which of the two
        /// applies depends on the reply's length.
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// At least 12 data bytes are needed; shorter replies give null, and the bytes are
            /// interpreted by IpParameter.setData.
            /// </summary>
            public ReaderAPI.EntityClass.IpParameter IPParam
            {
                get
                {
                    ReaderAPI.EntityClass.IpParameter ipParam = null;
                    if (buff.Length >= 12)
                    {
                        ipParam = new ReaderAPI.EntityClass.IpParameter();
                        ipParam.setData(buff);
                    }

                    return ipParam;

                }
            }

            /// <summary>
            /// Unlike the set commands this defaults to 0x10, and only a one-byte reply is read as
            /// a status byte. A reply carrying parameters therefore counts as Success, while a lone
            /// byte other than 0x10 counts as Failed.
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0x10;

                    if (buff.Length == 1)
                    {
                        result = buff[0];
                    }

                    return result;
                }
            }

        }
    }

    /// <summary>
    /// config the I/O port output
    /// </summary>
    class GpoConfig : BaseMessage
    {
        /// <param name="port">I/O port(start from 0)</param>
        /// <param name="level">I/O level(start from 0 ) 0-->VCC
        ///                                             1-->GND
        /// </param>
        public GpoConfig(byte port, byte level)
        {
            // The body is the port number followed by the level, two bytes, passed through with no
            // range check on either.
            msgBody = new byte[] { port, level };
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Same first-byte status rule as the other setters, written with an explicit
            /// this.buff.
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0x00;

                    if (this.buff.Length >= 1)
                    {
                        result = this.buff[0];
                    }

                    return result;

                }
            }
        }
    }

    /// <summary>
    /// query the I/O port status
    /// </summary>
    class GpiQuery : BaseMessage
    {
        public GpiQuery()
        { }

        /// <summary>
        /// GpiQuery keeps BaseMessage's StatusCode and exposes only the reply data.
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            /// <summary>
            /// The whole data section is returned unparsed and with no length check, so an empty
            /// reply gives an empty array and callers index it themselves.
            /// </summary>
            public byte[] GpiLevels
            {
                get
                {
                    return buff;
                }
            }
        }
    }

    /// <summary>
    /// set the link profile
    /// </summary>
    class RfLinkProfileConfig : BaseMessage
    {
        public RfLinkProfileConfig(byte profileID)
        {
            // A one-byte body carries the profile ID exactly as given, with no check against the
            // values listed on RfLinkProfileQuery.ProfileID.
            msgBody = new byte[] { profileID };
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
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
    /// query the link profile
    /// </summary>
    class RfLinkProfileQuery : BaseMessage
    {
        public RfLinkProfileQuery()
        { }

        /// <summary>
        /// The reply is decoded through ProfileID; status handling is left to BaseMessage.
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }
            /// <summary>
            /// link profile:
            ///              0x00  ISO18000-6C Profile 0, DRM mode 64-DRM-Off
            ///              0x01  ISO18000-6C Profile 1, DRM mode 64-DRM-Off 80kHz
            ///              0x02  ISO18000-6C Profile 1, DRM mode 64-DRM-Off 100kHz
            ///              0x03  ISO18000-6C Profile 2, DRM mode 64-DRM-Off 100kHz M=4
            ///              0x04  ISO18000-6C Profile 2, DRM mode 64-DRM-Off 40kHz M=2
            ///              0x05  ISO18000-6C Profile 3, DRM mode 64-DRM-On 250kHz M=4
            ///              0x06  ISO18000-6C Profile 1, DRM mode 64-DRM-Off 160kHz
            /// </summary>
            public byte ProfileID
            {
                // Returns the first data byte, or 0 when the data is null or empty, so an empty
                // reply is indistinguishable from profile 0x00.
                get
                {
                    byte profileID = 0;

                    if ((buff != null) && (buff.Length != 0))
                    {
                        profileID = buff[0];
                    }

                    return profileID;
                }
            }
        }
    }

    /// <summary>
    /// Configure delayed inventory extended statistics data flag
    /// </summary>
    class RfLinkProfileDelayConfig : BaseMessage
    {
        /// <param name="delay">The value of total read count msg by second
        ///                     unit : ms
        ///                     range : 0-65535 
        /// </param>
        public RfLinkProfileDelayConfig(int delay)
        {
            // The delay is sent low byte first, so 1000 ms (0x03E8) becomes E8 03. Only the low 16
            // bits of the int survive, so 65536 is sent as 00 00.
            msgBody = new byte[2];
            msgBody[0] = (byte)delay;
            msgBody[1] = (byte)(delay >> 8);
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Here the status comes from the second data byte, not the first as in the other
            /// setters. With fewer than two data bytes the result is 0 and StatusCode reports
            /// Failed.
            /// </summary>
            public byte ConfigResult
            {
                get
                {
                    byte result = 0x00;

                    if (buff.Length >= 2)
                    {
                        result = buff[1];
                    }

                    return result;

                }
            }
        }
    }

    /// <summary>
    /// Configure device address
    /// </summary>
    class ReaderAddressConfig : BaseMessage
    {
        public ReaderAddressConfig(byte address)
        {
            // The one-byte body holds the new address; the address field inherited from
            // MessageFrame, which defaults to 0x01, is not changed by this class.
            msgBody = new byte[] { address };
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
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
    /// Configure working antenna
    /// </summary>
    class WorkAntennaConfig : BaseMessage
    {
        /// <summary>
        /// The parameterless form sends a single 0x00 byte.
        /// </summary>
        public WorkAntennaConfig()
        {
            msgBody = new byte[1];
        }

        /// <summary>
        /// The one-byte body holds the antenna index exactly as given.
        /// </summary>
        public WorkAntennaConfig(byte antenna)
        {
            msgBody = new byte[] { antenna };
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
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
    /// Query working antenna
    /// </summary>
    class WorkAntennaQuery : BaseMessage
    {
        public WorkAntennaQuery()
        { }

        /// <summary>
        /// Any reply at all counts as Success, whatever it contains, and only a missing reply is
        /// Timeout. Decode also hands out this command as its ConnectMessage and DisconnectMessage.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else
                {
                    statusCode = MsgStatusCode.Success;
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Returns the first data byte, or 0 for an empty reply, so an empty reply reads the
            /// same as antenna index 0.
            /// </summary>
            public byte Antenna
            {
                get
                {
                    byte ret = 0;

                    if (buff.Length != 0)
                    {
                        ret = buff[0];
                    }

                    return ret;
                }
            }
        }
    }

    /// <summary>
    /// Query baseband firmware version
    /// </summary>
    class BaseBandVersionQuery : BaseMessage
    {
        public BaseBandVersionQuery()
        { }

        /// <summary>
        /// As with the other queries, the content of the reply does not affect the status.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else
                {
                    statusCode = MsgStatusCode.Success;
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Needs two data bytes: the first is printed in decimal and the second as two
            /// uppercase hex digits, so 1 and 0x0A give "1.0A". Shorter replies give an empty
            /// string.
            /// </summary>
            public string Version
            {
                get
                {
                    string ret = "";

                    if (buff.Length > 1)
                    {
                        ret = string.Format("{0}.{1:X2}", buff[0], buff[1]);
                    }

                    return ret;
                }
            }
        }
    }

    /// <summary>
    /// Configure working antenna power
    /// </summary>
    class PowerConfig : BaseMessage
    {
        /// <summary>
        /// The caller's array is stored by reference as the body, so its length sets the body
        /// length and later changes to that array also change msgBody.
        /// </summary>
        public PowerConfig(byte[] powers)
        {
            msgBody = powers;
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Same first-byte status rule as the other setters, so a reply without data bytes is
            /// reported as Failed.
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

    /// <summary>
    /// Query working antenna power
    /// </summary>
    class PowerQuery : BaseMessage
    {
        public PowerQuery()
        { }

        /// <summary>
        /// Success whenever a reply arrived; the power bytes themselves are not checked.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else
                {
                    statusCode = MsgStatusCode.Success;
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            /// <summary>
            /// Returns the whole data section with no length check; splitting it per antenna is
            /// left to the caller.
            /// </summary>
            public byte[] Power
            {
                get
                {
                    return buff;
                }
            }
        }
    }

    /// <summary>
    /// Query working antenna power
    /// </summary>
    class PowerQuery8Ant : BaseMessage
    {
        /// <summary>
        /// Response handling is the same as PowerQuery's: any reply is Success and Power returns
        /// all the data bytes.
        /// </summary>
        public PowerQuery8Ant()
        { }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else
                {
                    statusCode = MsgStatusCode.Success;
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            public byte[] Power
            {
                get
                {
                    return buff;
                }
            }
        }
    }

    /// <summary>
    /// Configure operation frequency band
    /// </summary>
    class FrequencyConfig : BaseMessage
    {
        /// <summary>
        /// Regional standard implement.  
        /// Message general format
        /// </summary>
        /// <param name="region">Regional code：  
        ///                                     0x01  China 840~845MHz  
        ///                                     0x02  China 920~925MHz  
        ///                                     0x04  USA 902~928MHz  
        ///                                     0x08  EN  865~868MHz 
        ///                                     0x16  China 953.1-956.3MHz  
        ///                                     0x32  China 865~868MHz  
        ///                                     0xFF  Custom phrase: customized frequency band
        ///                                     If the code is 0xFF, the bytes of containing start/end frequencies must be set, 
        ///                                     whereas in general frequency band they are not necessary
        /// </param>
        /// <param name="startFreq">Operation frequency start</param>
        /// <param name="endFreq">Operation frequency end</param>
        public FrequencyConfig(byte region, byte startFreq, byte endFreq)
        {
            // Regional form: three bytes, the region code followed by the start and end values,
            // all sent as given even when the region is not 0xFF.
            msgBody = new byte[3];

            msgBody[0] = region;
            msgBody[1] = startFreq;
            msgBody[2] = endFreq;
        }

        /// <summary>
        /// Custom extend implement.
        /// </summary>
        /// <param name="startFreq">Start frequency, unit:kHz</param>
        /// <param name="FreqSpace">frequency interval number: 
        ///                                                types: in and out frequency band:
        ///                                                       [0x28] -- the frequency interval multiple of 10KHz 
        ///                                                       [0x32] -- the frequency interval multiple of 10KHz 
        ///                                                       In frequency band:
        ///                                                       [0x28] -- the frequency interval multiple of 2.5KHz
        ///                                                       [0x32] -- the frequency interval multiple of 2.5KHz</param>
        /// <param name="FreqQuantity">frequency points</param>
        public FrequencyConfig(int startFreq, byte FreqSpace, byte FreqQuantity)
        {
            // Extended form, six bytes: 0x04, spacing, point count, then the start frequency as
            // three big-endian bytes. 915000 (0x0DF638) becomes 0D F6 38, and bits above the
            // lowest 24 are dropped. The leading 0x04 is the value FrequencyQuery checks to choose
            // this layout when reading a reply.
            msgBody = new byte[6];

            msgBody[0] = 0x04;
            msgBody[1] = FreqSpace;
            msgBody[2] = FreqQuantity;
            msgBody[3] = (byte)((startFreq >> 16) & 0xff);
            msgBody[4] = (byte)((startFreq >> 8) & 0xff);
            msgBody[5] = (byte)((startFreq >> 0) & 0xff);
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else if (this.ReceivedMessage.ConfigResult == 0x10)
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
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
    /// Query operation frequency band
    /// </summary>
    class FrequencyQuery : BaseMessage
    {
        /// <summary>
        /// Query regional band.
        /// Message general format
        /// </summary>
        public FrequencyQuery()
        { }

        /// <summary>
        /// Any reply counts as Success; the properties below decide how its bytes are read.
        /// </summary>
        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                {
                    return MsgStatusCode.Timeout;
                }
                else
                {
                    statusCode = MsgStatusCode.Success;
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
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            public byte FrequencyBand
            {
                get
                {
                    // Defaults to 0x04 when the reply is null or empty, which is the value that
                    // selects the extended layout in the other properties.
                    byte ret = 0x04;

                    if ((buff != null) && (buff.Length != 0))
                    {
                        ret = buff[0];
                    }

                    return ret;
                }
            }
            /// <summary>
            /// Read only when the first byte is not 0x04, meaning the three-byte regional layout.
            /// An extended reply, or one with fewer than two bytes, gives 0xFF.
            /// </summary>
            public byte StartFreqIndex
            {
                get
                {
                    byte ret = 0xff;

                    if (((buff != null) && (buff[0] != 0x04)) && (buff.Length > 1))
                    {
                        ret = buff[1];
                    }

                    return ret;
                }
            }
            /// <summary>
            /// Third byte of a regional-layout reply, or 0xFF for an extended reply or one with
            /// fewer than three bytes.
            /// </summary>
            public byte EndFreqIndex
            {
                get
                {
                    byte ret = 0xff;

                    if (((buff != null) && (buff[0] != 0x04)) && (buff.Length > 2))
                    {
                        ret = buff[2];
                    }

                    return ret;
                }
            }
            /// <summary>
            /// Read only from the 0x04 layout that the six-byte FrequencyConfig constructor writes;
            /// regional replies give 0.
            /// </summary>
            public byte FreqSpace
            {
                get
                {
                    byte ret = 0;

                    if (((buff != null) && (buff[0] == 0x04)) && (buff.Length > 1))
                    {
                        ret = buff[1];
                    }

                    return ret;
                }
            }
            /// <summary>
            /// Third byte of an extended reply, the number of frequency points, or 0 otherwise.
            /// </summary>
            public byte FreqQuantity
            {
                get
                {
                    byte ret = 0;

                    if (((buff != null) && (buff[0] == 0x04)) && (buff.Length > 2))
                    {
                        ret = buff[2];
                    }

                    return ret;
                }
            }
            /// <summary>
            /// Rebuilds the 24-bit big-endian value from bytes 3 to 5 of a 0x04 reply, so 0D F6 38
            /// gives 915000. At least six data bytes are needed, otherwise the result is 0.
            /// </summary>
            public int StartFreq
            {
                get
                {
                    int ret = 0;

                    if (((buff != null) && (buff[0] == 0x04)) && (buff.Length > 5))
                    {
                        ret = (buff[3] << 16) + (buff[4] << 8) + buff[5];
                    }

                    return ret;
                }
            }
        }
    }
    #endregion

    #region Inventory Modules

    /// <summary>
    /// The inventory cmd sending to the reader to perform an inventory operation.
    /// According to the follow subclasses to parse the response.
    /// </summary>
    class RealTimeInventory : BaseMessage
    {
        /// <summary>
        /// Real-time inventory
        /// </summary>
        public RealTimeInventory()
        {
            // The default body is the single byte 0x01; the other constructor lets the caller
            // choose 0x00 or another count.
            msgBody = new byte[] { 0x01 };
        }

        /// <summary>
        /// Real-time inventory
        /// </summary>
        /// <param name="repeat">Execution number : 0x00-Inventory operation until stopped
        ///                                         other values-Execute inventory operation repeatedly
        /// </param>
        public RealTimeInventory(byte repeat)
        {
            msgBody = new byte[] { repeat };
        }

        #region recv processing
        ///<summary>
        ///Get message which receive the reader response
        ///</summary>
        public RealTimeInventory.ReceivedInfo ReceivedMessage
        {
            // The same ReceivedInfo serves both tag packets and the seven-byte statistics packet.
            // Nothing here checks which kind it holds, so the caller picks the properties that
            // fit.
            get
            {
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new RealTimeInventory.ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Get the label corresponds to the available antenna
            /// 0x00：Antenna 1 
            ///0x01：Antenna 2
            ///0x02：Antenna 3
            ///0x03：Antenna 4
            ///0x04：Antenna 5
            ///0x05：Antenna 6
            ///0x06：Antenna 7
            ///0x07：Antenna 8
            /// </summary>
            public byte Antenna
            {
                // The low two bits of the first data byte give antenna 0 to 3, and the top bit of
                // the last byte adds 4 to reach 4 to 7. For a first byte of 0x02 and a last byte
                // of 0xC5 the result is 6.
                get
                {
                    byte ant = 0;

                    if (buff.Length >= 1)
                    {
                        ant = (byte)(buff[0] & 0x03);
                    }

                    if ((buff[buff.Length - 1] & 0x80) != 0)
                    {
                        ant += 0x04;
                    }

                    return ant;
                }
            }

            /// <summary>
            /// Get the label ID
            /// </summary>
            public byte[] EPC
            {
                // The three leading bytes and the final byte are skipped, so a 16-byte reply
                // yields a 12-byte EPC from offsets 3 to 14. Four bytes or fewer give null.
                get
                {
                    byte[] epcID = null;
                    if (buff.Length > 4)
                    {
                        int epcLen = (buff.Length - 4);

                        epcID = new byte[epcLen];
                        Array.Copy(buff, 3, epcID, 0, epcLen);
                    }

                    return epcID;
                }
            }

            /// <summary>
            /// Get the label RSSI
            /// </summary>
            public int RSSI
            {
                // The low seven bits of the last byte index VALLEZO.RSSIDictionary.List; its top
                // bit belongs to Antenna. A last byte of 0xC5 looks up entry 0x45 (69).
                get
                {
                    byte rssiValue = (byte)(buff[buff.Length - 1] & 0x7f);

                    return VALLEZO.RSSIDictionary.List[rssiValue];
                }
            }

            /// <summary>
            /// Get the Read Rate
            /// </summary>
            public ushort ReadRate
            {
                // Only a reply of exactly seven data bytes is read as statistics. Bytes 1 and 2
                // form a big-endian count, so 01 2C gives 300; any other length gives 0.
                get
                {
                    ushort rate = 0;
                    //正确返回
                    if (buff.Length == 7)
                    {
                        rate = (ushort)(buff[1] << 8);
                        rate += buff[2];

                    }

                    return rate;
                }
            }

            /// <summary>
            /// Get the total count of tag(s) read
            /// </summary>
            public uint TotalRead
            {
                // Any length other than seven gives 0, so a zero total and a tag packet look alike
                // to the caller.
                get
                {
                    // Bytes 3 to 6 form a 32-bit big-endian value.
                    uint total = 0;
                    //正确返回
                    if (buff.Length == 7)
                    {
                        total = (uint)buff[3] << 24;
                        total += (uint)buff[4] << 16;
                        total += (uint)buff[5] << 8;
                        total += buff[6];

                    }

                    return total;
                }
            }
        }
        #endregion
    }


    /// <summary>
    /// Sends session, target and repeat count as a three-byte body. Replies are decoded with
    /// RealTimeInventory's antenna and RSSI rules, but the EPC length is taken from a byte in the
    /// reply and -1 marks absent statistics.
    /// </summary>
    class CustomizedSessionTargetInventory : BaseMessage
    {
        /// <summary>
        /// The session and target inventory.
        /// </summary>
        public CustomizedSessionTargetInventory()
        {
            // The parameterless form sends three zero bytes for session, target and repeat.
            msgBody = new byte[3];
        }

        /// <summary>
        /// The session and target inventory.
        /// </summary>
        /// <param name="session">Serial Number of session：
        ///             S0 
        ///             S1
        ///             S2
        ///             S3
        /// </param>
        /// <param name="target">Target Type of use： 
        ///             A
        ///             B 
        ///             Both of a and B(Only can be S0)
        /// </param>
        /// <param name="repeat">Execution number : 0x00-Inventory operation until stopped
        ///                                         other values-Execute inventory operation repeatedly
        /// </param>
        public CustomizedSessionTargetInventory(byte session, byte target, byte repeat)
        {
            msgBody = new byte[3];

            // The order of the three bytes is fixed: session, then target, then repeat count.
            msgBody[0] = session;
            msgBody[1] = target;
            msgBody[2] = repeat;
        }

        #region recv processing
        ///<summary>
        ///Get message which receive the reader response
        ///</summary>
        public CustomizedSessionTargetInventory.ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new CustomizedSessionTargetInventory.ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Get the label corresponds to the available antenna
            /// 0x00：Antenna 1 
            ///0x01：Antenna 2
            ///0x02：Antenna 3
            ///0x03：Antenna 4
            ///0x04：Antenna 5
            ///0x05：Antenna 6
            ///0x06：Antenna 7
            ///0x07：Antenna 8
            /// </summary>
            public byte Antenna
            {
                get
                {
                    byte ant = 0;

                    if (buff.Length >= 1)
                    {
                        ant = (byte)(buff[0] & 0x03);
                    }

                    if ((buff[buff.Length - 1] & 0x80) != 0)
                    {
                        ant += 0x04;
                    }

                    return ant;
                }
            }
            /// <summary>
            /// Get the label ID 
            /// </summary>
            public byte[] EPC
            {
                // Null unless the reply has more than five data bytes.
                get
                {
                    byte[] epcID = null;
                    if (buff.Length > 5)
                    {
                        // Integer division sets the EPC size from buff[1]: 0x30 (48) gives 48 / 8
                        // * 2 = 12 bytes, and 0x34 (52) also gives 12 because the remainder is
                        // dropped.
                        int epcLen = (buff[1] / 8 * 2);

                        epcID = new byte[epcLen];
                        Array.Copy(buff, 3, epcID, 0, epcLen);
                    }

                    return epcID;
                }
            }

            /// <summary>
            /// Get the label RSSI
            /// </summary>
            public int RSSI
            {
                get
                {
                    byte rssiValue = (byte)(buff[buff.Length - 1] & 0x7f);

                    return VALLEZO.RSSIDictionary.List[rssiValue];
                }
            }

            /// <summary>
            /// Get the Read Rate
            /// </summary>
            public int ReadRate
            {
                get
                {
                    // -1 marks a reply that is not the seven-byte statistics packet, so callers
                    // can tell it apart from a real rate of 0.
                    int rate = -1;
                    //正确返回
                    if (buff.Length == 7)
                    {
                        rate = (ushort)(buff[1] << 8);
                        rate += buff[2];

                    }

                    return rate;
                }
            }

            /// <summary>
            /// Get the total count of tag(s) read
            /// </summary>
            public int TotalRead
            {
                get
                {
                    int total = -1;
                    //正确返回
                    if (buff.Length == 7)
                    {
                        // Computed in int, so a total whose top byte is 0x80 or higher comes out
                        // negative; 80 00 00 00 gives -2147483648.
                        total = (buff[3] << 24) + (buff[4] << 16) + (buff[5] << 8) + buff[6];

                    }

                    return total;
                }
            }

            /// <summary>
            /// Get the error code
            /// </summary>
            public byte ErrCode
            {
                get
                {
                    // Defaults to 0x10, and only a one-byte reply is read as an error code, so tag
                    // and statistics packets report 0x10.
                    byte errCode = 0x10;
                    //正确返回
                    if (buff.Length == 1)
                    {
                        errCode = buff[0];
                    }

                    return errCode;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// An inventory label package
    /// </summary>
    class RxdRealTimeInventory : BaseMessage
    {

        public RxdRealTimeInventory()
        {
        }

        #region recv processing
        ///<summary>
        ///Get message which receive the reader response
        ///</summary>
        public RxdRealTimeInventory.ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new RxdRealTimeInventory.ReceivedInfo(rsvFromHost);
            }
        }

        /// <summary>
        /// This packet has no statistics fields, only EPC, antenna and RSSI.
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Get the label ID
            /// </summary>
            public byte[] EPC
            {
                get
                {
                    byte[] epcID = null;
                    // Same slicing as RealTimeInventory.EPC: offsets 3 up to the second-to-last
                    // byte.
                    if (buff.Length > 4)
                    {
                        int epcLen = (buff.Length - 4);

                        epcID = new byte[epcLen];
                        Array.Copy(buff, 3, epcID, 0, epcLen);
                    }

                    return epcID;
                }
            }

            /// <summary>
            /// Get the label corresponds to the available antenna
            /// </summary>
            public byte Antenna
            {
                // Only the low two bits of the first byte are used, giving 0 to 3; unlike
                // RealTimeInventory, the top bit of the last byte is not added.
                get
                {
                    byte ant = 0;

                    if (buff.Length >= 1)
                    {
                        ant = (byte)(buff[0] & 0x03);
                    }

                    return ant;
                }
            }

            /// <summary>
            /// Get the label RSSI
            /// </summary>
            public int RSSI
            {
                get
                {
                    // The whole last byte is the lookup index, with no 0x7F mask, so values of
                    // 0x80 and above index further into VALLEZO.RSSIDictionary.List than the
                    // masked readers do.
                    byte rssiValue = buff[buff.Length - 1];

                    return VALLEZO.RSSIDictionary.List[rssiValue];
                }
            }

        }
        #endregion
    }

    /// <summary>
    /// Extended statistical data of inventory.
    /// </summary>
    class RxdRealTimeInventoryStat : BaseMessage
    {
        public RxdRealTimeInventoryStat()
        { }

        #region recv processing
        ///<summary>
        ///Get message which receive the reader response
        ///</summary>
        public RxdRealTimeInventoryStat.ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new RxdRealTimeInventoryStat.ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Get the label corresponds to the available antenna
            /// </summary>
            public byte Antenna
            {
                // The whole first byte is returned, not masked to two bits as in the tag packets.
                get
                {
                    byte ant = 0;

                    if (buff.Length >= 1)
                    {
                        ant = buff[0];
                    }

                    return ant;
                }
            }

            /// <summary>
            /// Get the Read Rate
            /// </summary>
            public ushort ReadRate
            {
                get
                {
                    ushort rate = 0;

                    // Needs only three bytes here, whereas RealTimeInventory reads statistics only
                    // from exactly seven; 01 2C gives 300.
                    if (buff.Length >= 3)
                    {
                        rate = (ushort)(buff[1] << 8);
                        rate += buff[2];
                    }

                    return rate;
                }
            }

            /// <summary>
            /// Get the total count of tag(s) read
            /// </summary>
            public uint TotalRead
            {
                get
                {
                    uint total = 0;

                    // At least seven bytes are needed; the value is big-endian in bytes 3 to 6 and
                    // unsigned, so 00 00 01 00 gives 256.
                    if (buff.Length >= 7)
                    {
                        total = (uint)buff[3] << 24;
                        total += (uint)buff[4] << 16;
                        total += (uint)buff[5] << 8;
                        total += buff[6];
                    }

                    return total;
                }
            }


        }
        #endregion
    }

    /// <summary>
    /// An inventory error code package
    /// </summary>
    class RxdRealTimeInventoryError : BaseMessage
    {
        public RxdRealTimeInventoryError()
        {
            
        }

        #region recv processing
        ///<summary>
        ///Get message which receive the reader response
        ///</summary>
        public RxdRealTimeInventoryError.ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] rsvFromHost = Decode.getRxMessageData(rxData);

                if (rsvFromHost == null)
                    return null;

                return new RxdRealTimeInventoryError.ReceivedInfo(rsvFromHost);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }

            /// <summary>
            /// Returns the first data byte, or 0 when empty. Unlike
            /// CustomizedSessionTargetInventory.ErrCode, the default is 0 rather than 0x10 and any
            /// length is accepted.
            /// </summary>
            public byte ErrCode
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
        #endregion
    }
    #endregion
}
