/*
 * Holds the CRP type codes in two static tables built once by the static constructor. msgClass
 * maps a message class's simple name to its 16-bit code, and msgType is the reverse map, filled
 * from msgClass after all entries are added. BaseMessage and BaseMessageNotification look up their
 * own class name in msgClass to set msgType.
 */
using System;
using System.Collections.Generic;

namespace ReaderAPI.Protocol.CRP
{
    class MessageType
    {
        #region 消息类型定义
        public static readonly Dictionary<String, UInt16> msgClass = new Dictionary<string, ushort>();
        public static readonly Dictionary<UInt16, String> msgType = new Dictionary<ushort, string>();
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so every name must be unique, and through the
        /// reverse loop every code too. Otherwise type initialization fails and the class cannot be
        /// used.
        /// </summary>
        static MessageType()
        {
            msgClass.Add("MsgReaderInfoQuery", 0x100);
            msgClass.Add("MsgBaseBandVersionQuery", 0x101);
            msgClass.Add("MsgComParamConfig", 0x102);
            msgClass.Add("MsgComParamQuery", 0x103);
            msgClass.Add("MsgRS485ParamConfig", 0x115);
            msgClass.Add("MsgRS485ParamQuery", 0x116);
            msgClass.Add("MsgIpParamConfig", 0x104);
            msgClass.Add("MsgIpParamQuery", 0x105);
            msgClass.Add("MsgGpoConfig", 0x109);
            msgClass.Add("MsgGpiQuery", 0x10A);
            msgClass.Add("MsgGpiTriggerConfig", 0x10B);
            // Not every code is below 0x1000, for example 0x1100 here. The RS485 MessageID in
            // BaseMessage shifts codes left eight bits into a uint, giving 0x110000 plus the
            // address.
            msgClass.Add("MsgGpiTriggerStart", 0x1100);
            msgClass.Add("MsgGpiTriggerStop", 0x1101);
            msgClass.Add("MsgGpiTriggerQuery", 0x10C);
            msgClass.Add("MsgWGParamConfig", 0x10D);
            msgClass.Add("MsgWGParamQuery", 0x10E);
            msgClass.Add("MsgReaderReset", 0x10F);
            msgClass.Add("MsgKeepAlive", 0x112);
            msgClass.Add("MsgRxdKeepAlive", 0x1112);
            msgClass.Add("MsgRfidCapabilityQuery", 0x200);
            msgClass.Add("MsgPowerConfig", 0x201);
            msgClass.Add("MsgPowerQuery", 0x202);
            msgClass.Add("MsgFrequencyBandConfig", 0x203);
            msgClass.Add("MsgFrequencyBandQuery", 0x204);
            msgClass.Add("MsgFrequencyConfig", 0x205);
            msgClass.Add("MsgFrequencyQuery", 0x206);
            msgClass.Add("MsgAntennaConfig", 0x207);
            msgClass.Add("MsgTagReportParamConfig", 0x209);
            msgClass.Add("MsgTagReportParamQuery", 0x20A);
            msgClass.Add("MsgEpcBasebandParameterConfig", 0x20B);
            msgClass.Add("MsgEpcBasebandParameterQuery", 0x20C);
            msgClass.Add("MsgIdelModeConfig", 0x20D);
            msgClass.Add("MsgIdelModeQuery", 0x20E);
            msgClass.Add("MsgTagInventory", 0x210);
            msgClass.Add("MsgWriteTag", 0x211);
            msgClass.Add("MsgLockTag", 0x212);
            msgClass.Add("MsgKillTag", 0x213);
            msgClass.Add("MsgKeepTimeConfig", 0x2E0);
            msgClass.Add("MsgKeepTimeQuery", 0x2E1);
            msgClass.Add("Msg6BTagInventory", 0x240);
            msgClass.Add("MsgStop", 0x2FF);

            msgClass.Add("MsgRxdTagData", 0x1200);
            msgClass.Add("MsgRxd6BTagData", 0x1220);

            msgClass.Add("MsgFirmwareUpgrade", 0x400);
            msgClass.Add("MsgBasebandUpgrade", 0x401);
            msgClass.Add("MsgProtocolTypeConfig", 0x4F9);
            msgClass.Add("MsgProtocolTypeQuery", 0x4FA);
            msgClass.Add("MsgCarrierWave", 0x500);
            msgClass.Add("MsgSWRQuery", 0x505);

            msgClass.Add("Msg485Transparent", 0x901);
            msgClass.Add("MsgSetTriggerFrame", 0x902);
            msgClass.Add("MsgGetTriggerFrame", 0x903);
            msgClass.Add("MsgUpgradeSoftware", 0x904);

            // Builds the reverse map so a code can be turned back into its class name. This loop
            // must run after every msgClass entry above.
            foreach (string key in msgClass.Keys)
            {
                msgType.Add(msgClass[key], key);
            }
        }
        #endregion
    }
}
