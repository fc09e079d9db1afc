/*
 * Defines the contracts the core works through. An IProcess splits received bytes into message
 * frames through its out list, turns a frame into a notification, reads a frame's message ID, and
 * supplies the connect and disconnect messages. IMessage extends a notification with send-side
 * settings (whether a reply is expected, a timeout, the bytes to transmit) and hooks fired around
 * execution.
 */
using System.Collections.Generic;

namespace ReaderAPI.Core
{
    internal interface IProcess
    {
        IMessage ConnectMessage { get;}
        IMessage DisconnectMessage { get;  }
        void Parse(byte[] buff, out List<byte[]> msgs);

        IMessageNotification ParseMessageNotification(byte[] recvMsg);
        uint GetMessageID(byte[] msg);
    }

    internal interface IMessageNotification
    {
        byte[] ReceivedData { get;set;}
        uint MessageID { get;}
        MsgStatusCode StatusCode { get; set; }
        string ErrInfo { get;}
        string GetMessageType();
        IMessageNotification Clone();

        string ToXml();

    }

    internal interface IMessage: IMessageNotification
    {
        
        bool IsReturn { get; set; }
        int Timeout { get; set; }
        byte[] TransmitterData { get; set;}

        void TrigerOnExecuting(object obj);
        void TrigerOnExecuted(object obj);
        byte[] FromXml(string xmlStr);

    }
}
