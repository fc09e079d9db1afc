namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// Reset the reader
    /// </summary>
    class ResetReader : BaseMessage
    {
        /// <summary>
        /// The reader gives no reply to a reset, so no response is awaited.
        /// </summary>
        public ResetReader()
        {
            isReturn = false;
        }
    }
}
