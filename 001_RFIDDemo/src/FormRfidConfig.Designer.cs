namespace RFIDDemo
{
    partial class FormRfidConfig
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelType1 = new System.Windows.Forms.Panel();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.panelFreqTest = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.txtStartFreq = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.numFreqSpace1 = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.numInterval = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.numFreqCount1 = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.ckbAll = new System.Windows.Forms.CheckBox();
            this.cbFreqChannel = new System.Windows.Forms.ComboBox();
            this.btnConfig = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbFreq = new System.Windows.Forms.ComboBox();
            this.panelType2 = new System.Windows.Forms.Panel();
            this.numericFreqSpace = new System.Windows.Forms.NumericUpDown();
            this.numericFreqNum = new System.Windows.Forms.NumericUpDown();
            this.btnConfig2 = new System.Windows.Forms.Button();
            this.cmbEndFreq = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbStartFreq = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbFreq2 = new System.Windows.Forms.ComboBox();
            this.panelType1.SuspendLayout();
            this.panelFreqTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFreqSpace1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFreqCount1)).BeginInit();
            this.panelType2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericFreqSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericFreqNum)).BeginInit();
            this.SuspendLayout();
            // 
            // panelType1
            // 
            this.panelType1.BackColor = System.Drawing.Color.White;
            this.panelType1.Controls.Add(this.checkedListBox1);
            this.panelType1.Controls.Add(this.panelFreqTest);
            this.panelType1.Controls.Add(this.ckbAll);
            this.panelType1.Controls.Add(this.cbFreqChannel);
            this.panelType1.Controls.Add(this.btnConfig);
            this.panelType1.Controls.Add(this.label2);
            this.panelType1.Controls.Add(this.label1);
            this.panelType1.Controls.Add(this.cbFreq);
            this.panelType1.Location = new System.Drawing.Point(6, 27);
            this.panelType1.Name = "panelType1";
            this.panelType1.Size = new System.Drawing.Size(341, 298);
            this.panelType1.TabIndex = 0;
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(8, 58);
            this.checkedListBox1.MultiColumn = true;
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.ScrollAlwaysVisible = true;
            this.checkedListBox1.Size = new System.Drawing.Size(324, 196);
            this.checkedListBox1.TabIndex = 3;
            this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            this.checkedListBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkedListBox1_MouseUp);
            // 
            // panelFreqTest
            // 
            this.panelFreqTest.Controls.Add(this.label12);
            this.panelFreqTest.Controls.Add(this.txtStartFreq);
            this.panelFreqTest.Controls.Add(this.label11);
            this.panelFreqTest.Controls.Add(this.numFreqSpace1);
            this.panelFreqTest.Controls.Add(this.label10);
            this.panelFreqTest.Controls.Add(this.numInterval);
            this.panelFreqTest.Controls.Add(this.label15);
            this.panelFreqTest.Controls.Add(this.label13);
            this.panelFreqTest.Controls.Add(this.label14);
            this.panelFreqTest.Controls.Add(this.numFreqCount1);
            this.panelFreqTest.Controls.Add(this.label9);
            this.panelFreqTest.Location = new System.Drawing.Point(8, 76);
            this.panelFreqTest.Name = "panelFreqTest";
            this.panelFreqTest.Size = new System.Drawing.Size(279, 134);
            this.panelFreqTest.TabIndex = 26;
            this.panelFreqTest.Visible = false;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(20, 12);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 25;
            this.label12.Text = "起始频点：";
            // 
            // txtStartFreq
            // 
            this.txtStartFreq.Location = new System.Drawing.Point(113, 9);
            this.txtStartFreq.Name = "txtStartFreq";
            this.txtStartFreq.Size = new System.Drawing.Size(100, 21);
            this.txtStartFreq.TabIndex = 15;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(20, 40);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 24;
            this.label11.Text = "频点间隔：";
            // 
            // numFreqSpace1
            // 
            this.numFreqSpace1.Location = new System.Drawing.Point(113, 38);
            this.numFreqSpace1.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numFreqSpace1.Name = "numFreqSpace1";
            this.numFreqSpace1.Size = new System.Drawing.Size(100, 21);
            this.numFreqSpace1.TabIndex = 16;
            this.numFreqSpace1.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(219, 44);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 12);
            this.label10.TabIndex = 23;
            this.label10.Text = "*10kHz";
            // 
            // numInterval
            // 
            this.numInterval.Location = new System.Drawing.Point(113, 96);
            this.numInterval.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numInterval.Name = "numInterval";
            this.numInterval.Size = new System.Drawing.Size(100, 21);
            this.numInterval.TabIndex = 18;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(219, 12);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(23, 12);
            this.label15.TabIndex = 22;
            this.label15.Text = "kHz";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(20, 98);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(65, 12);
            this.label13.TabIndex = 19;
            this.label13.Text = "切换时间：";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(219, 98);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(35, 12);
            this.label14.TabIndex = 21;
            this.label14.Text = "*10ms";
            // 
            // numFreqCount1
            // 
            this.numFreqCount1.Location = new System.Drawing.Point(113, 69);
            this.numFreqCount1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numFreqCount1.Name = "numFreqCount1";
            this.numFreqCount1.Size = new System.Drawing.Size(100, 21);
            this.numFreqCount1.TabIndex = 17;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(20, 71);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 12);
            this.label9.TabIndex = 20;
            this.label9.Text = "频点个数：";
            // 
            // ckbAll
            // 
            this.ckbAll.AutoSize = true;
            this.ckbAll.Location = new System.Drawing.Point(249, 37);
            this.ckbAll.Name = "ckbAll";
            this.ckbAll.Size = new System.Drawing.Size(48, 16);
            this.ckbAll.TabIndex = 8;
            this.ckbAll.Text = "全选";
            this.ckbAll.UseVisualStyleBackColor = true;
            this.ckbAll.Click += new System.EventHandler(this.ckbAll_Click);
            // 
            // cbFreqChannel
            // 
            this.cbFreqChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFreqChannel.FormattingEnabled = true;
            this.cbFreqChannel.Items.AddRange(new object[] {
            "指定频率",
            "自动"});
            this.cbFreqChannel.Location = new System.Drawing.Point(132, 35);
            this.cbFreqChannel.Name = "cbFreqChannel";
            this.cbFreqChannel.Size = new System.Drawing.Size(111, 20);
            this.cbFreqChannel.TabIndex = 7;
            // 
            // btnConfig
            // 
            this.btnConfig.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnConfig.Location = new System.Drawing.Point(257, 263);
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Size = new System.Drawing.Size(75, 23);
            this.btnConfig.TabIndex = 1;
            this.btnConfig.Text = "配置";
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "跳频：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "当前频段：";
            // 
            // cbFreq
            // 
            this.cbFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFreq.FormattingEnabled = true;
            this.cbFreq.Items.AddRange(new object[] {
            "CN1(920~925MHz)",
            "CN2(840~845MHz)",
            "CN3(840~845MHz + 920~925MHz)",
            "FCC(902~928MHz)",
            "ETSI(866~868MHz)",
            "KR(910~914MHz)",
            "JP(952~954MHz)",
            "TEST"});
            this.cbFreq.Location = new System.Drawing.Point(132, 9);
            this.cbFreq.Name = "cbFreq";
            this.cbFreq.Size = new System.Drawing.Size(200, 20);
            this.cbFreq.TabIndex = 0;
            this.cbFreq.SelectedIndexChanged += new System.EventHandler(this.cbFreq_SelectedIndexChanged);
            // 
            // panelType2
            // 
            this.panelType2.BackColor = System.Drawing.Color.White;
            this.panelType2.Controls.Add(this.numericFreqSpace);
            this.panelType2.Controls.Add(this.numericFreqNum);
            this.panelType2.Controls.Add(this.btnConfig2);
            this.panelType2.Controls.Add(this.cmbEndFreq);
            this.panelType2.Controls.Add(this.label7);
            this.panelType2.Controls.Add(this.label8);
            this.panelType2.Controls.Add(this.label6);
            this.panelType2.Controls.Add(this.label5);
            this.panelType2.Controls.Add(this.cmbStartFreq);
            this.panelType2.Controls.Add(this.label3);
            this.panelType2.Controls.Add(this.label4);
            this.panelType2.Controls.Add(this.cbFreq2);
            this.panelType2.Location = new System.Drawing.Point(6, 27);
            this.panelType2.Name = "panelType2";
            this.panelType2.Size = new System.Drawing.Size(298, 298);
            this.panelType2.TabIndex = 0;
            // 
            // numericFreqSpace
            // 
            this.numericFreqSpace.Location = new System.Drawing.Point(101, 91);
            this.numericFreqSpace.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericFreqSpace.Name = "numericFreqSpace";
            this.numericFreqSpace.Size = new System.Drawing.Size(100, 21);
            this.numericFreqSpace.TabIndex = 10;
            this.numericFreqSpace.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // numericFreqNum
            // 
            this.numericFreqNum.Location = new System.Drawing.Point(101, 122);
            this.numericFreqNum.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericFreqNum.Name = "numericFreqNum";
            this.numericFreqNum.Size = new System.Drawing.Size(100, 21);
            this.numericFreqNum.TabIndex = 10;
            // 
            // btnConfig2
            // 
            this.btnConfig2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnConfig2.Location = new System.Drawing.Point(216, 263);
            this.btnConfig2.Name = "btnConfig2";
            this.btnConfig2.Size = new System.Drawing.Size(75, 23);
            this.btnConfig2.TabIndex = 1;
            this.btnConfig2.Text = "配置";
            this.btnConfig2.UseVisualStyleBackColor = true;
            this.btnConfig2.Click += new System.EventHandler(this.btnConfig2_Click);
            // 
            // cmbEndFreq
            // 
            this.cmbEndFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEndFreq.FormattingEnabled = true;
            this.cmbEndFreq.Location = new System.Drawing.Point(101, 58);
            this.cmbEndFreq.Name = "cmbEndFreq";
            this.cmbEndFreq.Size = new System.Drawing.Size(100, 20);
            this.cmbEndFreq.TabIndex = 7;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 124);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 6;
            this.label7.Text = "频点个数：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(207, 93);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 12);
            this.label8.TabIndex = 6;
            this.label8.Text = "*10kHz";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 93);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 6;
            this.label6.Text = "频点间隔：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 61);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 6;
            this.label5.Text = "结束频点：";
            // 
            // cmbStartFreq
            // 
            this.cmbStartFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStartFreq.FormattingEnabled = true;
            this.cmbStartFreq.Location = new System.Drawing.Point(101, 32);
            this.cmbStartFreq.Name = "cmbStartFreq";
            this.cmbStartFreq.Size = new System.Drawing.Size(100, 20);
            this.cmbStartFreq.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "起始频点：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 5;
            this.label4.Text = "当前频段：";
            // 
            // cbFreq2
            // 
            this.cbFreq2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFreq2.FormattingEnabled = true;
            this.cbFreq2.Items.AddRange(new object[] {
            "FCC(902~928MHz)",
            "ETSI(866~868MHz)",
            "CN1(920~925MHz)",
            "CUSTOM"});
            this.cbFreq2.Location = new System.Drawing.Point(101, 6);
            this.cbFreq2.Name = "cbFreq2";
            this.cbFreq2.Size = new System.Drawing.Size(190, 20);
            this.cbFreq2.TabIndex = 0;
            this.cbFreq2.SelectedIndexChanged += new System.EventHandler(this.cbFreq2_SelectedIndexChanged);
            // 
            // FormRfidConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(235)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(353, 332);
            this.Controls.Add(this.panelType1);
            this.Controls.Add(this.panelType2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRfidConfig";
            this.ShowDrawIcon = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RFID配置";
            this.Load += new System.EventHandler(this.FormRfidConfig_Load);
            this.panelType1.ResumeLayout(false);
            this.panelType1.PerformLayout();
            this.panelFreqTest.ResumeLayout(false);
            this.panelFreqTest.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFreqSpace1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFreqCount1)).EndInit();
            this.panelType2.ResumeLayout(false);
            this.panelType2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericFreqSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericFreqNum)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelType1;
        private System.Windows.Forms.CheckedListBox checkedListBox1;
        private System.Windows.Forms.ComboBox cbFreq;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbFreqChannel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox ckbAll;
        private System.Windows.Forms.Panel panelType2;
        private System.Windows.Forms.ComboBox cmbStartFreq;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbFreq2;
        private System.Windows.Forms.Button btnConfig2;
        private System.Windows.Forms.ComboBox cmbEndFreq;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numericFreqNum;
        private System.Windows.Forms.NumericUpDown numericFreqSpace;
        private System.Windows.Forms.Panel panelFreqTest;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtStartFreq;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numFreqSpace1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown numInterval;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown numFreqCount1;
        private System.Windows.Forms.Label label9;
    }
}
