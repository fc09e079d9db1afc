/*
 * A form whose button creates an RS232Reader on the first click and reuses it after that, then
 * opens the port number from nudPort while ReaderStatus.Instance.connStatus is false.
 */
using CCWin;
using RFIDDemo.Business;
using RFIDDemo.Business.PortConfig;
using System;
using System.Windows.Forms;

namespace RFIDDemo
{
    public partial class FrmComConNew : SkinForm
    {
        public FrmComConNew()
        {
            InitializeComponent();
        }

        RS232Reader RS232Reader = null;

        private void FrmComConNew_Load(object sender, EventArgs e)
        {

        }

        private void skinButton1_Click(object sender, EventArgs e)
        {
            if (RS232Reader == null)
            {
                RS232Reader = new RS232Reader();
            }

            // Combo index 0 or 1 is passed through unchanged as baudRate; any other index,
            // including -1 for no selection, ends the click before a port is opened.
            byte baudRate = 0;
            if (cBoxBaud.SelectedIndex == 0)
            {
                baudRate = 0;
            }
            else if (cBoxBaud.SelectedIndex == 1)
            {
                baudRate = 1;
            }
            else 
            {
                return;
            }

            if(!ReaderStatus.Instance.connStatus)
            {
                RS232Reader.OpenRS232(Convert.ToInt32(nudPort.Value), baudRate);
            }

            
        }
    }
}
