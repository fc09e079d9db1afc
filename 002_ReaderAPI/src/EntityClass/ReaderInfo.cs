using System;

namespace ReaderAPI.EntityClass
{
    /// <summary>
    /// 读写设备信息
    /// </summary>
    public class ReaderInfo
    {
        /// <summary>
        /// 硬件-固件版本号
        /// </summary>
        public string Version;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 上电时间
        /// </summary>
        public int PoweredOnTime;
    }
}
