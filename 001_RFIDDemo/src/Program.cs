using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ReaderAPI;

namespace RFIDDemo
{
    static class Program
    {
        /// <summary>
        /// 读写器连接设置，按其选择连接或断开；读写器已连接时进入频率配置；然后是串口连接。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.ThreadException += (s, e) => MessageBox.Show(e.Exception.Message);
            ConfigFile.SetPath(Application.StartupPath);
            Common.InitReader();

            FormConn conn = new FormConn();
            Application.Run(conn);
            // An empty choice leaves every reader as it is.
            if (conn.StrConnType != "")
            {
                // Single mode acts only on the current reader, otherwise on every configured one.
                foreach (CommonReader reader in Common.IsSingleReader ? new List<CommonReader> { Common.Reader } : Common.Readers.Values.ToList())
                {
                    string errStr = "";
                    if (conn.StrConnType == "Conn")
                        reader.Connect(out errStr);
                    else
                        reader.Disconnect(out errStr);
                    // A failure is shown and the loop goes on with the next reader.
                    if (errStr != "")
                        MessageBox.Show(errStr);
                }
            }
            if (Common.Reader.IsConnected)
                Application.Run(new FormRfidConfig());
            Application.Run(new FrmComConNew());
        }
    }
}
