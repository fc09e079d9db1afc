using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// Passthrough (B0) wraps a complete sub-protocol frame. Body layout: byte 0 is the protocol
    /// code, byte 1 is the module address, bytes 2 and 3 stay zero, and the sub-frame starts at
    /// byte 4.
    /// </summary>
    internal class Gate_PassingMessages:BaseMessage
    {
        IMessage msg = null;
        public Gate_PassingMessages() {}
        /// <summary>
        /// Message Type B0: Passthrough messages 
        /// </summary>
        /// <param name="mType">Type of passthrough message.
        /// 0x00 - passthrough GXP message
        /// 0x01 - passthrough CRP message
        /// 0x02 - passthrough LRP message
        /// 0x03 - passthrough RRP message</param>
        /// <param name="mAddr">Address of the equipment.
        /// When used in a Gate system -01 ~ 24 represent for sub modules.
        /// Invalid value when in a single module system.
        /// 255 means broadcast to all devices</param>
        /// <param name="mMsgFrame">Message to be sent, whose frame should be
        /// built before send.</param>
        public Gate_PassingMessages(ProtocolVersion mType, byte mAddr, byte[] mMsgFrame)
        {
            int len = 4;
            if (mMsgFrame != null)
            {
                len += mMsgFrame.Length;
            }
            msgBody = new byte[len];
            // GXP, or any version other than CRP, LRP or RRP, leaves byte 0 as 0x00, which MType
            // reads back as GXP.
            switch (mType)
            {
                case ProtocolVersion.CRP:
                    msgBody[0] = 0x01;
                    break;
                case ProtocolVersion.LRP:
                    msgBody[0] = 0x02;
                    break;
                case ProtocolVersion.RRP:
                    msgBody[0] = 0x03;
                    break;
            }
            msgBody[1] = mAddr;
            if (mMsgFrame != null)
            {
                Array.Copy(mMsgFrame, 0, msgBody, 4, mMsgFrame.Length);
            }
        }
        /// <param name="mType">Type of passthrough message.
        /// 0x00 - passthrough GXP message
        /// 0x01 - passthrough CRP message
        /// 0x02 - passthrough LRP message
        /// 0x03 - passthrough RRP message</param>
        /// <param name="mAddr">Address of the equipment.
        /// When used in a Gate system -01 ~ 24 represent for sub modules.
        /// Invalid value when in a single module system.
        /// 255 means broadcast to all devices</param>
        /// <param name="subMsg">Message to be sent.</param>
        public Gate_PassingMessages(ProtocolVersion mType, byte mAddr, IMessage subMsg)
        {
            msg = subMsg;
            int len = 4;
            byte[] mMsgFrame = null;
            if (msg != null)
            {
                // The sub-frame is built at construction, so changes to subMsg made afterwards are
                // not included.
                mMsgFrame = msg.TransmitterData;
                len += mMsgFrame.Length;
            }
            msgBody = new byte[len];
            switch (mType)
            {
                case ProtocolVersion.CRP:
                    msgBody[0] = 0x01;
                    break;
                case ProtocolVersion.LRP:
                    msgBody[0] = 0x02;
                    break;
                case ProtocolVersion.RRP:
                    msgBody[0] = 0x03;
                    break;
            }
            msgBody[1] = mAddr;
            if (mMsgFrame != null)
            {
                Array.Copy(mMsgFrame, 0, msgBody, 4, mMsgFrame.Length);
            }
            // Handlers are attached only in this constructor. Instances built from a raw frame run
            // no pre- or post-send steps.
            this.OnExecuted += new EventHandler(PassingMessages_OnExecuted);
            this.OnExecuting += new EventHandler(PassingMessages_OnExecuting);
        }

        /// <summary>
        /// Before an LRP write, the working antenna is set and, when write data is present, an EPC
        /// match is configured through module 1. Before an LRP read, the working antenna is set to
        /// 0xFF.
        /// </summary>
        void PassingMessages_OnExecuting(object sender, EventArgs e)
        {
            if (msg is ReaderAPI.Protocol.LRP.WriteTag)
            {
                Reader copyReader = (Reader)sender;
                byte antennaID = 0;
                // The checks run in ascending order, so the highest set bit decides. A mask of
                // 0x05 selects antenna 2.
                if (((msg as ReaderAPI.Protocol.LRP.WriteTag).writeParam.Antenna & 1) > 0)
                {
                    antennaID = 0;
                }
                if (((msg as ReaderAPI.Protocol.LRP.WriteTag).writeParam.Antenna & 2) > 0)
                {
                    antennaID = 1;
                }
                if (((msg as ReaderAPI.Protocol.LRP.WriteTag).writeParam.Antenna & 4) > 0)
                {
                    antennaID = 2;
                }
                if (((msg as ReaderAPI.Protocol.LRP.WriteTag).writeParam.Antenna & 8) > 0)
                {
                    antennaID = 3;
                }
                if (((msg as ReaderAPI.Protocol.LRP.WriteTag).writeParam.Antenna & 16) > 0)
                {
                    antennaID = 4;
                }
                if (((msg as ReaderAPI.Protocol.LRP.WriteTag).writeParam.Antenna & 32) > 0)
                {
                    antennaID = 5;
                }
                if (((msg as ReaderAPI.Protocol.LRP.WriteTag).writeParam.Antenna & 64) > 0)
                {
                    antennaID = 6;
                }
                if (((msg as ReaderAPI.Protocol.LRP.WriteTag).writeParam.Antenna & 128) > 0)
                {
                    antennaID = 7;
                }
                ReaderAPI.Protocol.LRP.WorkAntennaConfig msg_watch = new ReaderAPI.Protocol.LRP.WorkAntennaConfig(antennaID);
                Gate_PassingMessages passMsg = new Gate_PassingMessages(ProtocolVersion.LRP, 0x01, msg_watch);
                // The EPC match is configured only if the antenna change was sent successfully.
                if (copyReader.Send(passMsg))
                {
                    byte[] writeData = (msg as ReaderAPI.Protocol.LRP.WriteTag).writeParam.WriteData;
                    if (writeData.Length != 0)
                    {
                        ReaderAPI.Protocol.LRP.EpcMatchConfig epcMatch_Write = new ReaderAPI.Protocol.LRP.EpcMatchConfig(0, writeData);
                        Gate_PassingMessages cb = new Gate_PassingMessages(ProtocolVersion.LRP, 1, epcMatch_Write);
                        copyReader.Send(cb);
                        return;
                    }
                }
            }
            else if (msg is ReaderAPI.Protocol.LRP.ReadTag)
            {
                Reader copyReader = (Reader)sender;
                ReaderAPI.Protocol.LRP.WorkAntennaConfig msg_watch = new ReaderAPI.Protocol.LRP.WorkAntennaConfig((byte)0xff);
                Gate_PassingMessages passMsg = new Gate_PassingMessages(ProtocolVersion.LRP, 0x01, msg_watch);
                copyReader.Send(passMsg);
            }
        }

        /// <summary>
        /// After a write or read, EPC matching is cleared on module 1 with mode 1 and no data.
        /// </summary>
        void PassingMessages_OnExecuted(object sender, EventArgs e)
        {
            if (msg is ReaderAPI.Protocol.LRP.WriteTag)
            {
                Reader copyReader = (Reader)sender;
                ReaderAPI.Protocol.LRP.EpcMatchConfig epcMatch_Clear = new ReaderAPI.Protocol.LRP.EpcMatchConfig(1, null);
                Gate_PassingMessages cb = new Gate_PassingMessages(ProtocolVersion.LRP, 1, epcMatch_Clear);
                copyReader.Send(cb);
                return;
            }
            else if (msg is ReaderAPI.Protocol.LRP.ReadTag)
            {
                Reader copyReader = (Reader)sender;
                ReaderAPI.Protocol.LRP.EpcMatchConfig epcMatch_Clear = new ReaderAPI.Protocol.LRP.EpcMatchConfig(1, null);
                Gate_PassingMessages cb = new Gate_PassingMessages(ProtocolVersion.LRP, 1, epcMatch_Clear);
                copyReader.Send(cb);
            }
        }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data, msg);
            }
        }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            IMessage msg;
            public ReceivedInfo(byte[] buff,IMessage msg)
                : base(buff) { this.msg = msg; }

            /// <summary>
            /// Type of passthrough message.
            /// 0x00 - passthrough GXP message
            /// 0x01 - passthrough CRP message
            /// 0x02 - passthrough LRP message
            /// 0x03 - passthrough RRP message
            /// </summary>
            public ProtocolVersion MType
            {
                get
                {
                    ProtocolVersion type = ProtocolVersion.Unknown;
                    if (buff.Length >= 1)    
                    {
                        switch (buff[0])
                        {
                            case 0x00:
                                type = ProtocolVersion.GXP;
                                break;
                            case 0x01:
                                type = ProtocolVersion.CRP;
                                break;
                            case 0x02:
                                type = ProtocolVersion.LRP;
                                break;
                            case 0x03:
                                type = ProtocolVersion.RRP;
                                break;
                        }
                    }
                    return type;
                }
            }

            /// <summary>
            /// Address of the equipment.
            /// When used in a Gate system -01 ~ 24 represent for sub modules.
            /// Invalid value when in a single module system.
            /// </summary>
            public byte MAddress
            {
                get
                {
                    byte addr = 0;
                    if (buff.Length >= 2)    
                    {
                        addr = buff[1];
                    }
                    return addr;
                }
            }

            /// <summary>
            /// The response of passthrough message.
            /// Its a complete sub message frame.
            /// </summary>
            public byte[] MessageFrame
            {
                get
                {
                    byte[] msgFrame = null;
                    if (buff.Length >= 5)    
                    {
                        //4: type and address got in MType and MAddress
                        msgFrame = new byte[buff.Length - 4];
                        Array.Copy(buff, 4, msgFrame, 0, msgFrame.Length);
                    }
                    return msgFrame;
                }
            }

            public IMessage SubMessage
            {
                get
                {
                    // Loads the reply into the wrapped message instance, replacing its received
                    // data. Null when the message was built from a raw frame.
                    msg.ReceivedData = 
                        MessageFrame;
                    return msg;
                }
            }
        }
    }

    internal class Gate_CtrbRestart:BaseMessage
    {
        public Gate_CtrbRestart() { }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)    //1 result
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }

    internal class Gate_CtrbUtcTimeConfig : BaseMessage
    {
        public Gate_CtrbUtcTimeConfig(DateTime  utc)
        {
            msgBody = new byte[8];
            // The DateTime Kind is not considered, so the caller must pass a UTC value.
            TimeSpan ts = utc.Subtract(new DateTime(1970,1,1));
            double ms = ts.TotalMilliseconds;
            // Whole seconds since 1970 go in bytes 0 to 3. The sub-second part is in microseconds,
            // derived from whole milliseconds, for example 1.234 s gives 1 and 234000. The int
            // cast overflows after the year 2038.
            int s = (int)(ms/1000);
            int ns = (int)(ms % 1000) * 1000;
            msgBody[0] = (byte)((s>>24)&0xFF);
            msgBody[1] = (byte)((s>>16)&0xFF);
            msgBody[2] = (byte)((s>>8)&0xFF);
            msgBody[3] = (byte)(s & 0xFF);
            msgBody[4] = (byte)((ns>>24)&0xFF);
            msgBody[5] = (byte)((ns>>16)&0xFF);
            msgBody[6] = (byte)((ns>>8)&0xFF);
            msgBody[7] = (byte)(ns & 0xFF);
        }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff){ }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)    //1 result
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }

    internal class Gate_CtrbUtcTimeQuery : BaseMessage
    {
        public Gate_CtrbUtcTimeQuery() { }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }
        
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public DateTime UTC
            {
                get
                {
                    DateTime utc = DateTime.MinValue;
                    // Only a 9-byte payload, a result byte followed by 8 time bytes, is decoded.
                    // Anything else gives MinValue.
                    if (buff.Length == 9)    //1 result, 8 UTC
                    {
                        byte[] d = new byte[8];
                        Array.Copy(buff, 1, d, 0, 8);
                        utc = Util.GetUTC(d);
                    }
                    return utc;
                }
            }
        }
    }

    internal class Gate_CtrbLinkConfirm : BaseMessage
    {
        public Gate_CtrbLinkConfirm()
        {
            msgBody = new byte[4];
        }
        public Gate_CtrbLinkConfirm(uint serialNumber)
        {
            msgBody = new byte[4];
            msgBody[0] = (byte)((serialNumber >> 24) & 0xFF);
            msgBody[1] = (byte)((serialNumber >> 16) & 0xFF);
            msgBody[2] = (byte)((serialNumber >> 8) & 0xFF);
            msgBody[3] = (byte)(serialNumber & 0xFF);
        }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public uint SerialNumber
            {
                get
                {
                    uint sn = 0;
                    // Accepts the serial number either alone or after a 1-byte result. Other
                    // lengths give 0.
                    if (buff.Length == 4)    //4 serialNumber
                    {
                        sn = (uint)(buff[0] << 24) + (uint)(buff[1] << 16) + (uint)(buff[2] << 8) + buff[3];
                    }
                    else if (buff.Length == 5)
                    {
                        sn = (uint)(buff[1] << 24) + (uint)(buff[2] << 16) + (uint)(buff[3] << 8) + buff[4];
                    }
                    return sn;
                }
            }
        }
    }

    internal class Gate_CtrbMacConfig : BaseMessage
    {
        /// <summary>
        /// The array is used as the body directly and is not copied, so later changes by the caller
        /// alter the frame.
        /// </summary>
        public Gate_CtrbMacConfig(byte[] mac) { msgBody = mac; }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)    //1 result
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }

    internal class Gate_CtrbMacQuery : BaseMessage
    {
        public Gate_CtrbMacQuery() { }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte[] MAC
            {
                get
                {
                    byte[] mac = null;
                    // Only a 7-byte payload, a result byte and a 6-byte MAC, is accepted. Anything
                    // else gives null.
                    if (buff.Length == 7)    //1 result, 6 MAC
                    {
                        mac = new byte[6];
                        Array.Copy(buff, 1, mac, 0, 6);
                    }
                    return mac;
                }
            }
        }
    }

    internal class Gate_CtrbIPConfig : BaseMessage
    {
        public Gate_CtrbIPConfig(Gate_IpParameter ipParam)
        {
            byte[] param = ipParam.getData();
            msgBody = new byte[param.Length];
            Array.Copy(param, 0, msgBody, 0,param.Length);
        }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)    //1 result
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }

    internal class Gate_CtrbIPQuery : BaseMessage
    {
        public Gate_CtrbIPQuery() { }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public Gate_IpParameter IPParam
            {
                 get
                {
                    Gate_IpParameter retVal = null;
                    // Bytes after the 14 parameter bytes are ignored.
                    if (buff.Length >= 15)    //1 result, 14 IP parameter
                    {
                        byte[] param = new byte[14];
                        Array.Copy(buff, 1, param, 0, 14);
                        retVal = new Gate_IpParameter();
                        retVal.setData(param);
                    }
                    return retVal;
                }
            }
        }
    }

    internal class Gate_CtrbDefaultParam : BaseMessage
    {
        public Gate_CtrbDefaultParam() { }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)    //1 result
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }

    internal class Gate_CtrbModuleTypeConfig : BaseMessage
    {
        public Gate_CtrbModuleTypeConfig(ProtocolVersion protocol) 
        { 
            // The enum value itself is sent as the code, and the query reply is cast back the same
            // way. The passthrough type codes are mapped separately.
            msgBody = new byte[] { (byte)(protocol) }; 
        }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }

        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public byte ConfigResult
            {
                get
                {
                    byte result = 0;
                    if (buff.Length >= 1)    //1 result
                    {
                        result = buff[0];
                    }
                    return result;
                }
            }
        }
    }

    internal class Gate_CtrbModuleTypeQuery : BaseMessage
    {
        public Gate_CtrbModuleTypeQuery() { }

        public new ReceivedInfo ReceivedMessage
        {
            get
            {
                byte[] data = Decode.getRxMessageData(rxData);
                if (data == null)
                {
                    return null;
                }
                return new ReceivedInfo(data);
            }
        }
        
        public new class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff) : base(buff) { }

            public ProtocolVersion Protocol
            {
                get
                {
                    ProtocolVersion retVal = ProtocolVersion.Unknown;
                    // Requires exactly a result byte and a protocol byte. Any other length gives
                    // Unknown.
                    if (buff.Length == 2)    //1 result, 1 protocol
                    {
                        retVal = (ProtocolVersion)buff[1];
                    }
                    return retVal;
                }
            }
        }
    }
}
