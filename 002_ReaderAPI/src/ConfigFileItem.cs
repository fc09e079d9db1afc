namespace ReaderAPI {
    /// <summary>
    /// Holds one reader's connection settings. String setters store values through
    /// Util.XmlStringReplace and getters return them through Util.XmlString, so the internal fields
    /// hold the converted form, not what was assigned.
    /// </summary>
    public class ConfigFileItem {
        internal string name = "Client1";
        /// <summary>
        /// The reader name.The max length is 64.
        /// Default value is Client1.
        /// </summary>
        public string ReaderName {
            get { return Util.XmlString(name); }
            // Code that reads the internal field directly sees the converted value, not the string
            // passed to this setter.
            set { name = Util.XmlStringReplace(value); }
        }

        internal string group = "Group1";
        /// <summary>
        /// The reader group name.The max length is 64.
        /// Default value is Group1.
        /// </summary>
        public string ReaderGroup {
            get { return Util.XmlString(group); }
            set { group = Util.XmlStringReplace(value); }
        }

        internal string type = "TcpClient";
        /// <summary>
        /// It represents the connect mode type.If you use TCP/IP as connect mode,the value is TcpClient.
        /// If you use TCP/IP as connect mode,the value is TcpClient.
        /// If you use RS232 or RS485 as connect mode,the value is RS232.
        /// If you use USB as connect mode,the value is USBClient.
        /// </summary>
        public string PortType {
            get { return Util.XmlString(type); }
            set { type = Util.XmlStringReplace(value); }
        }

        internal string protocol = "CRP";
        /// <summary>
        /// Protocol,We have three protocol calls CRP,LRP and ALN.Especially,LRP is compatible with ALN.
        /// Default is CRP.
        /// </summary>
        public string Protocol {
            get { return Util.XmlString(protocol); }
            set { protocol = Util.XmlStringReplace(value); }
        }

        /// <summary>
        /// Defaults to the same value as protocol. Neither the setter nor the constructor checks
        /// that the two stay equal.
        /// </summary>
        internal string subprotocol = "CRP";
        /// <summary>
        /// This value should be equal to Protocol.
        /// </summary>
        public string SubProtocol {
            get { return Util.XmlString(subprotocol); }
            set { subprotocol = Util.XmlStringReplace(value); }
        }

        /// <summary>
        /// PortNum, IsRs485 and Address are stored as given, with no string conversion.
        /// </summary>
        internal int portnum = 4;
        /// <summary>
        /// The port num of TCP/IP connect mode.
        /// Default:4.
        /// </summary>
        public int PortNum {
            get { return portnum; }
            set { portnum = value; }
        }

        internal string connStr = "192.168.1.116:9090";
        /// <summary>
        /// IP and Port of TCP/IP connect mode.
        /// Default:192.168.1.116:9090.
        /// </summary>
        public string ConnStr {
            get { return Util.XmlString(connStr); }
            set { connStr = Util.XmlStringReplace(value); }
        }

        /// <summary>
        /// Defaults to false and address to null. The seven-argument constructor sets neither, so
        /// RS485 settings must be assigned afterwards.
        /// </summary>
        internal bool isRs485;
        /// <summary>
        /// To set this parameter to true when using RS485 connect mode.
        /// </summary>
        public bool IsRs485 {
            get { return isRs485; }
            set { isRs485 = value; }
        }

        internal string address;
        /// <summary>
        /// Reader address when connect to reader using RS485 connect mode.
        /// </summary>
        public string Address {
            get { return address; }
            set { address = value; }
        }

        
        /// <summary>
        /// Constructor (do nothing)
        /// </summary>
        public ConfigFileItem() {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Reader name.Length is 1-64</param>
        /// <param name="group">The reader's group name.Length is 1-64</param>
        /// <param name="portType">Connection type</param>
        /// <param name="protocol">Reader communication protocol</param>
        /// <param name="subprotocol">Reader communication protocol</param>
        /// <param name="connStr">
        /// Connection parameters. If the connection type is TCP/IP,
        /// this is default to whether IP address and port, such as "192.168.1.112:6000",
        /// If RS232,this is COM port ComID, etc. Baud rate,such as "COM4,115200"
        /// If UsbHid,this is USB port VID and PID,such as "2414:1002",
        /// also you can connect reader to USB port using USB virtual serial port to make it to be a virtual serial port,
        /// in the situation,this is COM port ComID, etc. Baud rate,such as "COM4,115200"
        /// </param>
        public ConfigFileItem(string name, string group, string portType,
                 string protocol, string subprotocol, int portnum, string connStr) {
            // Applies the same conversion as the property setters, so an item built here matches
            // one filled in through the properties.
            this.name = Util.XmlStringReplace(name);
            this.group = Util.XmlStringReplace(group);
            this.type = Util.XmlStringReplace(portType);
            this.protocol = Util.XmlStringReplace(protocol);
            this.subprotocol = Util.XmlStringReplace(subprotocol);
            this.portnum = portnum;
            this.connStr = Util.XmlStringReplace(connStr);
        }
    }
}
