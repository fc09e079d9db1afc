namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// SET_READER_CONFIG (3). data is the whole body as Reader passes it: the ResetToFactoryDefault
    /// byte (bit 7) followed by any parameters. Reply SET_READER_CONFIG_RESPONSE (13).
    /// </summary>
    internal class MsgSetReaderConfig : BaseMessage
    {
        public MsgSetReaderConfig(byte[] data)
            : base(3, data)
        {
        }
    }
}
