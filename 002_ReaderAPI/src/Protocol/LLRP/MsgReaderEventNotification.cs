namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// READER_EVENT_NOTIFICATION (63). Reader only tests for the type, so the body is not parsed.
    /// </summary>
    internal class MsgReaderEventNotification : BaseMessageNotification
    {
    }
}
