namespace ReaderAPI
{
    /// <summary>
    /// 日志级别定义
    /// </summary>
    public enum LogType:int
    {
        /// <summary>
        /// 调试
        /// </summary>
        Debug=0,
        /// <summary>
        /// 信息
        /// </summary>
        Info=1,
        /// <summary>
        /// 错误
        /// </summary>
        Error=2,
        /// <summary>
        /// 警告
        /// </summary>
        Warn=3,
        /// <summary>
        /// 致命错误
        /// </summary>
        Fatal=4
        
    }

    /// <summary>
    /// Receives log events at the levels defined in LogType.
    /// </summary>
    public delegate void LogChangeDelegate(LogChangeEventArgs arg);
}

namespace ReaderAPI
{
    /// <summary>
    /// The argument of LogChangeDelegate.
    /// </summary>
    public class LogChangeEventArgs : System.EventArgs
    {
    }
}
