/*
 * Holds an error code and message as a mutable pair, passed through BaseReader.TrigerApiException
 * to the static OnApiException handlers.
 */
namespace ReaderAPI.Core
{
    internal class ErrInfo
    {
        private string errCode;
        private string errMsg;

        public string ErrMsg { get => errMsg; set => errMsg = value; }
        public string ErrCode { get => errCode; set => errCode = value; }

        public ErrInfo(string errCode, string errMsg)
        {
            this.errCode = errCode;
            this.errMsg = errMsg;
        }
    }
}
