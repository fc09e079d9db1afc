namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// ADD_ROSPEC (20). roSpec is the ROSpec parameter (type 177) as Reader builds it. Reply
    /// ADD_ROSPEC_RESPONSE (30).
    /// </summary>
    internal class MsgAddROSpec : BaseMessage
    {
        public MsgAddROSpec(byte[] roSpec)
            : base(20, roSpec)
        {
        }
    }
}
