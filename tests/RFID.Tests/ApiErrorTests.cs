using System.Collections.Generic;
using ReaderAPI;
using ReaderAPI.Core;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// An API error looks its text up in ErrInfoList (language/ErrCode(1033).xml beside the
    /// library) and raises BaseReader.OnApiException.
    /// </summary>
    [Collection("ConfigFile")]
    public class ApiErrorTests
    {
        [Fact]
        public void RemovingAnUnknownReaderRaisesFFF16WithItsText()
        {
            List<ErrInfo> raised = new List<ErrInfo>();
            ApiExceptionHandle handler = e => { lock (raised) raised.Add(e); };
            TestFolder.Create();
            BaseReader.OnApiException += handler;
            try
            {
                new ConfigFile().RemoveReaderItem("NoSuchReader");
            }
            finally
            {
                // OnApiException is static, so the handler is removed even if the call throws.
                BaseReader.OnApiException -= handler;
                TestFolder.Restore();
            }
            lock (raised)
                Assert.Contains(raised, e => e.ErrCode == "FFF16" && e.ErrMsg == "No reader with this name is configured.");
        }
    }
}
