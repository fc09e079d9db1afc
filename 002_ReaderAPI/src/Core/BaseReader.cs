/*
 * Manages one reader's connection. A constructor sets the name, protocol and port, either from its
 * arguments or from the config entry matching the name. Connect or ConnectAsServer then builds the
 * link in iComm, attaches a protocol decoder, subscribes to the link's message, raw-buffer and
 * broken-link events and starts its process thread. Received events are raised again through this
 * class's own events, while API errors go through one static event shared by all readers. The Send
 * overloads push bytes or message objects through iComm, and Disconnect or Dispose sends the
 * protocol's disconnect message if there is one, closes the link, unsubscribes and stops the
 * thread.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Net.Sockets;


namespace ReaderAPI.Core
{
    internal abstract class BaseReader: IDisposable
    {
        /// <summary>
        /// Active link. It stays null until Connect or ConnectAsServer creates one, and Disconnect
        /// closes it without clearing the field.
        /// </summary>
        protected ICommunication iComm;
        public string ReaderName = "Reader1";
        private bool isExistReaderConfig = true;
        /// <summary>
        /// Port used by Connect. Only the two-argument constructor and the config-driven
        /// constructor set it; otherwise it stays null.
        /// </summary>
        public IPort CommPort;
        public ProtocolVersion ProtocolVer;
        private Socket server;
        /// <summary>
        /// Connection string used only by ConnectAsServer, both to find the registered socket and
        /// to open the link. Only the three-string constructor sets it.
        /// </summary>
        public string connStr;
        /// <summary>
        /// 指令消息监听事件
        /// </summary>
        public event MessageNotificationReceivedHandle OnMessageNotificationReceived;
        /// <summary>
        /// 全局API错误异常处理事件
        /// </summary>
        public static event ApiExceptionHandle OnApiException;
        /// <summary>
        /// 原始消息监听事件
        /// </summary>
        public event BufferReceivedHandle OnBufferReceived;
        /// <summary>
        /// 断开连接或通讯异常
        /// </summary>
        public event BrokenConnetHandle OnBrokenConnectReceived;
        /// <summary>
        /// 监听是否连接状态.
        /// </summary>
        public bool IsConnected
        {
            // Gives false while no link exists, otherwise whatever the link reports.
            get
            {
                bool result = false;
                if (iComm != null) result = iComm.isConnected;
                return result;
            }
        }
        /// <summary>
        /// 监听指令接收事件
        /// </summary>
        /// <param name="e"></param>
        void iConn_OnMsgReceived(IMessageNotification e)
        {
            if (this.OnMessageNotificationReceived != null)
            {
                // Raised again with this reader as the sender.
                OnMessageNotificationReceived(this, e);
            }
        }
        /// <summary>
        /// 获取错误信息
        /// </summary>
        /// <param name="e"></param>
        protected internal static void TrigerApiException(ErrInfo e)
        {
            // The event is static, so each attached handler receives errors from every reader;
            // with no handler attached, the error is dropped.
            if (BaseReader.OnApiException != null)
                BaseReader.OnApiException(e);
        }
        /// <summary>
        /// 监听原始数据报文，供调试使用
        /// </summary>
        /// <param name="e"></param>
        void iConn_OnBuffReceived(byte[] e)
        {
            if (OnBufferReceived != null)
            {
                OnBufferReceived(this, e);
            }
        }

        /// <summary>
        /// Unlike the other forwarders, this one passes no sender, only the notification.
        /// </summary>
        public void OnBrokenConnect(IMessageNotification e)
        {
            if (this.OnBrokenConnectReceived != null)
            {
                OnBrokenConnectReceived(e);
            }
        }
        public BaseReader()
        {
        }

        public BaseReader(string readerName, IPort commPort)
        {
            ReaderName = readerName;
            CommPort = commPort;
        }
        /// <summary>
        /// Builds the port from the config entry whose name matches readerName. With no match,
        /// ProtocolVer keeps its default and CommPort stays null, so a later Connect logs and
        /// returns false. Enum.Parse throws if the config text is not a member name.
        /// </summary>
        public BaseReader(string readerName)
        {
            ReaderName = readerName;
            ConfigFile conf = new ConfigFile();
            ConfigFileItem reader = conf.FindReaderItem(ReaderName);
            if (reader != null)
            {
                ProtocolVer = (ProtocolVersion)Enum.Parse(typeof(ProtocolVersion), reader.Protocol);
                PortType portType = (PortType)Enum.Parse(typeof(PortType), reader.PortType);
                // Port types without a case here leave CommPort null.
                switch (portType)
                {
                    case PortType.TcpClient:
                    // A TcpServer entry is opened through the same client port class as TcpClient.
                    case PortType.TcpServer:
                        CommPort = new TcpClientPort(reader.ConnStr);
                        break;
                    case PortType.RS232:
                        // byte.Parse throws when the address is not a whole number from 0 to 255.
                        if (reader.isRs485)
                            CommPort = new Rs485Port(reader.ConnStr,byte.Parse(reader.address));
                        else CommPort = new Rs232Port(reader.ConnStr);
                        break;
                    case PortType.USBClient:
                        CommPort = new USBClientPort(reader.ConnStr);
                        break;
                }
            }
        }
        /// <summary>
        /// Builds no port and keeps only connStr, which ConnectAsServer uses to look up an already
        /// registered socket.
        /// </summary>
        public BaseReader(string readerName, string protocolStr, string connStr)
        {
            ReaderName = readerName;
            ProtocolVer = (ProtocolVersion)Enum.Parse(typeof(ProtocolVersion), protocolStr);
            this.connStr = connStr;
        }
        /// <summary>
        /// 连接到指定服务端
        /// </summary>
        /// <returns></returns>
        public bool ConnectAsServer() {
            Socket clientSocket = null;
            
            // The socket must already be registered with the server manager under connStr;
            // otherwise nothing is created and the method returns false.
            clientSocket = ReaderAPI.Server.ServerReaderManager.Instance.FindSocket(connStr);
            if (clientSocket == null)
            {
                return false;
            }
            iComm = new Communication.Server(clientSocket);
            // Protocols without a case here get no decoder assigned by this method.
            switch (this.ProtocolVer)
            {
                case ProtocolVersion.CRP:
                    iComm.iProcess = new ReaderAPI.Protocol.CRP.Decode();
                    break;
                case ProtocolVersion.LRP:
                    iComm.iProcess = new ReaderAPI.Protocol.LRP.Decode();
                    break;
                case ProtocolVersion.GRP:
                    iComm.iProcess = new ReaderAPI.Protocol.GRP.Decode();
                    break;
                case ProtocolVersion.GXP:
                    iComm.iProcess = new ReaderAPI.Protocol.GXP.Decode();
                    break;
                case ProtocolVersion.RRP:
                    iComm.iProcess = new ReaderAPI.Protocol.RRP.Decode();
                    break;
                case ProtocolVersion.VALLEZO:
                    iComm.iProcess = new Protocol.VALLEZO.Decode();
                    break;
            }
            try
            {
                // Handlers are attached and the thread is started only after Open succeeds.
                // Exceptions are logged and reported as false, whereas Connect rethrows them.
                if (iComm.Open(this.connStr))
                {
                    iComm.OnMsgReceived += new MsgReceivedHandle(iConn_OnMsgReceived);
                    iComm.OnBuffReceived += new BuffReceivedHandle(iConn_OnBuffReceived);
                    iComm.OnBrokenConnect += OnBrokenConnect;
                    iComm.threadProcess = new Thread(iComm.process);
                    iComm.threadProcess.Start();
                    if (iComm.iProcess.ConnectMessage != null)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            IMessage connectMessage = iComm.iProcess.ConnectMessage;
                        }
                    }
                        return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ProtocolVer.ToString()+":"+ex.Message);
                return false;
            }
            return false;
        }
        /// <summary>
        /// 连接读写器，返回值为true，连接成功
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            try
            {
                // Reading Port on a null CommPort throws inside this try, so it is logged and
                // false is returned. TcpServer and other unlisted types create nothing, which
                // leaves iComm as it was (null on a first call) and gives false.
                switch (this.CommPort.Port)
                {
                    case PortType.RS232:
                        iComm = new Communication.RS232();
                        break;
                    case PortType.TcpClient:
                        iComm = new Communication.TcpClient();
                        break;
                    case PortType.USBClient:
                        iComm = new Communication.USBClient();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Fatal(ex.Message);
                return false;
            }
            if (iComm != null)
            {
                // The decoder class is found by name: for example, ProtocolVer CRP gives
                // ReaderAPI.Protocol.CRP.Decode. Passing true makes a missing type throw here,
                // outside any try.
                Type t = Assembly.GetExecutingAssembly().GetType("ReaderAPI.Protocol." + this.ProtocolVer + ".Decode", true);
                iComm.iProcess = (IProcess)Activator.CreateInstance(t);
                try
                {
                    if (iComm.Open(this.CommPort.ConnStr))
                    {
                        iComm.OnMsgReceived += new MsgReceivedHandle(iConn_OnMsgReceived);
                        iComm.OnBuffReceived += new BuffReceivedHandle(iConn_OnBuffReceived);
                        iComm.OnBrokenConnect += OnBrokenConnect;
                        iComm.threadProcess = new Thread(iComm.process);
                        iComm.threadProcess.Start();
                        Thread.Sleep(100);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ProtocolVer.ToString() + ":" + ex.Message);
                    // Open failures are logged and then passed on to the caller.
                    throw;
                }
            }
            return false;
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public void Disconnect()
        {
            // Requires iProcess to be set whenever iComm exists. isConnected is cleared before the
            // disconnect message is sent with a 500 ms timeout, and that timeout stays stored on
            // the message object.
            if ((this.iComm!=null)&&(iComm.iProcess.DisconnectMessage != null))
            {
                iComm.isConnected = false;
                IMessage msg = iComm.iProcess.DisconnectMessage;
                this.Send(msg, 500);
            }
            if (iComm != null)
            {
                iComm.Close();
                // Removing a newly built delegate still works, because delegate removal matches on
                // target and method.
                iComm.OnMsgReceived -= new MsgReceivedHandle(iConn_OnMsgReceived);
                iComm.OnBuffReceived -= new BuffReceivedHandle(iConn_OnBuffReceived);
                iComm.OnBrokenConnect -= OnBrokenConnect;
            }
            // The thread is left alone when Disconnect runs on that same thread or when the thread
            // has already stopped; any exception from Abort is swallowed.
            if (iComm != null && iComm.threadProcess != null && iComm.threadProcess != Thread.CurrentThread && iComm.threadProcess.ThreadState != ThreadState.Stopped)
            {
                try
                {
                    iComm.threadProcess.Abort();
                }
                catch { }
            }
        }
        /// <summary>
        /// 发送指定数据
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool Send(byte[] msg)
        {
            if (iComm == null || msg == null) return false;
            // Returns true only when the link reports every byte as sent. A null msg or a missing
            // link gives false without sending.
            return iComm.Send(msg) == msg.Length;
        }
        /// <summary>
        /// 发送指定消息对象
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public virtual bool Send(IMessage msg)
        {
            if (msg == null) return false;
            try
            {
                // The OnExecuting hook runs before the link is checked. If it throws, the error is
                // logged and the message is not sent.
                msg.TrigerOnExecuting(this);
            }
            catch (Exception ex)
            {
                Log.Error("LRP:" + ex.Message);
                return false;
            }
            if (iComm == null) return false;
            // Sends with the message's own Timeout. OnExecuted fires afterwards whether or not the
            // send succeeded, and it has no try around it.
            bool result = iComm.Send(msg,msg.Timeout);
            msg.TrigerOnExecuted(this);
            return result;
        }
        /// <summary>
        /// 指定超时时间，发送消息对象
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public bool Send(IMessage msg, int timeout) {
            // Timeout is set before the call is handed on, so a null msg throws here instead of
            // returning false, and the new timeout stays on the message.
            msg.Timeout = timeout;
            return Send(msg);
        }      

        public void Dispose()
        {
            // Disconnect leaves iComm set, so calling Dispose again repeats the whole teardown.
            if(iComm!=null)
            {
                this.Disconnect();
            }
        }
    }
}
