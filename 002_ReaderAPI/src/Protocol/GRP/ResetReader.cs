/*
 * Reset command that writes no body and sets isReturn to false.
 */
using ReaderAPI.Core;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 复位阅读器
    /// </summary>
    class ResetReader : BaseMessage
    {
        public ResetReader()
            : base()
        {
            this.isReturn = false;
        }
    }
}
