namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// DELETE_ACCESSSPEC (41). Body: AccessSpecID uint32 0, which deletes every AccessSpec. Reply
    /// DELETE_ACCESSSPEC_RESPONSE (51).
    /// </summary>
    internal class MsgDeleteAccessSpec : BaseMessage
    {
        public MsgDeleteAccessSpec()
            : base(41, new byte[4])
        {
        }
    }
}
