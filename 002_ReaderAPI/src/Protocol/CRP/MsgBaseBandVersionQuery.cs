/*
 * Sends a query with no body and formats the first four bytes of msgBody as a dotted version
 * string.
 */
namespace ReaderAPI.Protocol.CRP
{
    /// <summary>
    /// 基带版本查询
    /// </summary>
    class MsgBaseBandVersionQuery : BaseMessage
    {
        public MsgBaseBandVersionQuery() { }
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                // Returns null while msgBody is unset, which is the case right after the
                // parameterless constructor.
                return new ReceivedInfo(msgBody);
            }
        }

        #region Internal Class

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
            }


            public string Version
            {
                get
                {
                    string version = "";
                    if (buff.Length >= 4)
                    {
                        version = "V" + buff[0].ToString() + '.' + buff[1].ToString() + '.' + buff[2].ToString() + '.' + buff[3].ToString();
                    }

                    return version;
                }

            }
        }

        #endregion
    }
}
