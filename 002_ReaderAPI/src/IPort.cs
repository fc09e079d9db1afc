/*
 * Base for port descriptions, holding a connection type and a connection string that subclasses
 * set in their constructors.
 */
namespace ReaderAPI {
    internal abstract class IPort {

        protected PortType port;
        public PortType Port {
            get { return port; }
        }

        protected string connStr = "";
        public string ConnStr {
            get { return connStr; }
        }

        public IPort() {

        }

        protected IPort(string connStr) {
            this.connStr = connStr;
        }
    }
}
