namespace ReaderAPI.EntityClass
{
    /// <summary>
    /// 标签内存块数据
    /// </summary>
    public enum MemoryBank
    {
        /// <summary>
        /// 保留区
        /// </summary>
        ReservedMemory,
        /// <summary>
        /// EPC块
        /// </summary>
        EPCMemory,
        /// <summary>
        /// TID块
        /// </summary>
        TIDMemory,
        /// <summary>
        /// 用户块
        /// </summary>
        UserMemory,
        /// <summary>
        /// EAS区
        /// </summary>
        EAS

    }
}
