namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// GET_READER_CAPABILITIES (1). Body: RequestedData 0, i.e. all capabilities. Reply
    /// GET_READER_CAPABILITIES_RESPONSE (11); only its LLRPStatus is read.
    /// </summary>
    internal class MsgGetReaderCapability : BaseMessage
    {
        public MsgGetReaderCapability()
            : base(1, new byte[] { 0 })
        {
        }
    }
}
