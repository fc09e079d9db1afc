namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// DISABLE_ROSPEC (25) for the ROSpecID 1234 (00 00 04 D2) that Reader.ReaderInit puts in its
    /// ROSpec. Reply DISABLE_ROSPEC_RESPONSE (35).
    /// </summary>
    internal class MsgDisableROSpec : BaseMessage
    {
        public MsgDisableROSpec()
            : base(25, new byte[] { 0x00, 0x00, 0x04, 0xD2 })
        {
        }
    }
}
