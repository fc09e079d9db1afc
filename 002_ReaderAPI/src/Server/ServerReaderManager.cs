using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;

namespace ReaderAPI.Server
{
    /// <summary>
    /// Listens for readers that dial in and holds their sockets, keyed by the reader's "ip:port".
    /// A reader is taken when ReaderConfigFile.xml has a Client whose Port Type is TcpServer and
    /// whose ConnStr is the reader's IP (a ":port" after it is ignored); that entry gives its name
    /// and protocol. Others are closed and reported.
    /// </summary>
    public class ServerReaderManager
    {
        public static readonly ServerReaderManager Instance = new ServerReaderManager();

        private readonly Dictionary<string, Socket> sockets = new Dictionary<string, Socket>();

        /// <summary>
        /// Raised for each reader that dialled in and is connected.
        /// </summary>
        public event Action<CommonReader> OnReaderConnected;

        /// <summary>
        /// Listens on port (0 picks a free one) and returns the port.
        /// </summary>
        public int Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Any, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    Socket socket = listener.AcceptSocket();
                    try
                    {
                        Accept(socket);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Server:" + ex.Message);
                    }
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private void Accept(Socket socket)
        {
            IPEndPoint ep = (IPEndPoint)socket.RemoteEndPoint;
            string key = ep.Address + ":" + ep.Port;
            XmlNode client = new ConfigFile().root.SelectSingleNode("//Client[Port/@Type='TcpServer' and substring-before(concat(Port,':'),':')='" + ep.Address + "']");
            if (client == null)
            {
                socket.Close();
                Util.logAndTriggerApiErr(key, "FFF16", "", LogType.Warn);
                return;
            }
            lock (sockets) sockets[key] = socket;
            CommonReader reader = new CommonReader(Util.XmlString(client.Attributes["Name"].Value), PortType.TcpServer.ToString(), key);
            reader.Protocol = (ProtocolVersion)Enum.Parse(typeof(ProtocolVersion), client.FirstChild.Attributes["Protocol"].Value);
            reader.ConnectAsServer();
            if (reader.IsConnected) OnReaderConnected?.Invoke(reader);
            else socket.Close();
        }

        /// <summary>
        /// The accepted socket of the reader at connStr, or null.
        /// </summary>
        public Socket FindSocket(string connStr)
        {
            lock (sockets) return sockets.TryGetValue(connStr, out Socket s) ? s : null;
        }
    }
}
