namespace ReaderAPI.EntityClass
{
    /// <summary>
    /// 频率区域定义
    /// </summary>
    public enum FrequencyArea
    {
        /// <summary>
        /// 中国频段1
        /// </summary>
        CN1,
        /// <summary>
        /// 中国频段2
        /// </summary>
        CN2,
        /// <summary>
        /// 中国频段3
        /// </summary>
        CN3,
        /// <summary>
        /// FCC
        /// </summary>
        FCC,
        /// <summary>
        /// ETSI
        /// </summary>
        ETSI,
        /// <summary>
        /// 日本
        /// </summary>
        JP,
        /// <summary>
        /// 台湾
        /// </summary>
        TW,
        /// <summary>
        /// 印尼
        /// </summary>
        ID,
        /// <summary>
        /// 俄罗斯
        /// </summary>
        RUS,
        /// <summary>
        /// 自定义
        /// </summary>
        CUSTOM,
        /// <summary>
        /// 测试频段
        /// </summary>
        TEST= 0xFF
    }
}
