/*
 * Shows and edits the connection settings of the readers held in Common.Readers and
 * Common.DemoConfig, and lets the user scan the network for reader devices and rewrite their IP
 * settings. On load it fills the serial ports, the matching HID devices found through WMI, the
 * ProtocolVersion names and the reader list. Selecting a reader copies its ConfigFileItem into the
 * controls and takes a snapshot in the private fields through getOldReaderParam. btnModify_Click
 * compares the controls with that snapshot through checkChange and writes any change to both the
 * config item and the live CommonReader. The connect and disconnect buttons only set StrConnType
 * and close the form, so the caller does the actual connecting.
 */
using ReaderAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows.Forms;


namespace RFIDDemo
{
    public class FormConn : CCWin.CCSkinMain
    {
        private string readerName;
        /// <summary>
        /// Snapshot of the selected reader's saved settings, filled by getOldReaderParam.
        /// checkChange compares the current controls against these fields to decide whether a save
        /// is needed.
        /// </summary>
        private ProtocolVersion protocol;
        private string portType;
        private string connStr;
        private bool isRs485;
        /// <summary>
        /// Set only when the saved item has a non-null Address. Otherwise it keeps the value left
        /// by the previously selected reader.
        /// </summary>
        private byte address;
        /// <summary>
        /// Results of the last network scan. Rows in listViewIPList are added in this list's order
        /// after a clear, so a row's Index is also its index here.
        /// </summary>
        private List<ReaderAPI.EntityClass.ReaderServerInfo> readerInfo = null;
        
        /// <summary>
        /// Holds "Conn" or "Disconn" after the matching button closes the form. It stays empty if
        /// the form is closed any other way, and the caller reads it to decide what to do.
        /// </summary>
        public string StrConnType = "";

        public FormConn()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the resource strings overwrite the designer's
            // built-in captions.
            ShowText();
        }
        /// <summary>
        /// Replaces each caption with its localized resource string. The two work-mode items are
        /// replaced in place, which keeps their order: index 0 and index 1 are what the work-mode
        /// mapping in btnModifySelectedIP_Click and listViewIPList_SelectedIndexChanged relies on.
        /// </summary>
        private void ShowText()
        {
            this.Text = ResourceManagerProvider.ResourceManager.GetString("FormConn");
            groupBox1.Text = ResourceManagerProvider.ResourceManager.GetString("FormConngroupBox1");
            gbCurrent.Text = ResourceManagerProvider.ResourceManager.GetString("FormConngbCurrent");
            label7.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel7");
            label5.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel5");
            label8.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel8");
            labPortNum.Text = ResourceManagerProvider.ResourceManager.GetString("labPortNum");
            groupBox5.Text = ResourceManagerProvider.ResourceManager.GetString("FormConngroupBox5");
            rbSingle.Text = ResourceManagerProvider.ResourceManager.GetString("rbSingle");
            rbMulti.Text = ResourceManagerProvider.ResourceManager.GetString("rbMulti");
            label4.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel4");
            label3.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel3");
            label14.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel14");
            label6.Text = ResourceManagerProvider.ResourceManager.GetString("label13");
            btnModify.Text = ResourceManagerProvider.ResourceManager.GetString("btnChangePwd");
            btnConn.Text= ResourceManagerProvider.ResourceManager.GetString("btnConn"); 
            btnDisconn.Text = ResourceManagerProvider.ResourceManager.GetString("btnDisconn");
            groupbIPSearch.Text = ResourceManagerProvider.ResourceManager.GetString("groupbIPSearch");
            label9.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel9");   
            label10.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel10");
            label11.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel11");
            label12.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel12");
            label13.Text = ResourceManagerProvider.ResourceManager.GetString("FormConnlabel13");
            btnSearchIPList.Text = ResourceManagerProvider.ResourceManager.GetString("btnSearchIPList");
            btnStopSearch.Text = ResourceManagerProvider.ResourceManager.GetString("btnStopSearch");
            btnModifySelectedIP.Text = ResourceManagerProvider.ResourceManager.GetString("btnModifySelectedIP");
            listViewIPList.Columns[0].Text = ResourceManagerProvider.ResourceManager.GetString("listViewIPList[0]");
            listViewIPList.Columns[1].Text = ResourceManagerProvider.ResourceManager.GetString("listViewIPList[1]");
            listViewIPList.Columns[2].Text = ResourceManagerProvider.ResourceManager.GetString("listViewIPList[2]");
            cmbWorkMode.Items[0] = ResourceManagerProvider.ResourceManager.GetString("cmbWorkMode.Items[0]");
            cmbWorkMode.Items[1] = ResourceManagerProvider.ResourceManager.GetString("cmbWorkMode.Items[1]");
        }

        private void FormConn_Load(object sender, EventArgs e)
        {
            // Ports are read once at load. A port that appears later is not listed until the form
            // is opened again.
            string[] ports = SerialPort.GetPortNames();
            foreach (string s in ports)
            {
                cbPort.Items.Add(s);
            }

            cbSubProtocol.Items.Clear();
            cmbUSBDevice.Items.Clear();
            string query = "SELECT * FROM Win32_PnPEntity WHERE PNPClass = 'HIDClass'";
            // Under Mono there is no WMI and the query throws: the HID list then stays empty.
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                ManagementObjectCollection devices = searcher.Get();
                int deviceIndex = 1;
                foreach (ManagementObject device in devices)
                {
                    string deviceName = device["Name"] as string;
                    // The check is case-insensitive because the name is upper-cased before the
                    // Contains test.
                    if (deviceName.ToUpper().Contains("HID"))
                    {
                        string deviceId = device["DeviceID"] as string;
                        // Pulls the hex digits after "VID_" and "PID_" out of the PnP device ID,
                        // or an empty string when no such part is present.
                        string vid = GetDeviceIdPart(deviceId, "VID");
                        string pid = GetDeviceIdPart(deviceId, "PID");
                        // Equals is an ordinal, case-sensitive comparison, so only these exact
                        // upper-case hex strings match.
                        if (vid.Equals("03EB") && pid.Equals("2421"))
                        {
                            Console.WriteLine(ResourceManagerProvider.ResourceManager.GetString("String4") + deviceName);
                            Console.WriteLine("VID: " + vid);
                            Console.WriteLine("PID: " + pid);
                            // Prints the hex IDs in decimal. For example, "00FF" parsed with base
                            // 16 gives 255.
                            Console.WriteLine("VID" + ResourceManagerProvider.ResourceManager.GetString("String4") + Convert.ToString(Convert.ToInt64(vid, 16), 10));
                            Console.WriteLine("PID" + ResourceManagerProvider.ResourceManager.GetString("String4") + Convert.ToString(Convert.ToInt64(pid, 16), 10));
                            Console.WriteLine();
                            if (!string.IsNullOrEmpty(vid) && !string.IsNullOrEmpty(pid))
                            {
                                // The running index is appended so that identical devices get
                                // distinct names. deviceIndex counts every HID-named device, not
                                // only matching ones, so the suffixes can skip numbers.
                                USBDTO usb = new USBDTO() { name = deviceName + deviceIndex.ToString(), usbvidandpid = vid + "," + pid };
                                cmbUSBDevice.Items.Add(usb);
                            }
                        }
                        deviceIndex++;
                    }
                }
            }
            catch (Exception)
            {
            }
            // The items are USBDTO objects, so the list shows their name member.
            cmbUSBDevice.DisplayMember = "name";
            cmbUSBDevice.ValueMember = "usbvidandpid";
            if (cmbUSBDevice.Items.Count > 0)
            {
                // Selecting index 0 raises cmbUSBDevice_SelectedIndexChanged, which replaces the
                // VID and PID boxes with that device's decimal values.
                cmbUSBDevice.SelectedIndex = 0;
            }
            // Both protocol combos get the same enum names in enum order. Later code matches items
            // by these strings, not by position.
            foreach (ProtocolVersion p in Enum.GetValues(typeof(ProtocolVersion)))
            {
                cbProtocol.Items.Add(p.ToString());
                cbSubProtocol.Items.Add(p.ToString());
            }
            lstReaders.Items.Clear();
            int index = 0;
            // Selecting the current reader here raises lstReaders_SelectedIndexChanged, which
            // loads that reader's settings into the controls.
            foreach (string s in Common.Readers.Keys)
            {
                lstReaders.Items.Add(s);
                if (Common.Reader.ReaderName == s)
                    lstReaders.SelectedIndex = index;
                index++;
            }
            // rbSingle is checked in the designer, so setting it again raises no event. Checking
            // rbMulti unchecks rbSingle and does raise rbChangedReader_CheckedChanged.
            if (Common.IsSingleReader)
                rbSingle.Checked = true;
            else
                rbMulti.Checked = true;
            // Reads the selected list item, so it needs some reader in Common.Readers to have
            // matched Common.Reader.ReaderName above.
            getOldReaderParam();
        }

        /// <summary>
        /// Turns backslashes into '&amp;' so both separators split the same way. For example,
        /// "HID\VID_1234&amp;PID_ABCD&amp;MI_00" splits into HID, VID_1234, PID_ABCD and MI_00; for
        /// "VID" the first token starting with that prefix is split on '_', giving "1234". It
        /// returns an empty string when no token matches or the token has no '_'.
        /// </summary>
        private string GetDeviceIdPart(string deviceId, string partName)
        {
            string[] parts = deviceId.Replace("\\", "&").Split('&');
            foreach (var part in parts)
            {
                if (part.StartsWith(partName, StringComparison.OrdinalIgnoreCase))
                {
                    string[] vidParts = part.Split('_');
                    if (vidParts.Length >= 2)
                    {
                        return vidParts[1];
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Wired only to rbSingle. It still runs on both switches, because checking rbMulti
        /// unchecks rbSingle. The handler updates the global mode flag and its saved config copy,
        /// and it needs a reader to be selected.
        /// </summary>
        private void rbChangedReader_CheckedChanged(object sender, EventArgs e)
        {
            Common.IsSingleReader = rbSingle.Checked;
            string readerNameStr = lstReaders.Items[lstReaders.SelectedIndex].ToString();
            Common.Reader = Common.Readers[readerNameStr];
            Common.DemoConfig.CurrentReaderName = readerNameStr;
            if (Common.IsSingleReader)
            {
                Common.DemoConfig.IsSingleReader = true;
            }
            else
            {
                Common.DemoConfig.IsSingleReader = false;
            }
        }

        /// <summary>
        /// Loads the selected reader's saved config item into the edit controls, sets the enabled
        /// state of the buttons, and then refreshes the snapshot.
        /// </summary>
        private void lstReaders_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstReaders.SelectedIndex == -1)
                return;
            if (checkChange())
            {
            }

            string readerItem = lstReaders.Items[lstReaders.SelectedIndex].ToString();
            Common.Reader = Common.Readers[readerItem];
            Common.DemoConfig.CurrentReaderName = readerItem;

            ConfigFileItem item = Common.DemoConfig.FindReaderItem(readerItem);
            txtReaderName.Text = item.ReaderName;
            for (int i = 0; i < cbProtocol.Items.Count; i++)
            {
                if (cbProtocol.Items[i].ToString() == item.Protocol)
                {
                    cbProtocol.SelectedIndex = i;
                }
            }
            for (int i = 0; i < cbSubProtocol.Items.Count; i++)
            {
                if (cbSubProtocol.Items[i].ToString() == item.SubProtocol)
                {
                    cbSubProtocol.SelectedIndex = i;
                }
            }
            // Index 0 is selected first as a fallback before Text tries to select the saved port
            // count from the "4", "8" and "16" items.
            cbPortNum.SelectedIndex = 0; 
            cbPortNum.Text = item.PortNum.ToString();
            switch (item.PortType)
            {
                case "TcpClient":
                    rbTcp.Checked = true;

                    string[] ipPort = item.ConnStr.Split(':');
                    if (ipPort.Length >= 2)
                    {
                        txtIp.Text = ipPort[0];
                        numPort.Value = decimal.Parse(ipPort[1]);
                    }
                    break;
                case "RS232":
                    rbCom.Checked = true;
                    // An RS232 ConnStr has the form "port,baud", such as "COM3,115200". The port
                    // is selected only if it is among the ports found at load, and the baud only
                    // if it is one of the five listed rates.
                    string[] commPort = item.ConnStr.Split(',');
                    for (int i = 0; i < cbPort.Items.Count; i++)
                    {
                        if (cbPort.Items[i].ToString() == commPort[0])
                        {
                            cbPort.SelectedIndex = i;
                        }
                    }
                    for (int i = 0; i < cbBaud.Items.Count; i++)
                    {
                        if (commPort.Length >= 2 && cbBaud.Items[i].ToString() == commPort[1])
                        {
                            cbBaud.SelectedIndex = i;
                        }
                    }

                    if (item.IsRs485)
                    {
                        ckbRs485.Checked = true;

                        // numAddress accepts 0 to 255, matching the byte that getOldReaderParam
                        // parses from the same string.
                        numAddress.Value = decimal.Parse(item.Address);
                    }
                    else
                    {
                        ckbRs485.Checked = false;
                        numAddress.Value = 0;
                    }
                    break;
                case "USBClient":
                    rbUSB.Checked = true;
                    // USB ConnStr is "vid:pid" in decimal, as written by btnModify_Click.
                    string[] vidPid = item.ConnStr.Split(':');
                    if (vidPid.Length >= 2)
                    {
                        txtvid.Text = vidPid[0];
                        txtpid.Text = vidPid[1];
                    }
                    break;
            }

            // A connected reader's settings group is disabled so that its parameters cannot be
            // edited while connected.
            if (Common.Reader.IsConnected)
            {
                gbCurrent.Enabled = false;
            }
            else
            {
                gbCurrent.Enabled = true;
            }
            if (rbSingle.Checked)
            {
                if (Common.Reader.IsConnected)
                {
                    btnConn.Enabled = false;
                    btnDisconn.Enabled = true;
                }
                else
                {
                    btnConn.Enabled = true;
                    btnDisconn.Enabled = false;
                }
            }
            else if (rbMulti.Checked)
            {
                // In multi-reader mode the buttons reflect all readers: both are enabled when the
                // readers are mixed. With no readers at all, neither flag is set and the buttons
                // keep their previous state.
                bool hasconn = false;
                bool hasNotConn = false;
                foreach (CommonReader r in Common.Readers.Values)
                {
                    if (r.IsConnected)
                        hasconn = true;
                    else
                        hasNotConn = true;
                }

                if (hasconn && hasNotConn)
                {
                    btnConn.Enabled = true;
                    btnDisconn.Enabled = true;
                }
                else if (hasconn)
                {
                    btnConn.Enabled = false;
                    btnDisconn.Enabled = true;
                }
                else if (hasNotConn)
                {
                    btnConn.Enabled = true;
                    btnDisconn.Enabled = false;
                }
            }
            // Taken after the controls are loaded, so checkChange starts out comparing the
            // controls against the same saved values.
            getOldReaderParam();
        }

        /// <summary>
        /// Enum.Parse throws if the saved protocol string is not a ProtocolVersion name, and
        /// Byte.Parse throws for addresses outside 0 to 255.
        /// </summary>
        private void getOldReaderParam()
        {
            string readerItem = lstReaders.Items[lstReaders.SelectedIndex].ToString();
            ConfigFileItem item = Common.DemoConfig.FindReaderItem(readerItem);
            protocol = (ProtocolVersion)Enum.Parse(typeof(ProtocolVersion), item.Protocol);
            portType = item.PortType;
            connStr = item.ConnStr;
            isRs485 = item.IsRs485;
            if (item.Address != null)
                address = Byte.Parse(item.Address);
        }

        private bool checkChange()
        {
            if (readerName != txtReaderName.Text.Trim())
                return true;
            // Requires a protocol to be selected, because Items[-1] would throw.
            if (protocol.ToString() != cbProtocol.Items[cbProtocol.SelectedIndex].ToString())
                return true;
            if (portType == "TcpClient" && !rbTcp.Checked)
                return true;
            if (portType == "RS232" && !rbCom.Checked)
                return true;
            if (portType == "USBClient" && !rbUSB.Checked)
                return true;
            if (rbTcp.Checked)
            {
                if (portType != "TcpClient")
                    return true;
                if (connStr != txtIp.Text.Trim() + ":" + numPort.Value.ToString())
                    return true;
            }
            else if (rbUSB.Checked)
            {
                if (portType != "USBClient")
                {
                    return true;
                }

                if (connStr != txtvid.Text.Trim() + ":" + txtpid.Text.Trim())
                {
                    return true;
                }
            }
            else
            {
                if (portType != "RS232")
                    return true;
                if (connStr != cbPort.Items[cbPort.SelectedIndex].ToString() + "," + cbBaud.Items[cbBaud.SelectedIndex].ToString())
                    return true;
                if (isRs485 != ckbRs485.Checked)
                    return true;
                // The byte snapshot is widened to decimal for comparison with numAddress.Value.
                if (ckbRs485.Checked && address != numAddress.Value)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Validates first and saves only when checkChange reports a difference. The config item is
        /// written, the live reader object is updated, and a changed name moves the reader to a new
        /// dictionary key.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            if (lstReaders.SelectedIndex == -1)
                return;
            if (!checkValue())
                return;
            if (checkChange())
            {
                string readername = lstReaders.Items[lstReaders.SelectedIndex].ToString();
                ConfigFileItem item = Common.DemoConfig.FindReaderItem(readername);
                item.ReaderName = txtReaderName.Text.Trim();
                item.Protocol = cbProtocol.Items[cbProtocol.SelectedIndex].ToString();
                item.SubProtocol = cbSubProtocol.Items[cbSubProtocol.SelectedIndex].ToString();
                // The cbPortNum items are all numeric strings, so int.Parse succeeds whenever an
                // item is selected.
                item.PortNum = int.Parse(cbPortNum.Text);
                if (rbTcp.Checked)
                {
                    item.PortType = "TcpClient";
                    item.ConnStr = txtIp.Text.Trim() + ":" + numPort.Value.ToString();
                    if (item.IsRs485)
                        item.IsRs485 = false;
                }
                else if (rbCom.Checked)
                {
                    item.PortType = "RS232";
                    item.ConnStr = cbPort.Items[cbPort.SelectedIndex].ToString() + "," + cbBaud.Items[cbBaud.SelectedIndex].ToString();
                    if (ckbRs485.Checked)
                    {
                        item.IsRs485 = true;
                        item.Address = numAddress.Value.ToString();
                    }
                    else
                    {
                        item.IsRs485 = false;
                    }
                }
                else if (rbUSB.Checked)
                {
                    item.PortType = "USBClient";
                    item.ConnStr = txtvid.Text.Trim() + ":" + txtpid.Text.Trim();
                    // USB readers always get a port count of 1, whatever cbPortNum shows.
                    item.PortNum = 1;
                    item.IsRs485 = ckbRs485.Checked;
                }
                // Saved under the old name, so the config can find the entry even when ReaderName
                // has just changed.
                Common.DemoConfig.ModifyReaderItem(readername, item);
                bool bReaderNameChanged = false;
                // Only the key equal to the selected name is updated. The key rename happens after
                // the loop, because changing the dictionary while enumerating Keys would throw
                // InvalidOperationException.
                foreach (string r in Common.Readers.Keys)
                {
                    if (r == readername)
                    {
                        if (Common.Readers[r].ReaderName != txtReaderName.Text.Trim())
                        {
                            Common.Readers[r].ReaderName = txtReaderName.Text.Trim();
                            bReaderNameChanged = true;
                        }
                        Common.Readers[r].Protocol = (ProtocolVersion)Enum.Parse(typeof(ProtocolVersion), cbProtocol.Items[cbProtocol.SelectedIndex].ToString());
                        // Only GRP takes a separate sub-protocol from its combo. For every other
                        // protocol the sub-protocol mirrors the main protocol.
                        if (Common.Readers[r].Protocol == ProtocolVersion.GRP)
                        {
                            Common.Readers[r].SubProtocol = (ProtocolVersion)Enum.Parse(typeof(ProtocolVersion), cbSubProtocol.Items[cbSubProtocol.SelectedIndex].ToString());
                        }
                        else
                        {
                            Common.Readers[r].SubProtocol = Common.Readers[r].Protocol;
                        }
                        if (Common.Readers[r].Protocol == ProtocolVersion.LRP)
                        {
                            Common.Readers[r].PortNum = int.Parse(cbPortNum.Text);
                        }
                        if (rbTcp.Checked)
                        {
                        }
                        else
                        {
                            // COM and USB both copy the RS485 flag. The address is copied only
                            // when RS485 is checked, and the decimal value always fits in a byte
                            // because numAddress's maximum is 255.
                            Common.Readers[r].IsRs485 = ckbRs485.Checked;
                            if (ckbRs485.Checked)
                                Common.Readers[r].Rs485Address = (byte)numAddress.Value;
                        }
                    }
                }
                if (bReaderNameChanged)
                {
                    // The same reader object is added under the new name before the old key is
                    // removed. Add throws ArgumentException if the new name is already a key.
                    Common.Readers.Add(txtReaderName.Text.Trim(), Common.Readers[readername]);
                    Common.Readers.Remove(readername);
                }
                lstReaders.Items[lstReaders.SelectedIndex] = txtReaderName.Text.Trim();
            }
        }

        /// <summary>
        /// Wired only to rbTcp. Switching away from TCP raises it too, because the radio buttons
        /// share one container; the USB group is not toggled here.
        /// </summary>
        private void rbPortType_CheckedChanged(object sender, EventArgs e)
        {
            gbTcp.Enabled = rbTcp.Checked;
            gbCom.Enabled = rbCom.Checked;
        }

        /// <summary>
        /// Shows a message for the first invalid field and returns false. For USB, the VID and PID
        /// must parse as decimal integers, which matches the decimal text that
        /// cmbUSBDevice_SelectedIndexChanged writes. Hex letters fail this check.
        /// </summary>
        private bool checkValue()
        {
            if (string.IsNullOrEmpty(txtReaderName.Text.Trim()))
            {
                MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("String6"));
                return false;
            }
            if (cbProtocol.SelectedIndex == -1)
            {
                MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("String7"));
                return false;
            }
            // Compares against the enum name shown in the combo, since the items are
            // ProtocolVersion names.
            if (cbProtocol.Text == "GRP" && cbSubProtocol.SelectedIndex == -1)
            {
                MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("String8"));
                return false;
            }

            if (rbTcp.Checked)
            {
                if (!Util.IsIP(txtIp.Text.Trim()))
                {
                    MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("String9"));
                    return false;
                }
            }
            if (rbCom.Checked)
            {
                if (cbPort.SelectedIndex == -1)
                {
                    MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("String10"));
                    return false;
                }
                if (cbBaud.SelectedIndex == -1)
                {
                    MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("String11"));
                    return false;
                }
            }

            if (rbUSB.Checked)
            {
                var b = int.TryParse(txtvid.Text, out int vid);
                if (!b)
                {
                    MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("String12"));
                    return false;
                }
                b = int.TryParse(txtpid.Text, out int pid);
                if (!b)
                {
                    MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("String13"));
                    return false;
                }
            }
            return true;
        }

        private void ckbRs485_CheckedChanged(object sender, EventArgs e)
        {
            numAddress.Enabled = ckbRs485.Checked;
        }

        private void btnConn_Click(object sender, EventArgs e)
        {
            // Saves any edits first so the caller connects with the current settings. Validation
            // failure only makes the save return early: the form still closes with "Conn".
            btnModify_Click(null, null);
            StrConnType = "Conn";
            this.Close();
        }

        private void btnDisconn_Click(object sender, EventArgs e)
        {
            StrConnType = "Disconn";
            this.Close();
        }

        /// <summary>
        /// The sub-protocol is editable only for GRP, and the port count is shown only for LRP. For
        /// other protocols, setting the sub-protocol's Text selects the item with the same name,
        /// which exists because both combos hold the same enum names.
        /// </summary>
        private void cbProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbSubProtocol.Enabled = cbProtocol.Text == "GRP";
            cbPortNum.Visible = cbProtocol.Text == "LRP";
            labPortNum.Visible = cbProtocol.Text == "LRP";
            if (cbProtocol.Text != "GRP")
            {
                cbSubProtocol.Text = cbProtocol.Text;
            }
        }

        /// <summary>
        /// The scan runs on the UI thread, so the form is unresponsive until ScanReaderServer
        /// returns; the wait cursor marks that period. Each row shows the IP, the port and the MAC
        /// as a hex string.
        /// </summary>
        private void btnSearchIPList_Click(object sender, EventArgs e)
        {
            this.listViewIPList.Items.Clear();
            listViewIPList.Refresh();
            this.Cursor = Cursors.WaitCursor;
            readerInfo = ReaderAPI.Util.ScanReaderServer();
            if (readerInfo != null && readerInfo.Count > 0)
            {
                for (int i = 0; i < readerInfo.Count; i++)
                {
                    ListViewItem item = new ListViewItem(new string[] { readerInfo[i].reader_IP, readerInfo[i].reader_Port.ToString(), ReaderAPI.Util.ConvertByteArrayToHexString(readerInfo[i].reader_MAC) });
                    this.listViewIPList.Items.Add(item);
                }
            }
            listViewIPList.Refresh();
            this.Cursor = Cursors.Default;
        }

        private void btnModifySelectedIP_Click(object sender, EventArgs e)
        {
            if (listViewIPList.SelectedItems.Count > 0 && listViewIPList.SelectedItems[0] != null)
            {
                this.Cursor = Cursors.WaitCursor;
                // The row index maps straight into readerInfo because the rows were added in list
                // order.
                ReaderAPI.EntityClass.ReaderServerInfo info = readerInfo[listViewIPList.SelectedItems[0].Index];
                info.reader_IP = txtSetIP.Text.Trim();

                int index = info.reader_IP.LastIndexOf('.');
                info.reader_GateWay = info.reader_IP.Substring(0, index) + ".1";

                // Combo index 0 is sent as work mode 3, and index 1 as work mode 1 together with
                // the target IP and port. With no selection, work_Mode stays as scanned.
                // numSetPort is disabled and not copied, so the device port is not changed here.
                switch (cmbWorkMode.SelectedIndex)
                {
                    case 0:
                        info.work_Mode = 3;
                        break;
                    case 1:
                        info.work_Mode = 1;
                        info.target_IP = txtTargetIP.Text.Trim();
                        info.target_Port = (int)numTargetPort.Value;
                        break;
                }
                if (ReaderAPI.Util.SetReaderIpPort(info))
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("MessageBox1"));
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("MessageBox2"));
                }
            }
            else
            {
                MessageBox.Show(ResourceManagerProvider.ResourceManager.GetString("String14"));
            }
        }

        private void listViewIPList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewIPList.Items.Count > 0 && listViewIPList.SelectedItems.Count > 0)
            {
                ReaderAPI.EntityClass.ReaderServerInfo info = readerInfo[listViewIPList.SelectedItems[0].Index];
                txtSetIP.Text = info.reader_IP;
                numSetPort.Value = info.reader_Port;
                // The inverse of the mapping in btnModifySelectedIP_Click. Other work_Mode values
                // leave the combo unchanged.
                switch (info.work_Mode)
                {
                    case 1:
                        cmbWorkMode.SelectedIndex = 1;
                        break;
                    case 3:
                        cmbWorkMode.SelectedIndex = 0;
                        break;
                }
                txtTargetIP.Text = info.target_IP;
                numTargetPort.Value = info.target_Port;
            }
        }

        /// <summary>
        /// The target IP and port apply only to the second work mode, so they are enabled only when
        /// index 1 is selected.
        /// </summary>
        private void cmbWorkMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtTargetIP.Enabled = cmbWorkMode.SelectedIndex == 1;
            numTargetPort.Enabled = cmbWorkMode.SelectedIndex == 1;
        }

        /// <summary>
        /// Converts the stored hex pair to decimal text. For example, "00FF,0010" gives "255" and
        /// "16". Both boxes are cleared first, so a null selection leaves them empty.
        /// </summary>
        private void cmbUSBDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            USBDTO usb = cmbUSBDevice.SelectedItem as USBDTO;
            txtvid.Text = string.Empty;
            txtpid.Text = string.Empty;
            if (usb != null)
            {
                string[] items = usb.usbvidandpid.Split(',');
                txtvid.Text = Convert.ToInt32(items[0], 16).ToString();
                txtpid.Text = Convert.ToInt32(items[1], 16).ToString();
            }
            else
                txtvid.Text = txtpid.Text = string.Empty;
        }

        /// <summary>
        /// Designer component container, released by Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. Initial state: TCP checked, the COM group and the
        /// RS485 address disabled, and Disconnect disabled. Numeric ranges are 0 to 255 for the
        /// address and 0 to 65535 for ports. Only rbTcp is wired to rbPortType_CheckedChanged, and
        /// only rbSingle to rbChangedReader_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.rbSingle = new System.Windows.Forms.RadioButton();
            this.rbMulti = new System.Windows.Forms.RadioButton();
            this.gbCurrent = new System.Windows.Forms.GroupBox();
            this.rbUSB = new System.Windows.Forms.RadioButton();
            this.gbUsb = new System.Windows.Forms.GroupBox();
            this.cmbUSBDevice = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtpid = new System.Windows.Forms.TextBox();
            this.txtvid = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.cbPortNum = new System.Windows.Forms.ComboBox();
            this.labPortNum = new System.Windows.Forms.Label();
            this.rbCom = new System.Windows.Forms.RadioButton();
            this.cbSubProtocol = new System.Windows.Forms.ComboBox();
            this.rbTcp = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.txtReaderName = new System.Windows.Forms.TextBox();
            this.cbProtocol = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.gbCom = new System.Windows.Forms.GroupBox();
            this.numAddress = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.ckbRs485 = new System.Windows.Forms.CheckBox();
            this.cbBaud = new System.Windows.Forms.ComboBox();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.gbTcp = new System.Windows.Forms.GroupBox();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.txtIp = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lstReaders = new System.Windows.Forms.ListBox();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnConn = new System.Windows.Forms.Button();
            this.btnDisconn = new System.Windows.Forms.Button();
            this.groupbIPSearch = new System.Windows.Forms.GroupBox();
            this.numTargetPort = new System.Windows.Forms.NumericUpDown();
            this.txtTargetIP = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbWorkMode = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.listViewIPList = new System.Windows.Forms.ListView();
            this.colIPAdress = new System.Windows.Forms.ColumnHeader();
            this.colPort = new System.Windows.Forms.ColumnHeader();
            this.colMAC = new System.Windows.Forms.ColumnHeader();
            this.btnModifySelectedIP = new System.Windows.Forms.Button();
            this.btnStopSearch = new System.Windows.Forms.Button();
            this.btnSearchIPList = new System.Windows.Forms.Button();
            this.numSetPort = new System.Windows.Forms.NumericUpDown();
            this.txtSetIP = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.gbCurrent.SuspendLayout();
            this.gbUsb.SuspendLayout();
            this.gbCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAddress)).BeginInit();
            this.gbTcp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupbIPSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTargetPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSetPort)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.groupBox5);
            this.panel1.Controls.Add(this.gbCurrent);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btnModify);
            this.panel1.Location = new System.Drawing.Point(7, 27);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(461, 541);
            this.panel1.TabIndex = 0;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.rbSingle);
            this.groupBox5.Controls.Add(this.rbMulti);
            this.groupBox5.Location = new System.Drawing.Point(4, 277);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(222, 54);
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "读写器切换：";
            // 
            // rbSingle
            // 
            this.rbSingle.AutoSize = true;
            this.rbSingle.Checked = true;
            this.rbSingle.Location = new System.Drawing.Point(15, 24);
            this.rbSingle.Name = "rbSingle";
            this.rbSingle.Size = new System.Drawing.Size(71, 16);
            this.rbSingle.TabIndex = 1;
            this.rbSingle.TabStop = true;
            this.rbSingle.Text = "单读写器";
            this.rbSingle.UseVisualStyleBackColor = true;
            this.rbSingle.CheckedChanged += new System.EventHandler(this.rbChangedReader_CheckedChanged);
            // 
            // rbMulti
            // 
            this.rbMulti.AutoSize = true;
            this.rbMulti.Location = new System.Drawing.Point(118, 24);
            this.rbMulti.Name = "rbMulti";
            this.rbMulti.Size = new System.Drawing.Size(71, 16);
            this.rbMulti.TabIndex = 1;
            this.rbMulti.Text = "多读写器";
            this.rbMulti.UseVisualStyleBackColor = true;
            // 
            // gbCurrent
            // 
            this.gbCurrent.Controls.Add(this.rbUSB);
            this.gbCurrent.Controls.Add(this.gbUsb);
            this.gbCurrent.Controls.Add(this.cbPortNum);
            this.gbCurrent.Controls.Add(this.labPortNum);
            this.gbCurrent.Controls.Add(this.rbCom);
            this.gbCurrent.Controls.Add(this.cbSubProtocol);
            this.gbCurrent.Controls.Add(this.rbTcp);
            this.gbCurrent.Controls.Add(this.label8);
            this.gbCurrent.Controls.Add(this.txtReaderName);
            this.gbCurrent.Controls.Add(this.cbProtocol);
            this.gbCurrent.Controls.Add(this.label7);
            this.gbCurrent.Controls.Add(this.label5);
            this.gbCurrent.Controls.Add(this.gbCom);
            this.gbCurrent.Controls.Add(this.gbTcp);
            this.gbCurrent.Location = new System.Drawing.Point(232, 6);
            this.gbCurrent.Name = "gbCurrent";
            this.gbCurrent.Size = new System.Drawing.Size(222, 524);
            this.gbCurrent.TabIndex = 2;
            this.gbCurrent.TabStop = false;
            this.gbCurrent.Text = "当前读写器：";
            // 
            // rbUSB
            // 
            this.rbUSB.AutoSize = true;
            this.rbUSB.Location = new System.Drawing.Point(17, 399);
            this.rbUSB.Name = "rbUSB";
            this.rbUSB.Size = new System.Drawing.Size(14, 13);
            this.rbUSB.TabIndex = 14;
            this.rbUSB.UseVisualStyleBackColor = true;
            // 
            // gbUsb
            // 
            this.gbUsb.Controls.Add(this.cmbUSBDevice);
            this.gbUsb.Controls.Add(this.label14);
            this.gbUsb.Controls.Add(this.txtpid);
            this.gbUsb.Controls.Add(this.txtvid);
            this.gbUsb.Controls.Add(this.label15);
            this.gbUsb.Controls.Add(this.label16);
            this.gbUsb.Location = new System.Drawing.Point(7, 418);
            this.gbUsb.Name = "gbUsb";
            this.gbUsb.Size = new System.Drawing.Size(209, 91);
            this.gbUsb.TabIndex = 13;
            this.gbUsb.TabStop = false;
            this.gbUsb.Text = "    USB：";
            // 
            // cmbUSBDevice
            // 
            this.cmbUSBDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUSBDevice.FormattingEnabled = true;
            this.cmbUSBDevice.Location = new System.Drawing.Point(75, 65);
            this.cmbUSBDevice.Name = "cmbUSBDevice";
            this.cmbUSBDevice.Size = new System.Drawing.Size(127, 20);
            this.cmbUSBDevice.TabIndex = 14;
            this.cmbUSBDevice.SelectedIndexChanged += new System.EventHandler(this.cmbUSBDevice_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(4, 66);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(53, 12);
            this.label14.TabIndex = 7;
            this.label14.Text = "USB设备:";
            // 
            // txtpid
            // 
            this.txtpid.Location = new System.Drawing.Point(81, 40);
            this.txtpid.Name = "txtpid";
            this.txtpid.Size = new System.Drawing.Size(121, 21);
            this.txtpid.TabIndex = 6;
            this.txtpid.Text = "9249";
            // 
            // txtvid
            // 
            this.txtvid.Location = new System.Drawing.Point(82, 13);
            this.txtvid.Name = "txtvid";
            this.txtvid.Size = new System.Drawing.Size(121, 21);
            this.txtvid.TabIndex = 5;
            this.txtvid.Text = "1003";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(13, 16);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(35, 12);
            this.label15.TabIndex = 0;
            this.label15.Text = "VID：";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(13, 42);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(35, 12);
            this.label16.TabIndex = 0;
            this.label16.Text = "PID：";
            // 
            // cbPortNum
            // 
            this.cbPortNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPortNum.FormattingEnabled = true;
            this.cbPortNum.Items.AddRange(new object[] {
            "4",
            "8",
            "16"});
            this.cbPortNum.Location = new System.Drawing.Point(120, 119);
            this.cbPortNum.Name = "cbPortNum";
            this.cbPortNum.Size = new System.Drawing.Size(89, 20);
            this.cbPortNum.TabIndex = 9;
            // 
            // labPortNum
            // 
            this.labPortNum.AutoSize = true;
            this.labPortNum.Location = new System.Drawing.Point(2, 122);
            this.labPortNum.Name = "labPortNum";
            this.labPortNum.Size = new System.Drawing.Size(53, 12);
            this.labPortNum.TabIndex = 8;
            this.labPortNum.Text = "端口数：";
            // 
            // rbCom
            // 
            this.rbCom.AutoSize = true;
            this.rbCom.Location = new System.Drawing.Point(17, 241);
            this.rbCom.Name = "rbCom";
            this.rbCom.Size = new System.Drawing.Size(14, 13);
            this.rbCom.TabIndex = 2;
            this.rbCom.UseVisualStyleBackColor = true;
            // 
            // cbSubProtocol
            // 
            this.cbSubProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubProtocol.FormattingEnabled = true;
            this.cbSubProtocol.Location = new System.Drawing.Point(120, 85);
            this.cbSubProtocol.Name = "cbSubProtocol";
            this.cbSubProtocol.Size = new System.Drawing.Size(89, 20);
            this.cbSubProtocol.TabIndex = 7;
            // 
            // rbTcp
            // 
            this.rbTcp.AutoSize = true;
            this.rbTcp.Checked = true;
            this.rbTcp.Location = new System.Drawing.Point(18, 155);
            this.rbTcp.Name = "rbTcp";
            this.rbTcp.Size = new System.Drawing.Size(14, 13);
            this.rbTcp.TabIndex = 2;
            this.rbTcp.TabStop = true;
            this.rbTcp.UseVisualStyleBackColor = true;
            this.rbTcp.CheckedChanged += new System.EventHandler(this.rbPortType_CheckedChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(4, 91);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 12);
            this.label8.TabIndex = 6;
            this.label8.Text = "子模块协议：";
            // 
            // txtReaderName
            // 
            this.txtReaderName.Location = new System.Drawing.Point(75, 21);
            this.txtReaderName.Name = "txtReaderName";
            this.txtReaderName.Size = new System.Drawing.Size(134, 21);
            this.txtReaderName.TabIndex = 5;
            // 
            // cbProtocol
            // 
            this.cbProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProtocol.FormattingEnabled = true;
            this.cbProtocol.Location = new System.Drawing.Point(75, 52);
            this.cbProtocol.Name = "cbProtocol";
            this.cbProtocol.Size = new System.Drawing.Size(134, 20);
            this.cbProtocol.TabIndex = 4;
            this.cbProtocol.SelectedIndexChanged += new System.EventHandler(this.cbProtocol_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 24);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 12);
            this.label7.TabIndex = 3;
            this.label7.Text = "名称：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 3;
            this.label5.Text = "协议：";
            // 
            // gbCom
            // 
            this.gbCom.Controls.Add(this.numAddress);
            this.gbCom.Controls.Add(this.label6);
            this.gbCom.Controls.Add(this.ckbRs485);
            this.gbCom.Controls.Add(this.cbBaud);
            this.gbCom.Controls.Add(this.cbPort);
            this.gbCom.Controls.Add(this.label3);
            this.gbCom.Controls.Add(this.label4);
            this.gbCom.Enabled = false;
            this.gbCom.Location = new System.Drawing.Point(6, 260);
            this.gbCom.Name = "gbCom";
            this.gbCom.Size = new System.Drawing.Size(209, 133);
            this.gbCom.TabIndex = 1;
            this.gbCom.TabStop = false;
            this.gbCom.Text = "   COM：";
            // 
            // numAddress
            // 
            this.numAddress.Enabled = false;
            this.numAddress.Location = new System.Drawing.Point(137, 82);
            this.numAddress.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numAddress.Name = "numAddress";
            this.numAddress.Size = new System.Drawing.Size(66, 21);
            this.numAddress.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(80, 87);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 3;
            this.label6.Text = "地址：";
            // 
            // ckbRs485
            // 
            this.ckbRs485.AutoSize = true;
            this.ckbRs485.Location = new System.Drawing.Point(6, 85);
            this.ckbRs485.Name = "ckbRs485";
            this.ckbRs485.Size = new System.Drawing.Size(54, 16);
            this.ckbRs485.TabIndex = 2;
            this.ckbRs485.Text = "RS485";
            this.ckbRs485.UseVisualStyleBackColor = true;
            this.ckbRs485.CheckedChanged += new System.EventHandler(this.ckbRs485_CheckedChanged);
            // 
            // cbBaud
            // 
            this.cbBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaud.FormattingEnabled = true;
            this.cbBaud.Items.AddRange(new object[] {
            "9600",
            "19200",
            "115200",
            "230400",
            "460800"});
            this.cbBaud.Location = new System.Drawing.Point(100, 53);
            this.cbBaud.Name = "cbBaud";
            this.cbBaud.Size = new System.Drawing.Size(103, 20);
            this.cbBaud.TabIndex = 1;
            // 
            // cbPort
            // 
            this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPort.FormattingEnabled = true;
            this.cbPort.Location = new System.Drawing.Point(100, 24);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(103, 20);
            this.cbPort.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "波特率：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "串口号：";
            // 
            // gbTcp
            // 
            this.gbTcp.Controls.Add(this.numPort);
            this.gbTcp.Controls.Add(this.txtIp);
            this.gbTcp.Controls.Add(this.label1);
            this.gbTcp.Controls.Add(this.label2);
            this.gbTcp.Location = new System.Drawing.Point(6, 156);
            this.gbTcp.Name = "gbTcp";
            this.gbTcp.Size = new System.Drawing.Size(209, 85);
            this.gbTcp.TabIndex = 1;
            this.gbTcp.TabStop = false;
            this.gbTcp.Text = "   TCP：";
            // 
            // numPort
            // 
            this.numPort.Location = new System.Drawing.Point(69, 52);
            this.numPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPort.Name = "numPort";
            this.numPort.Size = new System.Drawing.Size(134, 21);
            this.numPort.TabIndex = 2;
            this.numPort.Value = new decimal(new int[] {
            9090,
            0,
            0,
            0});
            // 
            // txtIp
            // 
            this.txtIp.Location = new System.Drawing.Point(69, 21);
            this.txtIp.Name = "txtIp";
            this.txtIp.Size = new System.Drawing.Size(134, 21);
            this.txtIp.TabIndex = 1;
            this.txtIp.Text = "192.168.1.116";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "IP：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "Port：";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lstReaders);
            this.groupBox1.Location = new System.Drawing.Point(4, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(222, 265);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "读写器选择：";
            // 
            // lstReaders
            // 
            this.lstReaders.FormattingEnabled = true;
            this.lstReaders.ItemHeight = 12;
            this.lstReaders.Location = new System.Drawing.Point(6, 24);
            this.lstReaders.Name = "lstReaders";
            this.lstReaders.Size = new System.Drawing.Size(210, 220);
            this.lstReaders.TabIndex = 0;
            this.lstReaders.SelectedIndexChanged += new System.EventHandler(this.lstReaders_SelectedIndexChanged);
            // 
            // btnModify
            // 
            this.btnModify.Location = new System.Drawing.Point(151, 382);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(75, 23);
            this.btnModify.TabIndex = 1;
            this.btnModify.Text = "修改";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // btnConn
            // 
            this.btnConn.Location = new System.Drawing.Point(315, 574);
            this.btnConn.Name = "btnConn";
            this.btnConn.Size = new System.Drawing.Size(75, 23);
            this.btnConn.TabIndex = 4;
            this.btnConn.Text = "连接";
            this.btnConn.UseVisualStyleBackColor = true;
            this.btnConn.Click += new System.EventHandler(this.btnConn_Click);
            // 
            // btnDisconn
            // 
            this.btnDisconn.Enabled = false;
            this.btnDisconn.Location = new System.Drawing.Point(396, 574);
            this.btnDisconn.Name = "btnDisconn";
            this.btnDisconn.Size = new System.Drawing.Size(75, 23);
            this.btnDisconn.TabIndex = 4;
            this.btnDisconn.Text = "断开";
            this.btnDisconn.UseVisualStyleBackColor = true;
            this.btnDisconn.Click += new System.EventHandler(this.btnDisconn_Click);
            // 
            // groupbIPSearch
            // 
            this.groupbIPSearch.Controls.Add(this.numTargetPort);
            this.groupbIPSearch.Controls.Add(this.txtTargetIP);
            this.groupbIPSearch.Controls.Add(this.label12);
            this.groupbIPSearch.Controls.Add(this.label13);
            this.groupbIPSearch.Controls.Add(this.cmbWorkMode);
            this.groupbIPSearch.Controls.Add(this.label11);
            this.groupbIPSearch.Controls.Add(this.listViewIPList);
            this.groupbIPSearch.Controls.Add(this.btnModifySelectedIP);
            this.groupbIPSearch.Controls.Add(this.btnStopSearch);
            this.groupbIPSearch.Controls.Add(this.btnSearchIPList);
            this.groupbIPSearch.Controls.Add(this.numSetPort);
            this.groupbIPSearch.Controls.Add(this.txtSetIP);
            this.groupbIPSearch.Controls.Add(this.label9);
            this.groupbIPSearch.Controls.Add(this.label10);
            this.groupbIPSearch.Location = new System.Drawing.Point(474, 27);
            this.groupbIPSearch.Name = "groupbIPSearch";
            this.groupbIPSearch.Size = new System.Drawing.Size(341, 432);
            this.groupbIPSearch.TabIndex = 6;
            this.groupbIPSearch.TabStop = false;
            this.groupbIPSearch.Text = "IP搜索：";
            // 
            // numTargetPort
            // 
            this.numTargetPort.Enabled = false;
            this.numTargetPort.Location = new System.Drawing.Point(186, 125);
            this.numTargetPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numTargetPort.Name = "numTargetPort";
            this.numTargetPort.Size = new System.Drawing.Size(102, 21);
            this.numTargetPort.TabIndex = 15;
            this.numTargetPort.Value = new decimal(new int[] {
            9090,
            0,
            0,
            0});
            // 
            // txtTargetIP
            // 
            this.txtTargetIP.Enabled = false;
            this.txtTargetIP.Location = new System.Drawing.Point(186, 98);
            this.txtTargetIP.Name = "txtTargetIP";
            this.txtTargetIP.Size = new System.Drawing.Size(102, 21);
            this.txtTargetIP.TabIndex = 14;
            this.txtTargetIP.Text = "192.168.1.201";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 101);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(77, 12);
            this.label12.TabIndex = 12;
            this.label12.Text = "连接目标IP：";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 127);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(89, 12);
            this.label13.TabIndex = 13;
            this.label13.Text = "连接目标端口：";
            // 
            // cmbWorkMode
            // 
            this.cmbWorkMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWorkMode.FormattingEnabled = true;
            this.cmbWorkMode.Items.AddRange(new object[] {
            "TCP服务端",
            "TCP客户端"});
            this.cmbWorkMode.Location = new System.Drawing.Point(186, 72);
            this.cmbWorkMode.Name = "cmbWorkMode";
            this.cmbWorkMode.Size = new System.Drawing.Size(102, 20);
            this.cmbWorkMode.TabIndex = 11;
            this.cmbWorkMode.SelectedIndexChanged += new System.EventHandler(this.cmbWorkMode_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(4, 75);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 10;
            this.label11.Text = "工作模式：";
            // 
            // listViewIPList
            // 
            this.listViewIPList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colIPAdress,
            this.colPort,
            this.colMAC});
            this.listViewIPList.FullRowSelect = true;
            this.listViewIPList.GridLines = true;
            this.listViewIPList.HideSelection = false;
            this.listViewIPList.Location = new System.Drawing.Point(6, 191);
            this.listViewIPList.MultiSelect = false;
            this.listViewIPList.Name = "listViewIPList";
            this.listViewIPList.ShowItemToolTips = true;
            this.listViewIPList.Size = new System.Drawing.Size(329, 235);
            this.listViewIPList.TabIndex = 8;
            this.listViewIPList.UseCompatibleStateImageBehavior = false;
            this.listViewIPList.View = System.Windows.Forms.View.Details;
            this.listViewIPList.SelectedIndexChanged += new System.EventHandler(this.listViewIPList_SelectedIndexChanged);
            // 
            // colIPAdress
            // 
            this.colIPAdress.Text = "IP地址";
            this.colIPAdress.Width = 100;
            // 
            // colPort
            // 
            this.colPort.Text = "端口";
            // 
            // colMAC
            // 
            this.colMAC.Text = "MAC地址";
            this.colMAC.Width = 200;
            // 
            // btnModifySelectedIP
            // 
            this.btnModifySelectedIP.Location = new System.Drawing.Point(217, 162);
            this.btnModifySelectedIP.Name = "btnModifySelectedIP";
            this.btnModifySelectedIP.Size = new System.Drawing.Size(96, 23);
            this.btnModifySelectedIP.TabIndex = 7;
            this.btnModifySelectedIP.Text = "修改选定行IP";
            this.btnModifySelectedIP.UseVisualStyleBackColor = true;
            this.btnModifySelectedIP.Click += new System.EventHandler(this.btnModifySelectedIP_Click);
            // 
            // btnStopSearch
            // 
            this.btnStopSearch.Location = new System.Drawing.Point(120, 162);
            this.btnStopSearch.Name = "btnStopSearch";
            this.btnStopSearch.Size = new System.Drawing.Size(75, 23);
            this.btnStopSearch.TabIndex = 6;
            this.btnStopSearch.Text = "停止";
            this.btnStopSearch.UseVisualStyleBackColor = true;
            this.btnStopSearch.Visible = false;
            // 
            // btnSearchIPList
            // 
            this.btnSearchIPList.Location = new System.Drawing.Point(22, 162);
            this.btnSearchIPList.Name = "btnSearchIPList";
            this.btnSearchIPList.Size = new System.Drawing.Size(75, 23);
            this.btnSearchIPList.TabIndex = 6;
            this.btnSearchIPList.Text = "搜索";
            this.btnSearchIPList.UseVisualStyleBackColor = true;
            this.btnSearchIPList.Click += new System.EventHandler(this.btnSearchIPList_Click);
            // 
            // numSetPort
            // 
            this.numSetPort.Enabled = false;
            this.numSetPort.Location = new System.Drawing.Point(186, 45);
            this.numSetPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numSetPort.Name = "numSetPort";
            this.numSetPort.Size = new System.Drawing.Size(102, 21);
            this.numSetPort.TabIndex = 2;
            this.numSetPort.Value = new decimal(new int[] {
            9090,
            0,
            0,
            0});
            // 
            // txtSetIP
            // 
            this.txtSetIP.Location = new System.Drawing.Point(186, 18);
            this.txtSetIP.Name = "txtSetIP";
            this.txtSetIP.Size = new System.Drawing.Size(102, 21);
            this.txtSetIP.TabIndex = 1;
            this.txtSetIP.Text = "192.168.1.201";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 21);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 12);
            this.label9.TabIndex = 0;
            this.label9.Text = "设备IP地址：";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 47);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 12);
            this.label10.TabIndex = 0;
            this.label10.Text = "设备端口：";
            // 
            // FormConn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(235)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(817, 601);
            this.Controls.Add(this.groupbIPSearch);
            this.Controls.Add(this.btnDisconn);
            this.Controls.Add(this.btnConn);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConn";
            this.ShowDrawIcon = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "读写器连接";
            this.Load += new System.EventHandler(this.FormConn_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.gbCurrent.ResumeLayout(false);
            this.gbCurrent.PerformLayout();
            this.gbUsb.ResumeLayout(false);
            this.gbUsb.PerformLayout();
            this.gbCom.ResumeLayout(false);
            this.gbCom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAddress)).EndInit();
            this.gbTcp.ResumeLayout(false);
            this.gbTcp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupbIPSearch.ResumeLayout(false);
            this.groupbIPSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTargetPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSetPort)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton rbSingle;
        private System.Windows.Forms.RadioButton rbMulti;
        private System.Windows.Forms.GroupBox gbCurrent;
        private System.Windows.Forms.RadioButton rbCom;
        private System.Windows.Forms.RadioButton rbTcp;
        private System.Windows.Forms.GroupBox gbCom;
        private System.Windows.Forms.CheckBox ckbRs485;
        private System.Windows.Forms.ComboBox cbBaud;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gbTcp;
        private System.Windows.Forms.NumericUpDown numPort;
        private System.Windows.Forms.TextBox txtIp;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtReaderName;
        private System.Windows.Forms.Button btnModify;
        /// <summary>
        /// Items are the keys of Common.Readers, and the selected text is used as the key in every
        /// handler.
        /// </summary>
        private System.Windows.Forms.ListBox lstReaders;
        private System.Windows.Forms.ComboBox cbProtocol;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numAddress;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnConn;
        private System.Windows.Forms.Button btnDisconn;
        private System.Windows.Forms.ComboBox cbSubProtocol;
        private System.Windows.Forms.Label label8;
        /// <summary>
        /// A DropDownList holding "4", "8" and "16". Its Text is parsed as the port count when
        /// saving.
        /// </summary>
        private System.Windows.Forms.ComboBox cbPortNum;
        private System.Windows.Forms.Label labPortNum;
        private System.Windows.Forms.GroupBox groupbIPSearch;
        /// <summary>
        /// A single-select, full-row list whose row indexes line up with readerInfo.
        /// </summary>
        private System.Windows.Forms.ListView listViewIPList;
        private System.Windows.Forms.ColumnHeader colIPAdress;
        private System.Windows.Forms.ColumnHeader colPort;
        private System.Windows.Forms.ColumnHeader colMAC;
        private System.Windows.Forms.Button btnModifySelectedIP;
        private System.Windows.Forms.Button btnStopSearch;
        private System.Windows.Forms.Button btnSearchIPList;
        private System.Windows.Forms.NumericUpDown numSetPort;
        private System.Windows.Forms.TextBox txtSetIP;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown numTargetPort;
        private System.Windows.Forms.TextBox txtTargetIP;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cmbWorkMode;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.RadioButton rbUSB;
        private System.Windows.Forms.GroupBox gbUsb;
        private System.Windows.Forms.ComboBox cmbUSBDevice;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtpid;
        /// <summary>
        /// Holds the VID as decimal text, which checkValue requires and which is stored in the USB
        /// ConnStr.
        /// </summary>
        private System.Windows.Forms.TextBox txtvid;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
    }
}
