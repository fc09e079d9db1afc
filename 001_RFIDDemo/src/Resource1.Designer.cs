using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace RFIDDemo
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resource1
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resource1()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("RFIDDemo.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static string Get(string key) => ResourceManager.GetString(key, resourceCulture);

        internal static string About => Get("About");
        internal static string btnChangePwd => Get("btnChangePwd");
        internal static string btnConn => Get("btnConn");
        internal static string btnDisconn => Get("btnDisconn");
        internal static string btnEpcParamConfig => Get("btnEpcParamConfig");
        internal static string btnEpcParamQuery => Get("btnEpcParamQuery");
        internal static string btnKillTag => Get("btnKillTag");
        internal static string btnLock => Get("btnLock");
        internal static string btnModifySelectedIP => Get("btnModifySelectedIP");
        internal static string btnReadUser => Get("btnReadUser");
        internal static string btnReturnLoss => Get("btnReturnLoss");
        internal static string btnSearchIPList => Get("btnSearchIPList");
        internal static string btnStart => Get("btnStart");
        internal static string btnStop => Get("btnStop");
        internal static string btnStopSearch => Get("btnStopSearch");
        internal static string btnWriteEpc => Get("btnWriteEpc");
        internal static string Cancel => Get("Cancel");
        internal static string cbFreqChannel_0_ => Get("cbFreqChannel[0]");
        internal static string cbFreqChannel_1_ => Get("cbFreqChannel[1]");
        internal static string cbInventoryMode_0_ => Get("cbInventoryMode[0]");
        internal static string cbInventoryMode_1_ => Get("cbInventoryMode[1]");
        internal static string chbEPCFilterEnable => Get("chbEPCFilterEnable");
        internal static string chbEPCFilterStr => Get("chbEPCFilterStr");
        internal static string ckbAll => Get("ckbAll");
        internal static string ckbAutoTest => Get("ckbAutoTest");
        internal static string ckbChangePwd => Get("ckbChangePwd");
        internal static string ckbIdelModeEnable => Get("ckbIdelModeEnable");
        internal static string ckbKillTag => Get("ckbKillTag");
        internal static string ckbLockTag => Get("ckbLockTag");
        internal static string ckbLoop => Get("ckbLoop");
        internal static string ckbReadUserData => Get("ckbReadUserData");
        internal static string ckbWriteEpc => Get("ckbWriteEpc");
        internal static string ckbWriteUserData => Get("ckbWriteUserData");
        internal static string cmbInventoryMode => Get("cmbInventoryMode");
        internal static string cmbWorkMode_Items_0_ => Get("cmbWorkMode.Items[0]");
        internal static string cmbWorkMode_Items_1_ => Get("cmbWorkMode.Items[1]");
        internal static string dgvRfSignal => Get("dgvRfSignal");
        internal static string FormAdvanced => Get("FormAdvanced");
        internal static string FormConn => Get("FormConn");
        internal static string FormConngbCurrent => Get("FormConngbCurrent");
        internal static string FormConngroupBox1 => Get("FormConngroupBox1");
        internal static string FormConngroupBox5 => Get("FormConngroupBox5");
        internal static string FormConnlabel10 => Get("FormConnlabel10");
        internal static string FormConnlabel11 => Get("FormConnlabel11");
        internal static string FormConnlabel12 => Get("FormConnlabel12");
        internal static string FormConnlabel13 => Get("FormConnlabel13");
        internal static string FormConnlabel14 => Get("FormConnlabel14");
        internal static string FormConnlabel3 => Get("FormConnlabel3");
        internal static string FormConnlabel4 => Get("FormConnlabel4");
        internal static string FormConnlabel5 => Get("FormConnlabel5");
        internal static string FormConnlabel7 => Get("FormConnlabel7");
        internal static string FormConnlabel8 => Get("FormConnlabel8");
        internal static string FormConnlabel9 => Get("FormConnlabel9");
        internal static string FormFilterSet => Get("FormFilterSet");
        internal static string FormFilterSetlabel1 => Get("FormFilterSetlabel1");
        internal static string FormFilterSetlabel3 => Get("FormFilterSetlabel3");
        internal static string FormGPIOConfig => Get("FormGPIOConfig");
        internal static string FormIdelMode => Get("FormIdelMode");
        internal static string FormInventoryMode => Get("FormInventoryMode");
        internal static string FormInventoryModelabel12 => Get("FormInventoryModelabel12");
        internal static string FormInventoryModelabel19 => Get("FormInventoryModelabel19");
        internal static string FormInventoryModelabel20 => Get("FormInventoryModelabel20");
        internal static string FormReaderConfig => Get("FormReaderConfig");
        internal static string FormReaderConfiggroupBox1 => Get("FormReaderConfiggroupBox1");
        internal static string FormReaderConfiggroupBox2 => Get("FormReaderConfiggroupBox2");
        internal static string FormReaderConfiggroupBox3 => Get("FormReaderConfiggroupBox3");
        internal static string FormReaderConfiggroupBox4 => Get("FormReaderConfiggroupBox4");
        internal static string FormReaderConfiggroupBox5 => Get("FormReaderConfiggroupBox5");
        internal static string FormReaderConfiglabel2 => Get("FormReaderConfiglabel2");
        internal static string FormReaderConfiglabel3 => Get("FormReaderConfiglabel3");
        internal static string FormReaderConfiglabel5 => Get("FormReaderConfiglabel5");
        internal static string FormReaderConfiglabel6 => Get("FormReaderConfiglabel6");
        internal static string FormReaderConfiglabel7 => Get("FormReaderConfiglabel7");
        internal static string FormReaderConfiglabel8 => Get("FormReaderConfiglabel8");
        internal static string FormReaderInfoFunction => Get("FormReaderInfoFunction");
        internal static string FormRfidConfig => Get("FormRfidConfig");
        internal static string FormRfidConfiglabel1 => Get("FormRfidConfiglabel1");
        internal static string FormRfidConfiglabel2 => Get("FormRfidConfiglabel2");
        internal static string FormRFSignalTest => Get("FormRFSignalTest");
        internal static string FormRFSignalTestlabel1 => Get("FormRFSignalTestlabel1");
        internal static string FormRFSignalTestlabel2 => Get("FormRFSignalTestlabel2");
        internal static string FormRFSignalTestlabel3 => Get("FormRFSignalTestlabel3");
        internal static string FormRFSignalTestlabel4 => Get("FormRFSignalTestlabel4");
        internal static string FormScanConfig => Get("FormScanConfig");
        internal static string FormScanConfiggroupBox1 => Get("FormScanConfiggroupBox1");
        internal static string FormScanConfiggroupBox2 => Get("FormScanConfiggroupBox2");
        internal static string FormScanConfiggroupBox3 => Get("FormScanConfiggroupBox3");
        internal static string FormScanConfiglabel3 => Get("FormScanConfiglabel3");
        internal static string FormScanConfiglabel4 => Get("FormScanConfiglabel4");
        internal static string FormScanConfiglabel5 => Get("FormScanConfiglabel5");
        internal static string FormScanConfiglabel6 => Get("FormScanConfiglabel6");
        internal static string FormScanConfiglabel7 => Get("FormScanConfiglabel7");
        internal static string FormScanConfiglabel9 => Get("FormScanConfiglabel9");
        internal static string FormScanConfigrbSingle => Get("FormScanConfigrbSingle");
        internal static string FormSWR => Get("FormSWR");
        internal static string FormSWRlabels => Get("FormSWRlabels");
        internal static string FormSWRlabels1 => Get("FormSWRlabels1");
        internal static string FormTagRwTest => Get("FormTagRwTest");
        internal static string FormUpgradeFunction => Get("FormUpgradeFunction");
        internal static string FrmLicenceManager => Get("FrmLicenceManager");
        internal static string g_data => Get("g_data");
        internal static string gbChangePwd => Get("gbChangePwd");
        internal static string gbKillTag => Get("gbKillTag");
        internal static string gbLockTag => Get("gbLockTag");
        internal static string gbReadUserData => Get("gbReadUserData");
        internal static string gbSelectParam => Get("gbSelectParam");
        internal static string gbWriteEPC => Get("gbWriteEPC");
        internal static string gbWriteUserData => Get("gbWriteUserData");
        internal static string GPIOgroupBox1 => Get("GPIOgroupBox1");
        internal static string GPIOgroupBox2 => Get("GPIOgroupBox2");
        internal static string GPIOgroupBox3 => Get("GPIOgroupBox3");
        internal static string GPIOlabel6 => Get("GPIOlabel6");
        internal static string GPIOlabel8 => Get("GPIOlabel8");
        internal static string groupbIPSearch => Get("groupbIPSearch");
        internal static string groupBox1 => Get("groupBox1");
        internal static string groupBox10 => Get("groupBox10");
        internal static string groupBox6 => Get("groupBox6");
        internal static string label1 => Get("label1");
        internal static string label10 => Get("label10");
        internal static string label11 => Get("label11");
        internal static string label12 => Get("label12");
        internal static string label13 => Get("label13");
        internal static string label14 => Get("label14");
        internal static string label16 => Get("label16");
        internal static string label2 => Get("label2");
        internal static string label3 => Get("label3");
        internal static string label4 => Get("label4");
        internal static string label5 => Get("label5");
        internal static string label9 => Get("label9");
        internal static string labelRepeat => Get("labelRepeat");
        internal static string labPortNum => Get("labPortNum");
        internal static string lblAvgSpeed => Get("lblAvgSpeed");
        internal static string lblMsg => Get("lblMsg");
        internal static string lblMsg1 => Get("lblMsg1");
        internal static string lblMsg2 => Get("lblMsg2");
        internal static string lblMsg3 => Get("lblMsg3");
        internal static string lblMsg4 => Get("lblMsg4");
        internal static string lblMsg5 => Get("lblMsg5");
        internal static string lblMsg6 => Get("lblMsg6");
        internal static string lblMsg7 => Get("lblMsg7");
        internal static string lblMsg8 => Get("lblMsg8");
        internal static string lblSpeed => Get("lblSpeed");
        internal static string lblTagTotal => Get("lblTagTotal");
        internal static string listViewIPList_0_ => Get("listViewIPList[0]");
        internal static string listViewIPList_1_ => Get("listViewIPList[1]");
        internal static string listViewIPList_2_ => Get("listViewIPList[2]");
        internal static string MessageBox => Get("MessageBox");
        internal static string MessageBox1 => Get("MessageBox1");
        internal static string MessageBox10 => Get("MessageBox10");
        internal static string MessageBox11 => Get("MessageBox11");
        internal static string MessageBox12 => Get("MessageBox12");
        internal static string MessageBox13 => Get("MessageBox13");
        internal static string MessageBox14 => Get("MessageBox14");
        internal static string MessageBox15 => Get("MessageBox15");
        internal static string MessageBox16 => Get("MessageBox16");
        internal static string MessageBox17 => Get("MessageBox17");
        internal static string MessageBox18 => Get("MessageBox18");
        internal static string MessageBox19 => Get("MessageBox19");
        internal static string MessageBox2 => Get("MessageBox2");
        internal static string MessageBox20 => Get("MessageBox20");
        internal static string MessageBox21 => Get("MessageBox21");
        internal static string MessageBox22 => Get("MessageBox22");
        internal static string MessageBox23 => Get("MessageBox23");
        internal static string MessageBox24 => Get("MessageBox24");
        internal static string MessageBox25 => Get("MessageBox25");
        internal static string MessageBox3 => Get("MessageBox3");
        internal static string MessageBox4 => Get("MessageBox4");
        internal static string MessageBox5 => Get("MessageBox5");
        internal static string MessageBox6 => Get("MessageBox6");
        internal static string MessageBox7 => Get("MessageBox7");
        internal static string MessageBox8 => Get("MessageBox8");
        internal static string MessageBox9 => Get("MessageBox9");
        internal static string MI_About => Get("MI_About");
        internal static string MI_Advanced => Get("MI_Advanced");
        internal static string MI_Beep => Get("MI_Beep");
        internal static string MI_Config => Get("MI_Config");
        internal static string MI_Conn => Get("MI_Conn");
        internal static string MI_Content => Get("MI_Content");
        internal static string MI_Data => Get("MI_Data");
        internal static string MI_EPCFilter => Get("MI_EPCFilter");
        internal static string MI_Export => Get("MI_Export");
        internal static string MI_GpioConfig => Get("MI_GpioConfig");
        internal static string MI_Help => Get("MI_Help");
        internal static string MI_IdelMode => Get("MI_IdelMode");
        internal static string MI_InventoryMode => Get("MI_InventoryMode");
        internal static string MI_ReaderConfig => Get("MI_ReaderConfig");
        internal static string MI_ReaderConn => Get("MI_ReaderConn");
        internal static string MI_ReaderUpgrage => Get("MI_ReaderUpgrage");
        internal static string MI_RfidConfig => Get("MI_RfidConfig");
        internal static string MI_RFSignalTest => Get("MI_RFSignalTest");
        internal static string MI_SWR => Get("MI_SWR");
        internal static string MI_TagRW => Get("MI_TagRW");
        internal static string MI_Test => Get("MI_Test");
        internal static string Modelabel1 => Get("Modelabel1");
        internal static string radExcludeStr => Get("radExcludeStr");
        internal static string radIncludeStr => Get("radIncludeStr");
        internal static string rbLoop => Get("rbLoop");
        internal static string rbMulti => Get("rbMulti");
        internal static string rbSingle => Get("rbSingle");
        internal static string reader_6B => Get("reader_6B");
        internal static string RWgroupBox1 => Get("RWgroupBox1");
        internal static string RWgroupBox2 => Get("RWgroupBox2");
        internal static string RWgroupBox3 => Get("RWgroupBox3");
        internal static string RWlabel1 => Get("RWlabel1");
        internal static string RWlabel10 => Get("RWlabel10");
        internal static string RWlabel13 => Get("RWlabel13");
        internal static string RWlabel2 => Get("RWlabel2");
        internal static string RWlabel3 => Get("RWlabel3");
        internal static string RWlabel4 => Get("RWlabel4");
        internal static string RWlabel5 => Get("RWlabel5");
        internal static string RWlabel6 => Get("RWlabel6");
        internal static string RWlabel7 => Get("RWlabel7");
        internal static string RWlabel8 => Get("RWlabel8");
        internal static string RWlabel9 => Get("RWlabel9");
        internal static string String1 => Get("String1");
        internal static string String10 => Get("String10");
        internal static string String11 => Get("String11");
        internal static string String12 => Get("String12");
        internal static string String13 => Get("String13");
        internal static string String14 => Get("String14");
        internal static string String15 => Get("String15");
        internal static string String16 => Get("String16");
        internal static string String17 => Get("String17");
        internal static string String18 => Get("String18");
        internal static string String19 => Get("String19");
        internal static string String2 => Get("String2");
        internal static string String20 => Get("String20");
        internal static string String21 => Get("String21");
        internal static string String22 => Get("String22");
        internal static string String23 => Get("String23");
        internal static string String24 => Get("String24");
        internal static string String25 => Get("String25");
        internal static string String26 => Get("String26");
        internal static string String27 => Get("String27");
        internal static string String28 => Get("String28");
        internal static string String29 => Get("String29");
        internal static string String3 => Get("String3");
        internal static string String30 => Get("String30");
        internal static string String31 => Get("String31");
        internal static string String32 => Get("String32");
        internal static string String33 => Get("String33");
        internal static string String34 => Get("String34");
        internal static string String35 => Get("String35");
        internal static string String36 => Get("String36");
        internal static string String37 => Get("String37");
        internal static string String38 => Get("String38");
        internal static string String39 => Get("String39");
        internal static string String4 => Get("String4");
        internal static string String40 => Get("String40");
        internal static string String41 => Get("String41");
        internal static string String42 => Get("String42");
        internal static string String43 => Get("String43");
        internal static string String44 => Get("String44");
        internal static string String45 => Get("String45");
        internal static string String46 => Get("String46");
        internal static string String47 => Get("String47");
        internal static string String48 => Get("String48");
        internal static string String49 => Get("String49");
        internal static string String5 => Get("String5");
        internal static string String50 => Get("String50");
        internal static string String51 => Get("String51");
        internal static string String52 => Get("String52");
        internal static string String53 => Get("String53");
        internal static string String54 => Get("String54");
        internal static string String55 => Get("String55");
        internal static string String56 => Get("String56");
        internal static string String57 => Get("String57");
        internal static string String58 => Get("String58");
        internal static string String59 => Get("String59");
        internal static string String6 => Get("String6");
        internal static string String60 => Get("String60");
        internal static string String61 => Get("String61");
        internal static string String62 => Get("String62");
        internal static string String63 => Get("String63");
        internal static string String64 => Get("String64");
        internal static string String65 => Get("String65");
        internal static string String66 => Get("String66");
        internal static string String67 => Get("String67");
        internal static string String68 => Get("String68");
        internal static string String69 => Get("String69");
        internal static string String7 => Get("String7");
        internal static string String70 => Get("String70");
        internal static string String71 => Get("String71");
        internal static string String72 => Get("String72");
        internal static string String73 => Get("String73");
        internal static string String74 => Get("String74");
        internal static string String75 => Get("String75");
        internal static string String76 => Get("String76");
        internal static string String8 => Get("String8");
        internal static string String9 => Get("String9");
        internal static string SWRlabel53 => Get("SWRlabel53");
        internal static string WT_WGConfig => Get("WT_WGConfig");
        internal static string 上位机控制 => Get("上位机控制");
        internal static string 停止 => Get("停止");
        internal static string 协议 => Get("协议");
        internal static string 响 => Get("响");
        internal static string 响一次 => Get("响一次");
        internal static string 常响 => Get("常响");
        internal static string 开关 => Get("开关");
        internal static string 查询 => Get("查询");
        internal static string 蜂鸣器设置 => Get("蜂鸣器设置");
        internal static string 设备ID => Get("设备ID");
        internal static string 设置 => Get("设置");
        internal static string 读写器控制 => Get("读写器控制");
    }
}
