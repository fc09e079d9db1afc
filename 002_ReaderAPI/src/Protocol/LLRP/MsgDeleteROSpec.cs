namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// DELETE_ROSPEC (21). Body: ROSpecID uint32 0, which deletes every ROSpec. Reply
    /// DELETE_ROSPEC_RESPONSE (31).
    /// </summary>
    internal class MsgDeleteROSpec : BaseMessage
    {
        public MsgDeleteROSpec()
            : base(21, new byte[4])
        {
        }
    }
}
