/*
 * Port kinds, with TcpClient as 0, then RS232, USBClient and TcpServer.
 */
namespace ReaderAPI
{
    enum PortType
    {
        TcpClient=0,
        RS232,
        USBClient,
        TcpServer
    }
}
