namespace RFIDDemo
{
    /// <summary>
    /// 读写器的扫描参数（配置文件ScanParamer节点）；Tid、User、Reserve、Select参数为空表示不使用
    /// </summary>
    public class ScanParameterNode
    {
        /// <summary>
        /// Values stay text as stored in the file, e.g. TidParam "0,6".
        /// </summary>
        public string Antenna { get; set; }
        public string IsLoop { get; set; }
        public string Q { get; set; }
        public string TidParam { get; set; }
        public string UserDataParam { get; set; }
        public string ReserveDataParam { get; set; }
        public string SelectParam { get; set; }
    }
}
