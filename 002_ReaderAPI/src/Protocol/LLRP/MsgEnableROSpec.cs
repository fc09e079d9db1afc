namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// ENABLE_ROSPEC (24) for the ROSpecID 1234 (00 00 04 D2) that Reader.ReaderInit puts in its
    /// ROSpec. Reply ENABLE_ROSPEC_RESPONSE (34).
    /// </summary>
    internal class MsgEnableROSpec : BaseMessage
    {
        public MsgEnableROSpec()
            : base(24, new byte[] { 0x00, 0x00, 0x04, 0xD2 })
        {
        }
    }
}
