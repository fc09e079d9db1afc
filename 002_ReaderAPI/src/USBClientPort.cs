/*
 * Describes a USB connection whose connection string is the vendor and product IDs in decimal,
 * joined by a colon.
 */
namespace ReaderAPI {
    class USBClientPort : IPort{

        public USBClientPort(int vid, int pid)
            : this("") {
            this.connStr = vid.ToString() + ":" + pid.ToString();
        }

        public USBClientPort(string conStr)
            : base(conStr) {
            port = PortType.USBClient;
        }

    }
}
