using System;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// Builds the idle-mode command and reads back a single result byte.
    /// </summary>
    class MsgIdelModeConfig : BaseMessage
    {
        #region 空闲模式
        #region 设置空闲模式相关成员
        //13.43	配置空闲模式
        //本命令用于配置设备的空闲工作模式及退出工作任务的时间。

        //表152	工作命令域定义表
        //序号	报文域	字节数	值/示例	说 明
        //1	标签字	1	{ 0 ,1}	0:读写器；1：控制器
        //参数	按顺序存放	
        //1	空闲模式	1	 	返回命令: 0：不处理；1：唤醒不应答；2：唤醒应答；3：休眠
        //2	标签字2	1	{ 0 ,1} 	 0:读写器 1:控制器
        //3	空闲时间	2	{ n | n=11…65535 }	单位：秒


        /// <summary>
        /// 接收的信息
        /// </summary>
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                // Returns null when the reply carries no message data.
                byte[] msgdata = Decode.getRxMessageData(this.rxData);
                if (msgdata == null)
                {
                    return null;
                }

                return new ReceivedInfo(msgdata);

            }
        }

        /// <summary>
        /// 接收信息
        /// </summary>
        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="buff">接收信息BUFF数据</param>
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {

            }

            /// <summary>
            /// 修改结果
            /// </summary>
            public Byte ConfigResult
            {
                get
                {
                    byte result = 0;

                    // An empty reply reads as result 0.
                    if (buff.Length >= 1)
                    {
                        result = buff[0];

                    }

                    return result;
                }
            }
        }
        #endregion

        #region 成员变量定义

        #region 配置空闲模式相关成员
        #endregion

        #endregion

        /// <summary>
        /// 功能：设置设备的空闲工作模式
        /// </summary>
        /// <param name="mode">空闲模式</param>
        /// <param name="time">空闲时间，单位：秒</param>
        public MsgIdelModeConfig(byte mode,UInt16 time)
        {
            //初始化命令内容结构
            msgBody = new Byte[5];

            //初始化各个字节
            //本命令用于配置设备的空闲工作模式及退出工作任务的时间。
            msgBody[0] = 0x01; //标签字:0:读写器
            // Mode is passed through unchecked. The table lists 0 to 3, and values outside that
            // range go to the device as given.
            msgBody[1] = mode; //0：不处理；1：唤醒不应答；2：唤醒应答；3：休眠
            // Both tag-word bytes are 0x01, although the inline notes name 0 as the reader value.
            msgBody[2] = 0x01; //标签字:0:读写器
            // Idle time is big-endian in seconds. The table gives a range of 11 to 65535, but no
            // check is made here. For example, 600 s is sent as 0x02, 0x58.
            msgBody[3] = (byte)(time>>8);   //2字节空闲时间
            msgBody[4] = (byte)(time);   

            
        }
        #endregion

    }
}
