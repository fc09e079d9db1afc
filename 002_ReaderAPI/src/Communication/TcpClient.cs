/*
 * Declares TcpClient as a NetSocket with only an empty constructor.
 */
using ReaderAPI;
using ReaderAPI.Core;

using System.Net.Sockets;

namespace ReaderAPI.Communication
{
    internal class TcpClient : NetSocket
    {
        public TcpClient()
        {

        }
    }
}
