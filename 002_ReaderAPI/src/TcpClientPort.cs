namespace ReaderAPI {
    /// <summary>
    /// A TCP client link; connStr is "ip:port".
    /// </summary>
    internal class TcpClientPort : IPort {

        public TcpClientPort(string connStr)
            : base(connStr) {
            port = PortType.TcpClient;
        }

    }
}
