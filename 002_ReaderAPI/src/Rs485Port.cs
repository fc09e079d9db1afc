/*
 * Describes an RS485 link as a serial port plus a one-byte reader address, and reports it with the
 * RS232 port type.
 */
namespace ReaderAPI {
    internal class Rs485Port : IPort {

        private byte address;

        public byte Address {
            get { return address; }
            set { address = value; }
        }

        public Rs485Port(string portName, BaudRate baudRate, byte address)
            : this("", address) {
            // Drops the first character of the baud rate's enum name.
            connStr = portName + "," + baudRate.ToString().Substring(1);
        }

        public Rs485Port(string connStr, byte address)
            : base(connStr) {
            port = PortType.RS232;
            this.address = address;
        }

    }
}
