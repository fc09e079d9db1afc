namespace ReaderAPI
{
    /// <summary>
    /// 标识RFID读写器通讯协议版本
    /// </summary>
    public enum ProtocolVersion
    {
        /// <summary>
        /// 不支持的协议
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 802.11协议
        /// </summary>
        CRP = 1,
        /// <summary>
        /// 802.15.4通讯协议
        /// </summary>
        LRP = 2,
        /// <summary>
        /// 自定义模块组通讯协议
        /// </summary>
        RRP = 3,
        /// <summary>
        /// 门禁协议
        /// </summary>
        GXP = 4,
        /// <summary>
        /// 读写器集群协议
        /// </summary>
        YRP = 5,
        /// <summary>
        /// 通道转换器协议
        /// </summary>
        GRP = 6,
        /// <summary>
        /// 标签数据包协议
        /// </summary>
        PRP = 7,
        /// <summary>
        /// 协议分析器
        /// </summary>
        DRP = 8,
        /// <summary>
        /// LLRP协议
        /// </summary>
        LLRP = 9,
        /// <summary>
        /// Marks the end of the list and is not a protocol.
        /// </summary>
        End = 10,
        /// <summary>
        /// Protocol not set: each protocol is probed in turn.
        /// </summary>
        NULL = 11,
        JRRFID = 12,
        JRRFID_1 = 13,
        Handle = 14,
        Handle2 = 15,
        GXRFID = 16,
        VALLEZO = 17
    }
}
