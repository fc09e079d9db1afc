/*
 * Holds the two-way mapping between message class names and their numeric protocol IDs. The static
 * constructor fills msgClass by name, then inverts it into msgType, so both tables hold the same
 * pairs. The message base classes look up their own short class name in msgClass when constructed,
 * so a key must match a subclass name exactly for that subclass to get its ID. Most IDs fit in one
 * byte, but 0x8900, 0x8904 and 0xEE00 use a second byte.
 */
using System.Collections.Generic;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// 消息ID
    /// </summary>
    class MessageType
    {

        /// <summary>
        /// 消息的ID类
        /// </summary>
        public static readonly Dictionary<string, uint> msgClass = new Dictionary<string, uint>();
        /// <summary>
        /// 消息的ID类
        /// </summary>
        public static readonly Dictionary<uint, string> msgType = new Dictionary<uint, string>();

        /// <summary>
        /// Runs once, before the first access to either table. The reverse table is built only
        /// after every name has been added.
        /// </summary>
        static MessageType()
        {
            #region 类名(message)

            msgClass.Add("IPConfig", 0x5C);    //4.1网络参数配置

            msgClass.Add("IPQuery", 0x5D);    //4.2网络参数查询

            msgClass.Add("GpoConfig", 0x61);  //4.3输出端口状态设置

            msgClass.Add("GpiQuery", 0x60);    //4.4输入端口状态查询

            msgClass.Add("RfLinkProfileConfig", 0x69);//4.5射频链路性能切换

            msgClass.Add("RfLinkProfileQuery", 0x6A);  //4.6射频链路性能查询

            msgClass.Add("GroupConfig", 0X6C);  //4.7分组长度设置

            msgClass.Add("GroupQuery", 0X6D);   //4.8分组长度查询

            msgClass.Add("ResetReader", 0X70);  //4.9重启读写器

            msgClass.Add("ComBaudrateConfig", 0X71);  //4.10串口波特率设置

            msgClass.Add("BaseBandVersionQuery", 0X72); //4.11基带固件版本号查询

            msgClass.Add("ReaderAddressConfig", 0X73); //4.12EPC协议设备地址设置

            msgClass.Add("WorkAntennaConfig", 0X74); //4.13工作天线设置

            msgClass.Add("WorkAntennaQuery", 0X75); //4.14工作天线查询

            msgClass.Add("PowerConfig", 0X76); //4.15发射功率设置(一次性设置所有天线,多用于4通道或单天线)

            msgClass.Add("PowerQuery", 0X77); //4.16发射功率查询(一次性变更所有天线,多用于4通道或单天线)

            msgClass.Add("PowerQuery8Ant", 0x97); //4.16.2 发射功率查询(8通道天线支持查询每个天线的配置功率)
            msgClass.Add("FrequencyConfig", 0X78); //4.17频率范围设置

            msgClass.Add("FrequencyQuery", 0X79); //4.18频率范围查询

            msgClass.Add("MsgSWRQuery", 0X7E); //4.19一个射频信号的SWR值查询

            msgClass.Add("ReadTag", 0X81); //5.1读标签

            msgClass.Add("WriteTag", 0X82); //5.2写标签

            msgClass.Add("LockTag", 0X83); //5.3锁定标签

            msgClass.Add("KillTag", 0X84); //5.4销毁标签

            msgClass.Add("EpcMatchConfig", 0X85); //5.5标签掩码配置

            msgClass.Add("EpcMatchQuery", 0X86); //5.6标签掩码查询

            msgClass.Add("RealTimeInventory", 0X89); //5.7实时盘存
            // These two IDs keep 0x89 in the upper byte and add a low-byte suffix, so they stay
            // distinct from the one-byte 0x89 entry.
            msgClass.Add("RxdRealTimeInventory", 0X8900); //5.7.1实时盘存上传
            msgClass.Add("RxdRealTimeInventoryError", 0X8904); //5.7.2实时盘存中止消息上传
            msgClass.Add("FastInventory", 0X8A); //5.8快速EPC实时盘存

            msgClass.Add("CustomizedSessionTargetInventory", 0X8B); //5.9自定义Session和Target实时盘存

            msgClass.Add("FastTidConfig", 0X8C); //5.10快速TID配置

            msgClass.Add("FastTidSaveAndConfig", 0X8D); //5.11快速TID配置掉电保存

            msgClass.Add("FastTidQuery", 0X8E); //5.12快速TID查询

            msgClass.Add("WriteTagBlock", 0X94); //5.13块写标签

            msgClass.Add("RfLinkProfileDelayConfig", 0XEE00);

            //升级软件
            msgClass.Add("UpdateStartByNet", 0XF0); //7.1网口开始升级消息

            msgClass.Add("UpdateStartByCom", 0XF1); //7.2串口开始升级消息

            msgClass.Add("UpdateComData", 0XF2); //7.3发送升级数据

            msgClass.Add("UpdateGetCtrlBoardVer", 0XF3); //7.4获取控制板版本信息

            msgClass.Add("MsgProtocolTypeConfig", 0XF9); //7.5多协议配置消息

            msgClass.Add("MsgProtocolTypeQuery", 0XFA); //7.6多协议查询消息
            #endregion

            #region 消息类型
            // If two names shared one ID, this Add would throw, so every ID above must be unique,
            // not only every name.
            foreach (string key in msgClass.Keys)
            {
                msgType.Add(msgClass[key], key);

            }
            #endregion

        }
    }
}
