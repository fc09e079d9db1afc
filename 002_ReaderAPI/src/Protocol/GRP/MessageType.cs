/*
 * Two-way table between message class names and their numeric type codes, filled once by the
 * static constructor. The base message constructors look up msgClass by a class's short name to
 * get msgType. Decode.ParseMessageNotification looks up msgType by a received code and
 * instantiates that name by reflection in the ReaderAPI.Protocol.GRP namespace with throwOnError
 * set. Each name listed must therefore match a class there, or Type.GetType throws when that code
 * is received.
 */
using System.Collections.Generic;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 报文类型
    /// </summary>
    class MessageType
    {
        /// <summary>
        /// 关键字是报文类型名称，值是报文对应的类型数值定义
        /// </summary>
        public static readonly Dictionary<string, uint> msgClass = new Dictionary<string, uint>(); 

        /// <summary>
        /// 关键字是报文类型值，内容是报文类型名称
        /// </summary>
        public static readonly Dictionary<uint, string> msgType = new Dictionary<uint, string>();

        /// <summary>
        /// Dictionary.Add throws on a repeated key. A duplicated name here, or a duplicated code in
        /// the reverse loop below, makes the type initializer fail, and every later use of
        /// MessageType then throws TypeInitializationException.
        /// </summary>
        static MessageType()
        {
            #region 初始化类名称和类编号

            // gate命令
            msgClass.Add("Gate_PassingMessages", 0xA1);
            // Codes are written into the outgoing frame as one byte, so each must lie within 0 to
            // 255. 0xA2 has no entry; received 0xA2 frames are mapped to 0xA1 by the message ID
            // code instead.
            msgClass.Add("Gate_RxdTagData", 0xA3);
            msgClass.Add("Gate_RxdTagData_SmartContainer", 0xA4);
            msgClass.Add("MsgRxdRFSignalAjust", 0xA6);
            msgClass.Add("Gate_TagAdd", 0xB0);//添加标签
            msgClass.Add("Gate_TagUpdate", 0xB1);
            msgClass.Add("Gate_TagDelete", 0xB2);
            msgClass.Add("Gate_TagClean", 0xB3);

            msgClass.Add("CMD_DeviceCodeConfig", 0xB8);
            msgClass.Add("CMD_DeviceCodeQuery", 0xB9);
            msgClass.Add("CMD_EPCFilterConfig", 0xBA);
            msgClass.Add("CMD_EPCFilterQuery", 0xBB);

            // ctrb命令 
            msgClass.Add("Gate_CtrbServerConfig", 0xEE);
            // Gate_CtrbVersionQuery (0xFE) is also the message Decode returns as both its connect
            // and disconnect message.
            msgClass.Add("Gate_CtrbHeartbeat", 0xEF);
            msgClass.Add("Gate_CtrbRestart", 0xF0);
            msgClass.Add("Gate_CtrbUtcTimeConfig", 0xF1);
            msgClass.Add("Gate_CtrbUtcTimeQuery", 0xF2);
            msgClass.Add("Gate_CtrbLinkConfirm", 0xF3);
            msgClass.Add("Gate_CtrbMacConfig", 0xF4);
            msgClass.Add("Gate_CtrbMacQuery", 0xF5);
            msgClass.Add("Gate_CtrbIPConfig", 0xF6);
            msgClass.Add("Gate_CtrbIPQuery", 0xF7);
            msgClass.Add("Gate_CtrbDefaultParam", 0xF8);
            msgClass.Add("Gate_CtrbModuleTypeConfig", 0xF9);
            msgClass.Add("Gate_CtrbModuleTypeQuery", 0xFA);
            msgClass.Add("Gate_CtrbUpdataApp", 0xFB);
            msgClass.Add("Gate_CtrbComParamConfig", 0xFC);
            msgClass.Add("Gate_CtrbComParamQuery", 0xFD);
            msgClass.Add("Gate_CtrbVersionQuery", 0xFE);

            // rsr gpio命令
            msgClass.Add("MsgPowerAjustParamConfig", 16);
            // Decimal and hex codes share one number space: 16 here is 0x10, and 90 below is 0x5A,
            // the value StatusCode tests for Gate_RxdIrTriggerState.
            msgClass.Add("MsgPowerAjustParamQuery", 17);
            msgClass.Add("MsgRFSignalTest", 18);
            msgClass.Add("MsgRFSignalAutoTest", 19);
            msgClass.Add("MsgRSSIAjustParamConfig", 20);
            msgClass.Add("MsgRSSIAjustParamQuery", 21);
            msgClass.Add("MsgEPCEncryptParamConfig", 22);
            msgClass.Add("MsgEPCEncryptParamQuery", 23);
            msgClass.Add("MsgSetRotateParam", 24);	
            
            // rsr 命令
            msgClass.Add("MsgSetReaderPortNum", 63);
            msgClass.Add("Gate_PowerListConfig", 64);
            msgClass.Add("Gate_PowerListQuery", 65);
            msgClass.Add("Gate_FrequencyBandConfig", 66);
            msgClass.Add("Gate_FrequencyConfig", 67);
            msgClass.Add("Gate_FrequencyQuery", 68);
            msgClass.Add("MsgWriteTag", 69);
            msgClass.Add("MsgLockTag", 70);
            msgClass.Add("MsgKillTag", 71);
            msgClass.Add("MsgCarrierWave", 72);
            msgClass.Add("MsgSWRQuery", 73);
            msgClass.Add("MsgSetWGParameter",74);
            msgClass.Add("MsgGetWGParameter", 75);
            msgClass.Add("MsgIdelModeConfig", 76);
            msgClass.Add("MsgIdelModeQuery", 77);
            msgClass.Add("MsgKeepTimeConfig", 78);
            msgClass.Add("MsgKeepTimeQuery", 79);
            msgClass.Add("Gate_EasConfig", 80);
            msgClass.Add("Gate_EasQuery", 81);
            msgClass.Add("Gate_WorkReaderConfig", 82);
            msgClass.Add("Gate_WorkReaderQuery", 83);
            // Codes missing from the table, such as 84 and 107, get null from
            // Decode.ParseMessageNotification; a class whose name is missing keeps msgType 0.
            msgClass.Add("Gate_IrDelayConfig", 85);
            msgClass.Add("Gate_IrDelayQuery", 86);
            msgClass.Add("Gate_ManualInventory", 87);
            msgClass.Add("Gate_InventoryModeConfig", 88);
            msgClass.Add("Gate_InventoryModeQuery", 89);
            // Codes 90, 91, 96, 103 and 106 (0x5A, 0x5B, 0x60, 0x67, 0x6A) are the ones the
            // StatusCode getters accept as success without checking byte 5; 0x6A is accepted only
            // in BaseMessageNotification.
            msgClass.Add("Gate_RxdIrTriggerState", 90);
            msgClass.Add("Gate_RxdInOutResult", 91);
            msgClass.Add("Gate_PeopleCountConfig", 92);
            msgClass.Add("Gate_PeopleCountQuery", 93);            
            msgClass.Add("Gate_BufModeConfig", 94);
            msgClass.Add("Gate_BufModeQuery", 95);
            msgClass.Add("Gate_RxdBufData", 96);
            msgClass.Add("Gate_ReaderClientConfig", 97);
            msgClass.Add("Gate_ReaderClientQuery", 98);
            msgClass.Add("Gate_GpoConfig", 99);
            msgClass.Add("Gate_GpiQuery", 100);
            msgClass.Add("Gate_GpiTriggerConfig", 101);
            msgClass.Add("Gate_GpiTriggerQuery", 102);
            msgClass.Add("Gate_RxdGpiTriggerState", 103);
            msgClass.Add("Gate_TriggerFrameConfig", 104);
            msgClass.Add("Gate_TriggerFrameQuery", 105);
            msgClass.Add("Gate_TriggerRxdDataState", 106);
            msgClass.Add("Gate_TriggerInOutConfig", 108);
            msgClass.Add("Gate_TriggerInOutQuery", 109);
            msgClass.Add("Gate_EasMaskMatchConfig", 110);
            msgClass.Add("Gate_EasMaskMatchQuery", 111);
            msgClass.Add("Gate_SmartContainerInventory", 112);
            msgClass.Add("Gate_InventoryPortConfig", 113);
            msgClass.Add("Gate_InventoryPortQuery", 114);
            msgClass.Add("Gate_IrEnableConfig", 115);
            msgClass.Add("Gate_IrEnableQuery", 116);
            msgClass.Add("Gate_SwithModuleGourp", 117);
            msgClass.Add("Gate_SetLEDFlash", 118);
            msgClass.Add("Gate_SetLightUP", 119);
            msgClass.Add("Gate_SwithPort", 120);
            msgClass.Add("Gate_IrInventory", 121);
            msgClass.Add("Gate_SetLEDGPO", 122);
            msgClass.Add("Gate_RxIrInd", 124);
            msgClass.Add("Gate_GetBaseBandVersion", 127);

            msgClass.Add("ReaderAddressConfig", 128);
            msgClass.Add("ReaderAddressQuery",129);
            // bim42 gpio命令
            msgClass.Add("Gate_AddAccessEpc", 146);
            msgClass.Add("Gate_DeleteAccessEpc", 147);
            msgClass.Add("Gate_CleanAccessEpc", 148);

            #endregion

            #region 构造报文编号与名称的对应
            // Built after msgClass is complete so both dictionaries hold the same pairs; entries
            // added to msgClass later would not appear in msgType.
            foreach (string key in msgClass.Keys)
            {
                msgType.Add(msgClass[key], key);
            }
            #endregion
        }
    }
}
