/*
 * Builds two static lookup tables between message names and their numeric codes, one from name to
 * code and the reverse from code to name. The static constructor fills the name table first, then
 * derives the code table from it. Both tables are complete before any code can read either field.
 */
using System.Collections.Generic;

namespace ReaderAPI.Protocol.GXP
{
    public class MessageType
    {
        /// <summary>
        /// Name-to-code table. Keys are the message names and values are their numeric codes,
        /// grouped by high byte: 0x01 general, 0x02 RFID, 0x04 updating and protocol type, 0x05
        /// debugging.
        /// </summary>
        public static readonly Dictionary<string, uint> msgClass;
        /// <summary>
        /// Code-to-name table, the exact inverse of msgClass, built at the end of the static
        /// constructor.
        /// </summary>
        public static readonly Dictionary<uint, string> msgType;

        /// <summary>
        /// Runs once, before the first access to either field. Any exception thrown here surfaces
        /// as a TypeInitializationException on every later use of the class.
        /// </summary>
        static MessageType()
        {
            msgClass = new Dictionary<string, uint>();

            #region General Command
            // Each name must be unique, because Dictionary.Add throws on a repeated key.
            msgClass.Add("MsgReaderInfoQuery", 0x0100);
            msgClass.Add("MsgBaseBandVersionQuery", 0x0101);
            msgClass.Add("MsgComParamConfig", 0x0102);
            msgClass.Add("MsgComParamQuery", 0x0103);
            msgClass.Add("MsgRS485ParamConfig", 0x0115);
            msgClass.Add("MsgRS485ParamQuery", 0x0116);
            msgClass.Add("MsgIpParamConfig", 0x0104);
            msgClass.Add("MsgIpParamQuery", 0x0105);
            msgClass.Add("MsgGpoConfig", 0x0109);
            msgClass.Add("MsgGpiQuery", 0x010A);
            msgClass.Add("MsgGpiTriggerConfig", 0x010B);
            msgClass.Add("MsgGpiTriggerQuery", 0x010C);
            msgClass.Add("MsgWGParamConfig", 0x010D);
            msgClass.Add("MsgWGParamQuery", 0x010E);
            msgClass.Add("MsgReaderReset", 0x010F);
            msgClass.Add("MsgKeepAlive", 0x0112);
            msgClass.Add("MsgBuzzerMode", 0x011E);
            msgClass.Add("MsgSetBuzzer", 0x011F);
            // These codes set 0x1000 on a base code. For example, MsgKeepAlive is 0x0112 and
            // MsgRxdKeepAlive is 0x1112, and MsgRxdTagData is 0x1200.
            msgClass.Add("MsgGpiTriggerStart", 0x1100);
            msgClass.Add("MsgGpiTriggerStop", 0x1101);
            msgClass.Add("MsgRxdKeepAlive", 0x1112);
            #endregion General Command

            #region RFID Command
            msgClass.Add("MsgRfidCapabilityQuery", 0x0200);
            msgClass.Add("MsgPowerConfig", 0x0201);
            msgClass.Add("MsgPowerQuery", 0x0202);
            msgClass.Add("MsgFrequencyBandConfig", 0x0203);
            msgClass.Add("MsgFrequencyBandQuery", 0x0204);
            msgClass.Add("MsgFrequencyConfig", 0x0205);
            msgClass.Add("MsgFrequencyQuery", 0x0206);
            msgClass.Add("MsgAntennaConfig", 0x0207);
            msgClass.Add("MsgTagReportParamConfig", 0x0209);
            msgClass.Add("MsgTagReportParamQuery", 0x020A);
            msgClass.Add("MsgEpcBasebandParameterConfig", 0x020B);
            msgClass.Add("MsgEpcBasebandParameterQuery", 0x020C);
            msgClass.Add("MsgIdelModeConfig", 0x020D);
            msgClass.Add("MsgIdelModeQuery", 0x020E);
            msgClass.Add("MsgTagInventory", 0x0210);
            msgClass.Add("MsgWriteTag", 0x0211);
            msgClass.Add("MsgLockTag", 0x0212);
            msgClass.Add("MsgKillTag", 0x0213);
            msgClass.Add("MsgKeepTimeConfig", 0x02E0);
            // 0x2E1 equals 0x02E1, and 0x240 below equals 0x0240. The missing leading zero does
            // not change the value.
            msgClass.Add("MsgKeepTimeQuery", 0x2E1);
            msgClass.Add("Msg6BTagInventory", 0x240);
            msgClass.Add("MsgStop", 0x02FF);
            msgClass.Add("MsgRxdTagData", 0x1200);
            msgClass.Add("MsgRxd6BTagData", 0x1220);
            #endregion RFID Command

            #region Updating Command
            msgClass.Add("MsgFirmwareUpgrade", 0x0400);
            msgClass.Add("MsgBasebandUpgrade", 0x0401);
            #endregion Updating Command

            #region SetSurvice Command
            msgClass.Add("MsgProtocolTypeConfig", 0x04F9);
            msgClass.Add("MsgProtocolTypeQuery", 0x04FA);
            #endregion SetSurvice Command

            #region Debugging Command
            msgClass.Add("MsgCarrierWave", 0x0500);
            msgClass.Add("MsgSWRQuery", 0x0505);
            msgClass.Add("MsgRFSignalTest", 0x0507);
            msgClass.Add("MsgRFSignalAutoTest", 0x050A);
            msgClass.Add("MsgRxdRFSignalTest", 0x1500);
            #endregion Debugging Command

            // Must run after every name is added, or the reverse table would lack entries.
            msgType = new Dictionary<uint, string>();

            foreach (string msgName in msgClass.Keys)
            {
                // Add throws if two names share a code, so every code in msgClass must also be
                // unique for the class to initialise.
                msgType.Add(msgClass[msgName], msgName);
            }

        }
    }
}
