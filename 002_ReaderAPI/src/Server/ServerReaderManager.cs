using System.Collections.Generic;
using System.Net.Sockets;

namespace ReaderAPI.Server
{
    /// <summary>
    /// Holds the sockets of readers that dialled in, keyed by the reader's "ip:port".
    /// </summary>
    internal class ServerReaderManager
    {
        public static readonly ServerReaderManager Instance = new ServerReaderManager();

        private readonly Dictionary<string, Socket> sockets = new Dictionary<string, Socket>();

        /// <summary>
        /// The accepted socket of the reader at connStr, or null.
        /// </summary>
        public Socket FindSocket(string connStr)
        {
            lock (sockets) return sockets.TryGetValue(connStr, out Socket s) ? s : null;
        }
    }
}
