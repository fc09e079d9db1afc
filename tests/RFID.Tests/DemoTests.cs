using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using ReaderAPI;
using RFIDDemo;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// The demo's settings as the program starts with them: ReaderConfigFile.xml in a fresh folder,
    /// Common's settings and readers built from it.
    /// </summary>
    static class Demo
    {
        /// <summary>
        /// {0} takes R1's port; other braces would need doubling for string.Format.
        /// </summary>
        public const string Xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<Terminals IsSingleReader=\"true\" CurrentReaderName=\"R1\" IsBeep=\"False\" Poweradd=\"0\">"
            + "<Client Name=\"R1\" Group=\"G\"><Port Type=\"TcpClient\" Protocol=\"GXP\" SubProtocol=\"GXP\" PortNum=\"4\">127.0.0.1:{0}</Port></Client>"
            + "<Client Name=\"R2\" Group=\"G\"><Port Type=\"RS232\" Protocol=\"GXP\" SubProtocol=\"GXP\" PortNum=\"4\">COM3,115200</Port></Client>"
            + "</Terminals>";

        public static string Use(int port)
        {
            string file = Path.Combine(TestFolder.Create(), "ReaderConfigFile.xml");
            File.WriteAllText(file, string.Format(Xml, port));
            // Made after the file is written, so it reads this one.
            Common.DemoConfig = new DemoConfigFile();
            // Readers left by an earlier test are dropped before InitReader runs.
            Common.Readers.Clear();
            Common.InitReader();
            Common.IsSingleReader = true;
            return file;
        }

        public static T Get<T>(object form, string name)
        {
            // A wrong field name makes GetField return null, so GetValue throws.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static void Call(object form, string handler)
        {
            // Handler exceptions arrive wrapped in TargetInvocationException.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Runs the handler and closes the message box it shows; returns the message (null if none).
        /// </summary>
        public static string Message(object form, string handler)
        {
            string text = null;
            // A Forms timer ticks on this thread, so it fires while the box's modal loop runs.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box != null)
                    {
                        text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        box.Close();
                    }
                };
                timer.Start();
                Call(form, handler);
            }
            return text;
        }
    }

    [Collection("ConfigFile")]
    public class DemoConfigFileTests : IDisposable
    {
        public DemoConfigFileTests() { Demo.Use(9000); }

        public void Dispose() { TestFolder.Restore(); }

        [Fact]
        public void SettingsAndScanParametersReadBackFromTheFile()
        {
            DemoConfigFile conf = new DemoConfigFile();
            conf.IsSingleReader = false;
            conf.CurrentReaderName = "R2";
            conf.SetScanParameterNode("R2", new ScanParameterNode { Antenna = "1", IsLoop = "true", Q = "4", TidParam = "0,6", UserDataParam = "", ReserveDataParam = "", SelectParam = "" });
            // Setting R2 again replaces its node, as the values read below show.
            conf.SetScanParameterNode("R2", new ScanParameterNode { Antenna = "1", IsLoop = "false", Q = "5", TidParam = "", UserDataParam = "0,2", ReserveDataParam = "", SelectParam = "" });
            // This also sets the scan node's Antenna, read back as 3 below.
            conf.SetAntennaNode("R2", "3");

            DemoConfigFile read = new DemoConfigFile();
            Assert.False(read.IsSingleReader);
            Assert.Equal("R2", read.CurrentReaderName);
            Assert.Equal(new[] { "R1", "R2" }, read.GetReadNames());
            ScanParameterNode scan = read.GetScanParameterNode("R2");
            Assert.Equal(new[] { "3", "false", "5", "", "0,2" }, new[] { scan.Antenna, scan.IsLoop, scan.Q, scan.TidParam, scan.UserDataParam });
            Assert.Equal("3", read.GetAntennaNode("R2"));
            // R1 has no scan node: it reads as null, its antenna as an empty string.
            Assert.Null(read.GetScanParameterNode("R1"));
            Assert.Equal("", read.GetAntennaNode("R1"));
        }
    }

    [Collection("ConfigFile")]
    public class FormConnTests : IDisposable
    {
        /// <summary>
        /// Field initializers run in order, so the file exists before the form is built.
        /// </summary>
        private readonly string file = Demo.Use(9000);
        private readonly FormConn form = new FormConn();

        public FormConnTests()
        {
            // COM3 is added so the form can select R2's port.
            Demo.Get<ComboBox>(form, "cbPort").Items.Add("COM3");
            // The form is never shown, so its Load handler is run by hand.
            Demo.Call(form, "FormConn_Load");
        }

        public void Dispose()
        {
            form.Dispose();
            TestFolder.Restore();
        }

        [Fact]
        public void ModifyWritesTheEditedReader()
        {
            Demo.Get<TextBox>(form, "txtReaderName").Text = "Gxp1";
            Demo.Get<TextBox>(form, "txtIp").Text = "127.0.0.1";
            Demo.Get<NumericUpDown>(form, "numPort").Value = 9100;
            Demo.Call(form, "btnModify_Click");

            ConfigFileItem item = new ConfigFile().FindReaderItem("Gxp1");
            Assert.Equal("127.0.0.1:9100", item.ConnStr);
            Assert.Equal("GXP", item.Protocol);
            // The edited reader becomes current, and Common.Reader is its instance in Readers.
            Assert.Equal("Gxp1", new DemoConfigFile().CurrentReaderName);
            Assert.Same(Common.Reader, Common.Readers["Gxp1"]);
        }

        [Fact]
        public void ChosenSerialReaderIsShownAndSavedWithItsRs485Address()
        {
            // Selecting alone loads R2 into the fields and saves it as current.
            Demo.Get<ListBox>(form, "lstReaders").SelectedIndex = 1;
            Assert.Equal("R2", Demo.Get<TextBox>(form, "txtReaderName").Text);
            Assert.True(Demo.Get<RadioButton>(form, "rbCom").Checked);
            Assert.Equal("COM3", Demo.Get<ComboBox>(form, "cbPort").Text);
            Assert.Equal("R2", new DemoConfigFile().CurrentReaderName);

            Demo.Get<CheckBox>(form, "ckbRs485").Checked = true;
            Demo.Get<NumericUpDown>(form, "numAddress").Value = 5;
            Demo.Call(form, "btnModify_Click");

            ConfigFileItem item = new ConfigFile().FindReaderItem("R2");
            Assert.Equal("COM3,115200", item.ConnStr);
            Assert.True(item.IsRs485);
            Assert.Equal("5", item.Address);
        }

        [Fact]
        public void ChosenUsbReaderIsShownAndSavedAsUsb()
        {
            ConfigFileItem usb = Common.DemoConfig.FindReaderItem("R2");
            usb.PortType = "USBClient";
            // PID is the part after the colon: "1003:9249" shows 9249.
            usb.ConnStr = "1003:9249";
            Common.DemoConfig.ModifyReaderItem("R2", usb);
            Demo.Get<ListBox>(form, "lstReaders").SelectedIndex = 1;
            Assert.True(Demo.Get<RadioButton>(form, "rbUSB").Checked);
            Assert.Equal("9249", Demo.Get<TextBox>(form, "txtpid").Text);
            Demo.Call(form, "btnModify_Click");
            Assert.Equal("USBClient", new ConfigFile().FindReaderItem("R2").PortType);
        }

        [Fact]
        public void ModeIsSaved()
        {
            // Checking the radio button saves the mode with no button press.
            Demo.Get<RadioButton>(form, "rbMulti").Checked = true;
            Assert.False(new DemoConfigFile().IsSingleReader);
        }

        [Theory]
        [InlineData(" ", "127.0.0.1", "读写器名称不能为空！")]
        [InlineData("R1", "127.0.0", "IP地址不正确！")]
        public void InvalidInputShowsItsMessageAndWritesNothing(string name, string ip, string message)
        {
            // The file's text must stay as it was.
            string before = File.ReadAllText(file);
            Demo.Get<TextBox>(form, "txtReaderName").Text = name;
            Demo.Get<TextBox>(form, "txtIp").Text = ip;
            Assert.Equal(message, Demo.Message(form, "btnModify_Click"));
            Assert.Equal(before, File.ReadAllText(file));
        }
    }

    public class DeviceCheckTests : IDisposable
    {
        /// <summary>
        /// false: no error when the tests wrote nothing under the key.
        /// </summary>
        public void Dispose() { Registry.CurrentUser.DeleteSubKeyTree("Software\\BRAVONEX", false); }

        [Fact]
        public void SerialComesFromTheIdentWhateverItsShift()
        {
            string ident = "0123456789:;<=>?@ABCDEFGHIJKLMN";
            // Keeps each high nibble and XORs the low one with 7: '0' (0x30) becomes '7', 'A'
            // (0x41) becomes 'F'.
            string shifted = new string(ident.Select(c => (char)((c & 0xF0) | ((c ^ 7) & 0x0F))).ToArray());
            // The appended character matches the shift: '0' with the plain ident, '7' with the
            // shifted one.
            string serial = DeviceCheck.CreateDeviceSerialNumber(ident + "0");
            Assert.Equal(serial, DeviceCheck.CreateDeviceSerialNumber(shifted + "7"));
            Assert.Matches("^[0-9A-Z]{4}-[0-9A-Z]{4}-[0-9A-Z]{4}$", serial);
            Assert.Matches("^[0-9A-Z]{4}-[0-9A-Z]{4}-[0-9A-Z]{4}$", DeviceCheck.CreateDeviceSerialNumber(DeviceCheck.CreateDeviceIdString()));
        }

        /// <summary>
        /// The trial date is saved under the serial but read back with the serial ReadDeviceSerialNumber
        /// gives, which is always empty: a key too short for DES, so the check refuses. An empty
        /// serial is itself too short to save the date under.
        /// </summary>
        [Theory]
        [InlineData("ABCD-EFGH-IJKL", true)]
        [InlineData("", false)]
        public void TrialCheckReadsTheSavedDate(string serial, bool saved)
        {
            Assert.False(DeviceCheck.ReadUseTime());
            Assert.Equal(saved, DeviceCheck.SaveDeviceSerialNumber(serial));
            Assert.False(DeviceCheck.ReadUseTime());
        }
    }

    public class CSVHelperTests
    {
        [Theory]
        [InlineData(null, "")]
        [InlineData("a\"b,c", "\"\ta\"\"b,c\"")]
        public void FieldIsQuotedWithQuotesDoubled(string input, string field)
        {
            // Null gives an empty field; other text gets a leading tab, doubled quotes and
            // enclosing quotes: a"b,c gives "\ta""b,c".
            Assert.Equal(field, CSVHelper.ReplaceSpecialChars(input));
        }
    }
}
