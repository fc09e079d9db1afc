namespace ReaderAPI.EntityClass
{
    /// <summary>
    /// 锁定类型
    /// </summary>
    public enum LockType
    {
        /// <summary>
        /// 解锁
        /// </summary>
        UnLock,
        /// <summary>
        /// 锁定
        /// </summary>
        Lock,
        /// <summary>
        /// 永久解锁
        /// </summary>
        PermanentUnLock,
        /// <summary>
        /// 永久锁定
        /// </summary>
        PermanentLock
        
    }
}
