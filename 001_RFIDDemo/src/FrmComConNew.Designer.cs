namespace RFIDDemo
{
    partial class FrmComConNew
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
            this.label1 = new System.Windows.Forms.Label();
            this.nudPort = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cBoxBaud = new System.Windows.Forms.ComboBox();
            this.skinButton1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 22);
            this.label1.Name = "label1";
            this.label1.Text = "串口号：COM";
            // 
            // nudPort
            // 
            this.nudPort.Location = new System.Drawing.Point(110, 18);
            this.nudPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPort.Name = "nudPort";
            this.nudPort.Size = new System.Drawing.Size(100, 21);
            this.nudPort.TabIndex = 0;
            this.nudPort.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 56);
            this.label2.Name = "label2";
            this.label2.Text = "波特率：";
            // 
            // cBoxBaud
            // 
            this.cBoxBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBoxBaud.FormattingEnabled = true;
            this.cBoxBaud.Items.AddRange(new object[] {
            "9600",
            "19200"});
            this.cBoxBaud.Location = new System.Drawing.Point(110, 52);
            this.cBoxBaud.Name = "cBoxBaud";
            this.cBoxBaud.Size = new System.Drawing.Size(100, 20);
            this.cBoxBaud.TabIndex = 1;
            // 
            // skinButton1
            // 
            this.skinButton1.Location = new System.Drawing.Point(110, 90);
            this.skinButton1.Name = "skinButton1";
            this.skinButton1.Size = new System.Drawing.Size(100, 25);
            this.skinButton1.TabIndex = 2;
            this.skinButton1.Text = "打开串口";
            this.skinButton1.Click += new System.EventHandler(this.skinButton1_Click);
            // 
            // FrmComConNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 135);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudPort);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cBoxBaud);
            this.Controls.Add(this.skinButton1);
            this.Name = "FrmComConNew";
            this.Text = "串口连接";
            this.Load += new System.EventHandler(this.FrmComConNew_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudPort;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cBoxBaud;
        private System.Windows.Forms.Button skinButton1;
    }
}
