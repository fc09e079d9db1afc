namespace ReaderAPI.EntityClass
{
    /// <summary>
    /// 网络模式
    /// </summary>
    public enum NetWorkMode
    {
        /// <summary>
        /// UDP模式
        /// </summary>
        UDP=0,
        /// <summary>
        /// Tcp客户端
        /// </summary>
        TcpClient,
        /// <summary>
        /// UDP服务端（上报模式）
        /// </summary>
        UdpServer,
        /// <summary>
        /// Tcp服务端
        /// </summary>
        TcpServer
        
    }
}
