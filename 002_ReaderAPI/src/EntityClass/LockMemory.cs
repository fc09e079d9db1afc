namespace ReaderAPI.EntityClass
{
    /// <summary>
    /// 要锁定的标签的内存块
    /// </summary>
    public enum LockMemory
    {
        /// <summary>
        /// kill密码区
        /// </summary>
        KillPassword,
        /// <summary>
        /// acess密码区
        /// </summary>
        AccessPassword,
        /// <summary>
        /// EPC号
        /// </summary>
        EPC,
        /// <summary>
        /// TID区
        /// </summary>
        TID,
        /// <summary>
        /// 用户区
        /// </summary>
        User

    }
}
