using System.Threading;
using ReaderAPI.EntityClass;

namespace ReaderAPI
{
    /// <summary>
    /// 消息执行状态码定义
    /// </summary>
    enum MsgStatusCode
    {
        /// <summary>
        /// 超时
        /// </summary>
        Timeout = -1,
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 失败
        /// </summary>
        Failed = 1
    }
}

namespace ReaderAPI.Core
{
    /// <summary>
    /// Raised with a reader and the raw bytes it received.
    /// </summary>
    delegate void BufferReceivedHandle(BaseReader reader, byte[] e);
    /// <summary>
    /// Raised with a reader and a parsed notification.
    /// </summary>
    delegate void MessageNotificationReceivedHandle(BaseReader reader, IMessageNotification msg);

    /// <summary>
    /// 错误信息
    /// </summary>
    delegate void ErrorMessageHandle(IMessageNotification e);

    /// <summary>
    /// 异常报告
    /// </summary>
    delegate void ApiExceptionHandle(ErrInfo e);
    

    /// <summary>
    /// Raw received bytes, without a reader reference.
    /// </summary>
    delegate void BuffReceivedHandle(byte[] e);

    delegate void MsgReceivedHandle(IMessageNotification e);

    /// <summary>
    /// Raised when the connection is lost.
    /// </summary>
    delegate void BrokenConnetHandle(IMessageNotification e);
}
