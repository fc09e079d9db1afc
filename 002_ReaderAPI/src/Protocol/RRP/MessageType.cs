/*
 * Builds two static lookup tables for the reader protocol's message codes, filled once in the
 * static constructor before the class is first used. msgClass maps each message class name to a
 * MsgInfo holding its request byte and its response byte. msgType is derived from msgClass, so
 * either byte leads back to the same MsgInfo. A sender can take the request byte by name, and a
 * receiver can turn any incoming code into a Name.
 */
using System.Collections.Generic;

namespace ReaderAPI.Protocol.RRP
{
    class MessageType
    {
        /// <summary>
        /// Keyed by class name; each key equals the Name of its MsgInfo.
        /// </summary>
        public static readonly Dictionary<string, MsgInfo> msgClass;
        /// <summary>
        /// Holds two keys per msgClass entry, RequestID and ResponeseID, both pointing to one
        /// shared MsgInfo object; e.g. 0x84 and 0x85 both give the MsgReadTag entry.
        /// </summary>
        public static readonly Dictionary<byte, MsgInfo> msgType;

        static MessageType()
        {
            msgClass = new Dictionary<string, MsgInfo>();

            // Each pair is request then response, and the response byte is one above the request
            // byte. Every byte used here must be unique across the whole table, because msgType is
            // built with Add.
            msgClass.Add("MsgHardwareVersionQuery", new MsgInfo("MsgHardwareVersionQuery", 0x00, 0x01));
            msgClass.Add("MsgFirmwareVersionQuery", new MsgInfo("MsgFirmwareVersionQuery", 0x02, 0x03));

            msgClass.Add("MsgPowerConfig", new MsgInfo("MsgPowerConfig", 0x10, 0x11));
            msgClass.Add("MsgPowerQuery", new MsgInfo("MsgPowerQuery", 0x12, 0x13));
            msgClass.Add("MsgFreqConfig", new MsgInfo("MsgFreqConfig", 0x14, 0x15));
            msgClass.Add("MsgFreqQuery", new MsgInfo("MsgFreqQuery", 0x16, 0x17));
            msgClass.Add("MsgGen2ParamConfig", new MsgInfo("MsgGen2ParamConfig", 0x20, 0x21));
            msgClass.Add("MsgGen2ParamQuery", new MsgInfo("MsgGen2ParamQuery", 0x22, 0x23));
            msgClass.Add("MsgAntennaConfig", new MsgInfo("MsgAntennaConfig", 0x28, 0x29));
            msgClass.Add("MsgAntennaQuery", new MsgInfo("MsgAntennaQuery", 0x2A, 0x2B));
            msgClass.Add("MsgFreqAreaConfig", new MsgInfo("MsgFreqAreaConfig", 0x2C, 0x2D));
            msgClass.Add("MsgFreqAreaQuery", new MsgInfo("MsgFreqAreaQuery", 0x2E, 0x2F));
            msgClass.Add("MsgGpioConfig", new MsgInfo("MsgGpioConfig", 0x46, 0x47));
            msgClass.Add("MsgGpioQuery", new MsgInfo("MsgGpioQuery", 0x48, 0x49));
            msgClass.Add("MsgRfParamConfig", new MsgInfo("MsgRfParamConfig", 0x52, 0x53));
            msgClass.Add("MsgRfParamQuery", new MsgInfo("MsgRfParamQuery", 0x54, 0x55));

            msgClass.Add("MsgIpParamConfig", new MsgInfo("MsgIpParamConfig", 0x58, 0x59));

            msgClass.Add("MsgComParamConfig", new MsgInfo("MsgComParamConfig", 0x66, 0x67));
            msgClass.Add("MsgReaderReset", new MsgInfo("MsgReaderReset", 0x68, 0x69));

            msgClass.Add("MsgTagFilter", new MsgInfo("MsgTagFilter", 0x6E, 0x6F));

            msgClass.Add("MsgEpcTidInventoryConfig", new MsgInfo("MsgEpcTidInventoryConfig", 0x70, 0x71));
            msgClass.Add("MsgEpcTidInventoryQuery", new MsgInfo("MsgEpcTidInventoryQuery", 0x72, 0x73));

            #region 数据交互命令
            msgClass.Add("MsgStop", new MsgInfo("MsgStop", 0x8C, 0x8D));
            msgClass.Add("MsgTagInventory_Single", new MsgInfo("MsgTagInventory_Single", 0x80, 0x81));
            msgClass.Add("MsgTagInventory", new MsgInfo("MsgTagInventory", 0x82, 0x83));
            msgClass.Add("MsgReadTag", new MsgInfo("MsgReadTag", 0x84, 0x85));
            msgClass.Add("MsgWriteTag", new MsgInfo("MsgWriteTag", 0x86, 0x87));
            msgClass.Add("MsgLockTag", new MsgInfo("MsgLockTag", 0x88, 0x89));
            msgClass.Add("MsgKillTag", new MsgInfo("MsgKillTag", 0x8A, 0x8B));
            #endregion

            // This entry is keyed RXDErrMsg, and its Name is RXDErrMsg, so a lookup by byte 0xFE
            // or 0xFF yields that Name.
            msgClass.Add("RXDErrMsg", new MsgInfo("RXDErrMsg", 0xFE, 0xFF));


            msgType = new Dictionary<byte, MsgInfo>();

            // Dictionary.Add throws on a duplicate key, so two entries that share a request or
            // response byte make the static constructor throw and the type unusable.
            foreach (string key in msgClass.Keys)
            {
                msgType.Add(msgClass[key].RequestID, msgClass[key]);
                msgType.Add(msgClass[key].ResponeseID, msgClass[key]);
            }
        }

        /// <summary>
        /// Pairs a message name with its outgoing request code and the reply code that comes back.
        /// </summary>
        public class MsgInfo
        {
            public string Name;
            public byte RequestID;
            public byte ResponeseID;

            public MsgInfo(string Name, byte RequestID, byte ResponeseID)
            {
                this.Name = Name;
                this.RequestID = RequestID;
                this.ResponeseID = ResponeseID;
            }
        }
    }
}
