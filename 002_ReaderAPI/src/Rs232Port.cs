namespace ReaderAPI {
    /// <summary>
    /// A serial link; connStr is "port,baud", for example "COM3,115200".
    /// </summary>
    internal class Rs232Port : IPort {

        public Rs232Port(string connStr)
            : base(connStr) {
            port = PortType.RS232;
        }

    }
}
