using System;
using System.Linq;
using System.Windows.Forms;
using ReaderAPI.EntityClass;
using ReaderDevice;
using RFIDDemo;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// The frequency window on the current reader, connected to the stand-in as the program connects it.
    /// </summary>
    [Collection("ConfigFile")]
    public class FormRfidConfigTests : IDisposable
    {
        private readonly Device device = new Device("GXP");
        private readonly FormRfidConfig form;

        public FormRfidConfigTests()
        {
            // Listen(0) lets the system pick a free port and returns it. Demo.Use gets that port
            // before Connect, so Common.Reader talks to this device.
            Demo.Use(device.Listen(0));
            string err;
            Assert.True(Common.Reader.Connect(out err), err);
            form = new FormRfidConfig();
        }

        /// <summary>
        /// The reader is disconnected before its device is disposed, and the settings folder is
        /// restored last, after everything using it is closed.
        /// </summary>
        public void Dispose()
        {
            string err;
            Common.Reader.Disconnect(out err);
            form.Dispose();
            device.Dispose();
            TestFolder.Restore();
        }

        [Fact]
        public void LoadShowsTheBandAndChannelsOfTheReader()
        {
            string err;
            // The band is set on the reader before Load so that Load has something to show.
            // Channel numbers map straight to checkbox indices: the list { 1, 3 } shows as checked
            // indices 1 and 3.
            Assert.True(Common.Reader.SetFrequency(new FrequencyParameter { FrequencyBand = FrequencyArea.CN1, FrequencyList = new byte[] { 1, 3 } }, out err), err);
            Assert.Null(Demo.Message(form, "FormRfidConfig_Load"));
            Assert.Equal("CN1(920~925MHz)", Demo.Get<ComboBox>(form, "cbFreq").Text);
            Assert.Equal(0, Demo.Get<ComboBox>(form, "cbFreqChannel").SelectedIndex);
            CheckedListBox channels = Demo.Get<CheckedListBox>(form, "checkedListBox1");
            Assert.Equal(16, channels.Items.Count);
            Assert.Equal(new[] { 1, 3 }, channels.CheckedIndices.Cast<int>());
        }

        [Fact]
        public void GxrfidCustomBandListsItsAdvertisedChannels()
        {
            // The sub-protocol must be set before Load, because it decides what the band list
            // offers. Under GXRFID, band index 5 lists 197 channels.
            Common.Reader.SubProtocol = ReaderAPI.ProtocolVersion.GXRFID;
            Demo.Message(form, "FormRfidConfig_Load");
            Demo.Get<ComboBox>(form, "cbFreq").SelectedIndex = 5;
            Assert.Equal(197, Demo.Get<CheckedListBox>(form, "checkedListBox1").Items.Count);
        }

        [Fact]
        public void ConfigSendsTheChosenBandAndChannels()
        {
            Demo.Message(form, "FormRfidConfig_Load");
            // Band index 4 is sent as ETSI. Choosing channel-mode index 0 sends IsAutoSet false,
            // and checking box 2 sends the channel list { 2 }.
            Demo.Get<ComboBox>(form, "cbFreq").SelectedIndex = 4;
            Demo.Get<ComboBox>(form, "cbFreqChannel").SelectedIndex = 0;
            Demo.Get<CheckedListBox>(form, "checkedListBox1").SetItemChecked(2, true);
            Assert.Equal("工作频率设置成功", Demo.Message(form, "btnConfig_Click"));

            string err;
            FrequencyParameter freq = Common.Reader.GetFrequency(out err);
            Assert.Equal(FrequencyArea.ETSI, freq.FrequencyBand);
            Assert.False(freq.IsAutoSet);
            Assert.Equal(new byte[] { 2 }, freq.FrequencyList);

            // A silent device never answers, so the same click now reports failure, with the
            // reason after the colon.
            device.Silent = true;
            Assert.StartsWith("工作频率设置失败：", Demo.Message(form, "btnConfig_Click"));
        }

        /// <summary>
        /// The index / custom panel sends its band as the reader's band code: its index + 1.
        /// </summary>
        [Fact]
        public void SecondPanelSendsItsBand()
        {
            Demo.Get<ComboBox>(form, "cbFreq2").SelectedIndex = 1;
            Demo.Get<ComboBox>(form, "cmbStartFreq").SelectedIndex = 0;
            Demo.Get<ComboBox>(form, "cmbEndFreq").SelectedIndex = 4;
            Assert.Equal("工作频率设置成功", Demo.Message(form, "btnConfig2_Click"));
            Assert.Equal(new byte[] { 2 }, device.Settings["0204"]);
        }
    }
}
