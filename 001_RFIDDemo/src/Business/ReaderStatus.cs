namespace RFIDDemo.Business
{
    /// <summary>
    /// 读写器连接状态
    /// </summary>
    public class ReaderStatus
    {
        public static readonly ReaderStatus Instance = new ReaderStatus();

        /// <summary>
        /// 当前读写器是否已连接
        /// </summary>
        public bool connStatus
        {
            // A reader not yet created reads as not connected.
            get { return Common.Reader != null && Common.Reader.IsConnected; }
        }
    }
}
