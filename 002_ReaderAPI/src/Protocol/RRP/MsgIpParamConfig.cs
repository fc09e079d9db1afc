/*
 * Builds the network settings command by packing the remote endpoint, the reader endpoint, the
 * gateway and the network mode into a fixed 18-byte body. Each IPv4 address is written with its
 * octets reversed, and each port goes low byte first. StatusCode then turns the one-byte reply
 * into Success, Failed or Timeout.
 */
using System;
using System.Net;

namespace ReaderAPI.Protocol.RRP
{

    class MsgIpParamConfig : BaseMessage
    {
        public MsgIpParamConfig(
            IPEndPoint remoteIpEndPoint,IPEndPoint readerIpEndPoint,IPAddress readerGateway,EntityClass.NetWorkMode mode)
        {
            // Layout is remote IP 4, remote port 2, reader IP 4, reader port 2, gateway 4 and mode
            // 1; k reaches 16 for the mode, and the final byte keeps its zero.
            msgBody = new byte[7 + 4 + 7];

            int k = 0;

            // Needs IPv4 dotted text, so that each of the four parts parses as one byte.
            string[] tmpIp = remoteIpEndPoint.Address.ToString().Split(new char[] { '.' });

            for (int i = tmpIp.Length - 1; i >= 0;i-- )
            {
                msgBody[k] = Byte.Parse(tmpIp[i]);
                k++;
            }
            // The port is little-endian: 4001 (0x0FA1) becomes 0xA1 then 0x0F.
            msgBody[k] = (byte)(remoteIpEndPoint.Port & 0xFF);
            k++;
            msgBody[k] = (byte)((remoteIpEndPoint.Port >> 8) & 0xFF);
            k++;


            tmpIp = readerIpEndPoint.Address.ToString().Split(new char[] { '.' });
            for (int i = tmpIp.Length - 1; i >= 0; i--)
            {
                msgBody[k] = Byte.Parse(tmpIp[i]);
                k++;
            }
            msgBody[k] = (byte)(readerIpEndPoint.Port & 0xFF);
            k++;
            msgBody[k] = (byte)((readerIpEndPoint.Port >> 8) & 0xFF);
            k++;
            tmpIp = readerGateway.ToString().Split(new char[] { '.' });
            for (int i = tmpIp.Length - 1; i >= 0; i--)
            {
                msgBody[k] = Byte.Parse(tmpIp[i]);
                k++;
            }



            // The NetWorkMode value is cast straight to a byte, so its enum numbering is the wire
            // code.
            msgBody[k] = (byte)mode;
        }

        public override MsgStatusCode StatusCode
        {
            get
            {
                if (rxData == null)
                    return MsgStatusCode.Timeout;

                if (ReceivedMessage.Result == true)
                    statusCode = MsgStatusCode.Success;
                else
                    statusCode = MsgStatusCode.Failed;

                return statusCode;
            }
            set
            {
                statusCode = value;
            }
        }

        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                    return null;

                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff) { }

            public bool Result
            {
                get
                {
                    bool result = false;

                    if (buff.Length >= 1)
                    {
                        result = (buff[0] == 0x01);
                    }

                    return result;
                }
            }
        }
    }
}
