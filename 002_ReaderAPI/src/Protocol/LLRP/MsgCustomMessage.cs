namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// CUSTOM_MESSAGE (1023). data is the whole body: VendorID(4) + Subtype(1) + payload. The reply
    /// is also a CUSTOM_MESSAGE, with the same message ID.
    /// </summary>
    internal class MsgCustomMessage : BaseMessage
    {
        public MsgCustomMessage(byte[] data)
            : base(1023, data)
        {
        }
    }
}
