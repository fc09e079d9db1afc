/*
 * Builds a reader reset command with no body and sets isReturn to false.
 */
namespace ReaderAPI.Protocol.GXP
{
    class MsgReaderReset : BaseMessage
    {
        public MsgReaderReset()
            : base()
        {
            isReturn = false;
        }
    }
}
