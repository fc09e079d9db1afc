namespace RFIDDemo
{
    /// <summary>
    /// 标签过滤方式
    /// </summary>
    public enum Filter_Type
    {
        FILTER_NULL
    }
}
