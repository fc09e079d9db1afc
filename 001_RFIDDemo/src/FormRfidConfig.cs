/*
 * Lets the user read and write a reader's working-frequency settings through two panels sharing
 * one spot on the form. On load, the band lists are chosen by `Common.Reader.SubProtocol` and the
 * current setting is fetched with `GetFrequency`. Type 1 shows `panelType1`, with a band list,
 * hopping mode and a channel check list. Types 2 and 3 show `panelType2`, with a start and end
 * index or a start, spacing and count. Selecting a band rebuilds the dependent lists, so a band is
 * selected before the stored values are applied. The two Config buttons build a
 * `FrequencyParameter` and send it with `SetFrequency`.
 */
using ReaderAPI.EntityClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace RFIDDemo
{
    public partial class FormRfidConfig : CCWin.CCSkinMain
    {
        private double startfreq = 865;
        private double endfreq = 928;
        private double intervalfreq = 0.5;

        /// <summary>
        /// Replaces the designer texts with localized strings. `cbFreqChannel` items are
        /// overwritten by position, so the designer list needs at least two entries. Index 0 means
        /// a fixed frequency and index 1 means automatic, which `btnConfig_Click` turns into
        /// `IsAutoSet`.
        /// </summary>
        public FormRfidConfig()
        {
            InitializeComponent();
            this.Text = ResourceManagerProvider.ResourceManager.GetString("FormRfidConfig");

            this.label1.Text = ResourceManagerProvider.ResourceManager.GetString("FormRfidConfiglabel1");
            this.label2.Text = ResourceManagerProvider.ResourceManager.GetString("FormRfidConfiglabel2");
            this.ckbAll.Text = ResourceManagerProvider.ResourceManager.GetString("ckbAll");

            this.cbFreqChannel.Items[0] = ResourceManagerProvider.ResourceManager.GetString("cbFreqChannel[0]");
            this.cbFreqChannel.Items[1] = ResourceManagerProvider.ResourceManager.GetString("cbFreqChannel[1]");
            btnConfig.Text = ResourceManagerProvider.ResourceManager.GetString("btnEpcParamConfig");
        }

        /// <summary>
        /// Order matters here. Each protocol branch first fills `cbFreq` with that protocol's own
        /// band order. Then the stored setting is read, and selecting its band raises
        /// `cbFreq_SelectedIndexChanged`, which builds the channel list. Only after that are the
        /// stored channel positions checked.
        /// </summary>
        private void FormRfidConfig_Load(object sender, EventArgs e)
        {
            // Protocols not matched by any branch keep the designer's band list, and
            // `cbFreqChannel` keeps the visibility set in the designer.
            if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.JRRFID)
            {
                this.cbFreq.Items.Clear();
                this.cbFreq.Items.Add("CN1(920~925MHz)");
                this.cbFreq.Items.Add("CN2(840~845MHz)");
                this.cbFreq.Items.Add("CN3(840~845MHz + 920~925MHz)");
                this.cbFreq.Items.Add("FCC(902~928MHz)");
                this.cbFreq.Items.Add("ETSI(866~868MHz)");
                this.cbFreq.Items.Add("TEST(866~960MHz)");
                this.cbFreqChannel.Visible = true;
                label2.Visible = true;
            }
            else if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.JRRFID_1)
            {
                this.cbFreq.Items.Clear();
                this.cbFreq.Items.Add("CN1(920~925MHz)");
                this.cbFreq.Items.Add("CN2(840~845MHz)");
                this.cbFreq.Items.Add("CN3(840~845MHz + 920~925MHz)");
                this.cbFreq.Items.Add("FCC(902~928MHz)");
                this.cbFreq.Items.Add("ETSI(866~868MHz)");
                this.cbFreq.Items.Add("CUSTOM(802.75~998.75MHz)");
                this.cbFreqChannel.Visible = true;
                label2.Visible = true;
            }
            else if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.Handle)
            {
                this.cbFreq.Items.Clear();
                this.cbFreq.Items.Add("FCC(902~928MHz)");
                this.cbFreq.Items.Add("ETSI(866~868MHz)");
                this.cbFreq.Items.Add("CN1(920~925MHz)");
                this.cbFreq.Items.Add("CUSTOM(865~928MHz)");
                this.cbFreqChannel.Visible = false;
                label2.Visible = false;
            }
            else if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.Handle2)
            {
                this.cbFreq.Items.Clear();
                this.cbFreq.Items.Add("CN1(920~925MHz)");
                this.cbFreq.Items.Add("CN2(840~845MHz)");
                this.cbFreq.Items.Add("ETSI(866~868MHz)");
                this.cbFreq.Items.Add("FCC(902~928MHz)");
                this.cbFreq.Items.Add("KR(917~924MHz)");
                this.cbFreq.Items.Add("JP(952~954MHz)");
                this.cbFreqChannel.Visible = false;
                label2.Visible = false;
            }
            else if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.GXRFID)
            {
                this.cbFreq.Items.Clear();
                this.cbFreq.Items.Add("CN1(920~925MHz)");
                this.cbFreq.Items.Add("CN2(840~845MHz)");
                this.cbFreq.Items.Add("CN3(840~845MHz + 920~925MHz)");
                this.cbFreq.Items.Add("FCC(902~928MHz)");
                this.cbFreq.Items.Add("ETSI(866~868MHz)");
                this.cbFreq.Items.Add("CUSTOM(802.75~998.75MHz)");
                this.cbFreq.Items.Add("TEST(866~960MHz)");
                this.cbFreqChannel.Visible = true;
                label2.Visible = true;
                // Builds the same 60-entry list that `cbFreq2` index 3 builds. Indexes 0 to 6 are
                // 865.00 to 868.00 in 0.5 MHz steps, and indexes 7 to 59 are 902.00 to 928.00. For
                // example, i = 10 gives 902 + 0.5 × 3 = 903.50.
                double freq = 865;
                for (int i = 0; i < 60; i++)
                {
                    if (i < 7)
                    {
                        freq = 865 + 0.5 * i;
                    }
                    else
                    {
                        freq = 902 + 0.5 * (i - 7);
                    }
                    this.cmbStartFreq.Items.Add(freq.ToString("###.00"));
                    this.cmbEndFreq.Items.Add(freq.ToString("###.00"));
                }
            }
            string errinfo = "";
            // A null result means the query failed. In that case only the error text is shown and
            // no panel visibility is changed.
            FrequencyParameter freParam = Common.Reader.GetFrequency(out errinfo);
            if (freParam != null)
            {
                // `FreqType` picks the panel. 1 means a band plus a channel list, 2 means a band
                // plus a start and end index, and 3 means a custom start, spacing and count. For
                // any other value, neither panel's visibility is touched.
                if (freParam.FreqType == 1)
                {
                    panelType2.Visible = false;
                    panelType1.Visible = true;

                    FrequencyArea freq = freParam.FrequencyBand;
                    // The band is matched by substring: the enum name must appear inside the item
                    // text, for example `CN1` inside "CN1(920~925MHz)". The first hit wins. If
                    // nothing matches, `SelectedIndex` stays -1 and the channel list is never
                    // built.
                    for (int i = 0; i < this.cbFreq.Items.Count; i++)
                    {
                        if (this.cbFreq.Items[i].ToString().IndexOf(freq.ToString()) != -1)
                        {
                            this.cbFreq.SelectedIndex = i;
                            break;
                        }
                    }

                    // Band TEST (255) is the one handled as a free start/spacing/count/dwell setup
                    // instead of a channel list; it returns early, so setCkbAllState is skipped on
                    // this path.
                    if (freq == FrequencyArea.TEST)
                    {
                        panelFreqTest.Visible = true;
                        checkedListBox1.Visible = false;

                        this.txtStartFreq.Text = freParam.StartFreq.ToString();
                        this.numFreqSpace1.Value = freParam.FreqSpace;
                        this.numFreqCount1.Value = freParam.FreqCount;
                        this.numInterval.Value = freParam.Interval;
                        return;
                    }
                    else
                    {
                        // The hopping mode and channels are only loaded for non-TEST bands,
                        // because TEST uses the start, spacing, count and dwell fields instead.
                        if (freParam.IsAutoSet)
                        {
                            this.cbFreqChannel.SelectedIndex = 1;
                        }
                        else
                        {
                            this.cbFreqChannel.SelectedIndex = 0;
                        }

                        // Stored values are positions in the channel list that
                        // `cbFreq_SelectedIndexChanged` just built, not frequencies.
                        if (freParam.FrequencyList != null)
                        {
                            foreach (byte freIndex in freParam.FrequencyList)
                            {
                                // Limits each stored position to the size of the list for the
                                // selected band and protocol. For Handle, FCC 902 to 928 MHz in
                                // 0.5 steps gives 53 items, ETSI gives 7 and CN1 gives 11. For the
                                // other protocols, CN1 and CN2 give 16 and CN3 gives 32. List
                                // index 5 is capped at 197 whatever the protocol. Positions beyond
                                // a limit are skipped.
                                if ((Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.Handle && (this.cbFreq.SelectedIndex == 0 && freIndex < 53 || this.cbFreq.SelectedIndex == 1 && freIndex < 7 || this.cbFreq.SelectedIndex == 2 && freIndex < 11)) ||
                                    (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.JRRFID && ((this.cbFreq.SelectedIndex == 0 || this.cbFreq.SelectedIndex == 1) && freIndex < 16 || this.cbFreq.SelectedIndex == 2 && freIndex < 32 || this.cbFreq.SelectedIndex == 3 && freIndex < 50 || this.cbFreq.SelectedIndex == 4 && freIndex < 4)) ||
                                    (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.JRRFID_1 && ((this.cbFreq.SelectedIndex == 0 || this.cbFreq.SelectedIndex == 1) && freIndex < 16 || this.cbFreq.SelectedIndex == 2 && freIndex < 32 || this.cbFreq.SelectedIndex == 3 && freIndex < 50 || this.cbFreq.SelectedIndex == 4 && freIndex < 4)) ||
                                    ((Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.GXRFID || Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.GXP) && ((this.cbFreq.SelectedIndex == 0 || this.cbFreq.SelectedIndex == 1) && freIndex < 16 || this.cbFreq.SelectedIndex == 2 && freIndex < 32 || this.cbFreq.SelectedIndex == 3 && freIndex < 50 || this.cbFreq.SelectedIndex == 4 && freIndex < 4)) ||
                                    (this.cbFreq.SelectedIndex == 5 && freIndex < 197))
                                {
                                    // Any exception from `SetItemChecked`, for example a position
                                    // past the end of the list, is discarded, and the loop
                                    // continues with the next value.
                                    try { this.checkedListBox1.SetItemChecked(freIndex, true); } catch (Exception) { }
                                }
                            }
                        }
                    }
                }
                else if(freParam.FreqType == 2 || freParam.FreqType == 3)
                {
                    panelType2.Visible = true;
                    panelType1.Visible = false;

                    // Selecting the band here raises `cbFreq2_SelectedIndexChanged`, which
                    // rebuilds `cmbStartFreq` and `cmbEndFreq` for that band. This must happen
                    // before the index offsets below are applied.
                    FrequencyArea freq = freParam.FrequencyBand;
                    for (int i = 0; i < this.cbFreq2.Items.Count; i++)
                    {
                        if (this.cbFreq2.Items[i].ToString().IndexOf(freq.ToString()) != -1)
                        {
                            this.cbFreq2.SelectedIndex = i;
                            break;
                        }
                    }

                    // The reader's index space follows the 60-entry CUSTOM list, and each band's
                    // combo starts at a fixed point in it. FCC's 902.00 is index 7, ETSI's 866.00
                    // is index 2 and CN1's 920.00 is index 43, since 902 + 0.5 × (43 − 7) = 920.
                    // Subtracting the offset gives the combo position. `btnConfig2_Click` adds the
                    // same offsets back.
                    if (this.cbFreq2.SelectedIndex == 0)
                    {
                        this.cmbStartFreq.SelectedIndex = freParam.StartFreqIndex - 7;
                        this.cmbEndFreq.SelectedIndex = freParam.EndFreqIndex - 7;
                    }
                    else if (this.cbFreq2.SelectedIndex == 2)
                    {
                        this.cmbStartFreq.SelectedIndex = freParam.StartFreqIndex - 43;
                        this.cmbEndFreq.SelectedIndex = freParam.EndFreqIndex - 43;
                    }
                    else if (this.cbFreq2.SelectedIndex == 1)
                    {
                        this.cmbStartFreq.SelectedIndex = freParam.StartFreqIndex - 2;
                        this.cmbEndFreq.SelectedIndex = freParam.EndFreqIndex - 2;
                    }
                    else if (this.cbFreq2.SelectedIndex == 3)
                    {
                        // `StartFreq` is in kHz. A value from 865000 to 868000 maps into combo
                        // positions 0 to 6, for example 866500 → 1500 / 500 = 3 → "866.50". A
                        // value of 902000 or more maps to 7 and up, for example 903500 → 3 + 7 =
                        // 10. Values between 868000 and 902000 leave the start combo unselected.
                        if(freParam.StartFreq >= 865000 && freParam.StartFreq <= 868000)
                        {
                            this.cmbStartFreq.SelectedIndex = (freParam.StartFreq - 865000) / 500;
                        }
                        else if (freParam.StartFreq >= 902000)
                        {
                            this.cmbStartFreq.SelectedIndex = (freParam.StartFreq - 902000) / 500 + 7;
                        }
                        this.numericFreqSpace.Value = freParam.FreqSpace;
                        this.numericFreqNum.Value = freParam.FreqCount;
                    }
                }
            }
            else
            {
                MessageBox.Show("查询失败：" + errinfo);
            }
            // Runs on every path except the TEST return, so `ckbAll` reflects the loaded checks.
            setCkbAllState();
        }

        /// <summary>
        /// Rebuilds the channel list for the chosen band. The item position, not the text, is the
        /// channel number sent to the reader, so the order of items must follow the reader's
        /// channel numbering. Each band block uses its own start, step and end, and some of them
        /// change under Handle. For example, CN1 becomes 920 to 925 MHz in 0.5 steps, which gives
        /// 11 items instead of 16.
        /// </summary>
        private void cbFreq_SelectedIndexChanged(object sender, EventArgs e)
        {
            checkedListBox1.Items.Clear();
            string frequency = this.cbFreq.Items[this.cbFreq.SelectedIndex].ToString();

            checkedListBox1.Visible = true;
            panelFreqTest.Visible = false;

            if (frequency.IndexOf("CN1") != -1)
            {
                double start = 920.625;
                double end = 924.375;
                double increment = 0.25;
                if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.Handle)
                {
                    start = 920;
                    end = 925;
                    increment = 0.5;
                }
                // The loop body runs at least once. Rounding after each step removes
                // floating-point drift, so the `<=` test still includes the final channel. For
                // example, 920.625 plus fifteen steps of 0.25 must land exactly on 924.375.
                do
                {
                    checkedListBox1.Items.Add(start.ToString("###.000"));
                    start += increment;
                    start = Math.Round(start, 4);
                } while (start <= end);
            }
            if (frequency.IndexOf("CN2") != -1)
            {
                double start = 840.625;
                do
                {
                    checkedListBox1.Items.Add(start.ToString());
                    start += 0.25;
                    start = Math.Round(start, 4);
                } while (start <= 844.375);
            }
            if (frequency.IndexOf("CN3") != -1)
            {
                double start = 840.625;
                do
                {
                    checkedListBox1.Items.Add(start.ToString());
                    start += 0.25;
                    start = Math.Round(start, 4);
                } while (start <= 844.375);
                start = 920.625;
                do
                {
                    checkedListBox1.Items.Add(start.ToString());
                    start += 0.25;
                    start = Math.Round(start, 4);
                } while (start <= 924.375);
            }
            // FCC gives 902.75 to 927.25 in 0.5 steps, which is 50 items. Under Handle it gives
            // 902 to 928, which is 53 items. Those are the counts used as limits when stored
            // channels are loaded.
            if (frequency.IndexOf("FCC") != -1)
            {
                double start = 902.75;
                double end = 927.25;
                double increment = 0.5;
                if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.Handle)
                {
                    start = 902;
                    end = 928;
                }
                do
                {
                    checkedListBox1.Items.Add(start.ToString("###.00"));
                    start += increment;
                    start = Math.Round(start, 3);
                } while (start <= end);
            }
            if (frequency.IndexOf("ETSI") != -1)
            {
                double start = 865.7;
                double end = 868.1;
                double increment = 0.6;
                if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.Handle)
                {
                    start = 865;
                    end = 868;
                    increment = 0.5;
                }
                do
                {
                    checkedListBox1.Items.Add(start.ToString("###.00"));
                    start += increment;
                    start = Math.Round(start, 2);
                } while (start <= 868.1);
            }
            if (frequency.IndexOf("KR") != -1)
            {
                double start = 917.1;
                do
                {
                    checkedListBox1.Items.Add(start.ToString());
                    start += 0.2;
                    start = Math.Round(start, 2);
                } while (start <= 923.3);
            }
            if (frequency.IndexOf("JP") != -1)
            {
                double start = 952.2;
                do
                {
                    checkedListBox1.Items.Add(start.ToString());
                    start += 0.2;
                    start = Math.Round(start, 2);
                } while (start <= 953.8);
            }

            // The default CUSTOM range is 865 to 928 in 0.5 steps, which is 127 items. For JRRFID,
            // JRRFID_1 and GXRFID it is 802.75 to 998.75 in 1 MHz steps: (998.75 − 802.75) / 1 + 1
            // = 197 items.
            if (frequency.IndexOf("CUSTOM") != -1)
            {
                double start = 865;
                double end = 928;
                double increment = 0.5;

                if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.JRRFID || Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.GXRFID)
                {
                    start = 802.75;
                    end = 998.75;
                    increment = 1.0;
                    // Only the two JRRFID models and GXRFID use 1 MHz steps from 802.75, 197 channels,
                    // which is the 197 limit applied when loading stored channels.
                    startfreq = start;
                    endfreq = end;
                    intervalfreq = increment;
                }
                if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.JRRFID_1)
                {
                    start = 802.75;
                    end = 998.75;
                    increment = 1.0;
                    startfreq = start;
                    endfreq = end;
                    intervalfreq = increment;
                }
                do
                {
                    checkedListBox1.Items.Add(start.ToString("###.00"));
                    start += increment;
                    start = Math.Round(start, 3);
                } while (start <= end);
            }
            // Only JRRFID and GXRFID swap the list for the TEST parameter panel. For other
            // protocols, a TEST selection leaves the list visible and empty.
            if (frequency.IndexOf("TEST") != -1)
            {
                if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.JRRFID)
                {
                    panelFreqTest.Visible = true;
                    checkedListBox1.Visible = false;
                }
                else if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.GXRFID)
                {
                    panelFreqTest.Visible = true;
                    checkedListBox1.Visible = false;
                }
            }
            setCkbAllState();
        }

        /// <summary>
        /// Sends a type 1 setting. Any exception is caught without a message, including an
        /// unparsable start frequency or a band name that `Enum.Parse` rejects, so nothing is
        /// shown.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            try
            {
                string result = "";
                System.Collections.Generic.List<byte> Arr = new System.Collections.Generic.List<byte>();
                string channel = this.cbFreq.Items[this.cbFreq.SelectedIndex].ToString();
                // Keeps the text before the first '(' as the enum name, for example
                // "CN3(840~845MHz + 920~925MHz)" → "CN3". The item text must therefore begin with
                // a `FrequencyArea` member name.
                channel = channel.Substring(0, channel.IndexOf('('));

                // Checked positions are sent as bytes. The largest list built here has 197 items,
                // so every position fits.
                for (int i = 0; i < this.checkedListBox1.Items.Count; i++)
                {
                    if (this.checkedListBox1.GetItemChecked(i))
                        Arr.Add((byte)i);
                }
                FrequencyArea freq = (FrequencyArea)Enum.Parse(typeof(FrequencyArea), channel);
                FrequencyParameter freParam = new FrequencyParameter();

                freParam.FrequencyBand = freq;
                freParam.IsAutoSet = this.cbFreqChannel.SelectedIndex == 1;
                freParam.FreqType = 1;
                if (freq == FrequencyArea.TEST)
                {
                    // The TEST fields follow their labels: the start in kHz, the spacing in units
                    // of 10 kHz (the default 50 means 500 kHz), a count of up to 255, and a switch
                    // time in units of 10 ms.
                    freParam.StartFreq = int.Parse(this.txtStartFreq.Text);
                    freParam.FreqSpace = (int)this.numFreqSpace1.Value;
                    freParam.FreqCount = (int)this.numFreqCount1.Value;
                    freParam.Interval = (int)this.numInterval.Value;
                }
                else
                {
                    freParam.FrequencyList = Arr.ToArray();
                }
                string errinfo = "";
                if (Common.Reader.SetFrequency(freParam, out errinfo))
                {
                    result += "工作频率设置成功";
                }
                else
                {
                    result += "工作频率设置失败：" + errinfo;
                }
                MessageBox.Show(result);
            }
            catch (Exception)
            { }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Applies the check box state to every channel. Each `SetItemChecked` call raises
        /// `ItemCheck`, whose range logic runs only while `isItemCheck` is set.
        /// </summary>
        private void ckbAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.checkedListBox1.Items.Count; i++)
                this.checkedListBox1.SetItemChecked(i, this.ckbAll.Checked);
        }

        /// <summary>
        /// Derives the tri-state of `ckbAll` from the list. Some items checked and some unchecked
        /// gives Indeterminate. An empty list sets neither flag, so the previous state is kept.
        /// </summary>
        private void setCkbAllState()
        {
            bool hasChecked = false;
            bool hasUnchecked = false;
            int start = -1;
            int end = -1;
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                if (this.checkedListBox1.GetItemChecked(i))
                {
                    if (start == -1)
                        start = i;
                    end = i;
                    hasChecked = true;
                }
                else
                    hasUnchecked = true;
            }
            if (hasChecked & hasUnchecked)
                this.ckbAll.CheckState = CheckState.Indeterminate;
            else if (hasUnchecked)
                ckbAll.CheckState = CheckState.Unchecked;
            else if (hasChecked)
                ckbAll.CheckState = CheckState.Checked;
        }
        /// <summary>
        /// Set by `MouseUp` and cleared at the top of `ItemCheck`. This way the handler's logic
        /// runs once per mouse action, and the `SetItemChecked` calls it makes itself, which raise
        /// `ItemCheck` again, pass through without effect.
        /// </summary>
        private volatile bool isItemCheck = false;

        /// <summary>
        /// For Handle readers, the checked channels are kept as one unbroken run. The clicked
        /// item's new state counts in place of its current one.
        /// </summary>
        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.isItemCheck)
            {
                isItemCheck = false;
                if (Common.Reader.SubProtocol == ReaderAPI.ProtocolVersion.Handle)
                {
                    int start = -1;
                    int end = -1;
                    for (int i = 0; i < this.checkedListBox1.Items.Count; i++)
                    {
                        if (e.Index == i)
                        {
                            if (e.NewValue == CheckState.Checked)
                            {
                                if (start == -1)
                                    start = i;
                                end = i;
                            }
                        }
                        else if (this.checkedListBox1.GetItemChecked(i))
                        {
                            if (start == -1)
                                start = i;
                            end = i;
                            // Unchecking an item is undone while any later item is still checked,
                            // so only the highest checked channel can be removed. For example,
                            // with 2 to 8 checked, unchecking 4 reverts to checked, while
                            // unchecking 8 leaves 2 to 7.
                            if (i > e.Index && e.NewValue != CheckState.Checked)
                                e.NewValue = CheckState.Checked;
                        }
                    }
                    // Fills every position from the first to one before the last, and the event
                    // itself applies the last. For example, with 2 and 5 checked, checking 8 sets
                    // 2 to 7 here and 8 through `e.NewValue`, giving 2 to 8.
                    if (start != -1 && start < end)
                    {
                        for (int i = start; i < end; i++)
                        {
                            this.checkedListBox1.SetItemChecked(i, true);
                        }
                    }
                }

                setCkbAllState();
            }
        }

        private void checkedListBox1_Click(object sender, EventArgs e)
        {
        }

        private void checkedListBox1_MouseUp(object sender, MouseEventArgs e)
        {
            isItemCheck = true;
        }

        /// <summary>
        /// For CUSTOM, the end is implied by spacing and count, so `cmbEndFreq` is disabled and the
        /// two numeric fields are enabled. For the fixed bands it is the reverse. Each case
        /// rebuilds both combos with identical 0.5 MHz entries, so the start and end positions
        /// share one index space.
        /// </summary>
        private void cbFreq2_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isCustom = cbFreq2.SelectedIndex == 3;
            cmbEndFreq.Enabled = !isCustom;
            numericFreqSpace.Enabled = isCustom;
            numericFreqNum.Enabled = isCustom;

            double freq = 865;
            switch (cbFreq2.SelectedIndex)
            {
                case 0:
                    cmbStartFreq.Items.Clear();
                    cmbEndFreq.Items.Clear();
                    freq = 902;
                    // FCC gives 902.00 to 928.00, which is 53 entries. ETSI gives 866.00 to
                    // 868.00, which is 5, and CN1 gives 920.00 to 925.00, which is 11.
                    for (int i = 0; i < 53; i++)
                    {
                        cmbStartFreq.Items.Add((freq + 0.5 * i).ToString("###.00"));
                        cmbEndFreq.Items.Add((freq + 0.5 * i).ToString("###.00"));
                    }
                    break;
                case 1:
                    cmbStartFreq.Items.Clear();
                    cmbEndFreq.Items.Clear();
                    freq = 866;
                    for (int i = 0; i < 5; i++)
                    {
                        cmbStartFreq.Items.Add((freq + 0.5 * i).ToString("###.00"));
                        cmbEndFreq.Items.Add((freq + 0.5 * i).ToString("###.00"));
                    }
                    break;
                case 2:
                    cmbStartFreq.Items.Clear();
                    cmbEndFreq.Items.Clear();
                    freq = 920;
                    for (int i = 0; i < 11; i++)
                    {
                        cmbStartFreq.Items.Add((freq + 0.5 * i).ToString("###.00"));
                        cmbEndFreq.Items.Add((freq + 0.5 * i).ToString("###.00"));
                    }
                    break;
                case 3:
                    cmbStartFreq.Items.Clear();
                    cmbEndFreq.Items.Clear();
                    for (int i = 0; i < 60; i++)
                    {
                        if(i < 7)
                        {
                            freq = 865 + 0.5 * i;
                        }
                        else
                        {
                            freq = 902 + 0.5 * (i - 7);
                        }
                        cmbStartFreq.Items.Add(freq.ToString("###.00"));
                        cmbEndFreq.Items.Add(freq.ToString("###.00"));
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends a type 2 or type 3 setting. Combo positions are turned back into reader indexes or
        /// kHz with the same offsets that `FormRfidConfig_Load` subtracts.
        /// </summary>
        private void btnConfig2_Click(object sender, EventArgs e)
        {
            string errinfo = "";

            string result = "";

            FrequencyParameter freParam = new FrequencyParameter();
            // Casts the position in `cbFreq2` plus one to the band enum, so the item order of
            // `cbFreq2` must match the enum's numbering.
            freParam.FrequencyBand = (FrequencyArea)(cbFreq2.SelectedIndex + 1);
            if(cbFreq2.SelectedIndex == 0)
            {
                freParam.FreqType = 2;
                freParam.StartFreqIndex = cmbStartFreq.SelectedIndex + 7;
                freParam.EndFreqIndex = cmbEndFreq.SelectedIndex + 7;
            }
            else if (cbFreq2.SelectedIndex == 1)
            {
                freParam.FreqType = 2;
                freParam.StartFreqIndex = cmbStartFreq.SelectedIndex + 2;
                freParam.EndFreqIndex = cmbEndFreq.SelectedIndex + 2;
            }
            else if (cbFreq2.SelectedIndex == 2)
            {
                freParam.FreqType = 2;
                freParam.StartFreqIndex = cmbStartFreq.SelectedIndex + 43;
                freParam.EndFreqIndex = cmbEndFreq.SelectedIndex + 43;
            }
            else if (cbFreq2.SelectedIndex == 3)
            {
                freParam.FreqType = 3;
                // Turns the CUSTOM start position into kHz. For example, position 3 gives 1000 ×
                // (865 + 1.5) = 866500, and position 10 gives 1000 × (902 + 1.5) = 903500. The
                // `(byte)` casts below fit because both numeric fields allow at most 255.
                if(cmbStartFreq.SelectedIndex < 7)
                {
                    freParam.StartFreq = (int)(1000 * (865 + 0.5 * cmbStartFreq.SelectedIndex));
                }
                else
                {
                    freParam.StartFreq = (int)(1000 * (902 + 0.5 * (cmbStartFreq.SelectedIndex - 7)));
                }
                freParam.FreqSpace = (byte)numericFreqSpace.Value;
                freParam.FreqCount = (byte)numericFreqNum.Value;
            }
            else
            {
                // With no band selected, nothing is sent and no message appears.
                return;
            }
            if (Common.Reader.SetFrequency(freParam, out errinfo))
            {
                result += "工作频率设置成功";
            }
            else
            {
                result += "工作频率设置失败：" + errinfo;
            }
            MessageBox.Show(result);
        }
    }
}
