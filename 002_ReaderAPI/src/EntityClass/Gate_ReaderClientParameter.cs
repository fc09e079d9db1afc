/*
 * TCP client settings: an enable flag plus the target IP and port.
 */
using System;
using System.Net.Sockets;

namespace ReaderAPI.EntityClass
{
    public class Gate_ReaderClientParameter
    {
        public bool IsEnable;
        public String IP;
        public UInt16 Port;
    }
}
