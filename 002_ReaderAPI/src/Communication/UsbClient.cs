/*
 * Talks to a HID device through HidLibrary. Open takes vendor and product ids from connString,
 * opens the first matching device and starts a 100 ms timer. Each timer tick requests a report,
 * and OnDataRecived passes the report's bytes to BufferQueue. Send wraps data in an output report
 * and writes it under lockObj. Close stops the timer and closes the device.
 */
using System;
using System.Linq;
using System.Text;
using HidLibrary;
using System.Timers;
using ReaderAPI;
using ReaderAPI.Core;

namespace ReaderAPI.Communication
{
    internal class USBClient : ICommunication
    {
        private object lockObj = new object();
        public USBClient(int vid, int pid)
        {
            this.vid = vid;
            this.pid = pid;
        }
        public USBClient()
        {
        }
        private HidDevice targetDevice;
        private Timer timer;
        private int vid = 1003;
        private int pid = 9249;
        public override void Close()
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            if (targetDevice != null && targetDevice.IsOpen)
            {
                targetDevice.CloseDevice();
                targetDevice = null;
            }
        }
        public override bool Open(string connString)
        {
            // Parses connString as decimal "vid:pid": "1155:22336" sets both ids, while "1155"
            // changes only vid. An empty string makes int.Parse throw.
            string[] conArrs = connString.Split(new char[] { ':' });
            if (conArrs.Length >= 1)
            {
                this.vid = int.Parse(conArrs[0]);
            }
            if (conArrs.Length >= 2)
            {
                this.pid = int.Parse(conArrs[1]);
            }
            // ToList never yields null, so the count decides the outcome. When no device matches,
            // Open throws instead of returning false.
            var devices = HidLibrary.HidDevices.Enumerate().Where(x => x.Attributes.VendorId == vid && x.Attributes.ProductId == pid).ToList();
            if (devices == null || devices.Count == 0)
            {
                isConnected = false;
                throw new Exception("USB:未找到设备 " + vid + ":" + pid);
            }
            // The first device that opens becomes targetDevice. Devices that fail to open are
            // closed and skipped.
            foreach (HidDevice hidDevice in devices)
            {
                hidDevice.OpenDevice();
                if (hidDevice.IsOpen)
                {
                    targetDevice = hidDevice;
                    break;
                }
                else {
                    hidDevice.CloseDevice();
                }
            }
            if (targetDevice != null)
            {
                // The timer starts before the device is closed and reopened. Timer_Elapsed checks
                // IsOpen, so a tick that lands in that gap does nothing.
                timer = new Timer();
                timer.Interval = 100;
                timer.Elapsed += Timer_Elapsed;
                timer.Start();
                targetDevice.CloseDevice();
                targetDevice.OpenDevice();
                Log.Info("USB连接成功");
                isConnected = targetDevice.IsOpen;
            }
            else
            {
                isConnected = false;
                Log.Info("USB连接失败");
            }
            return isConnected;
        }
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (targetDevice != null && targetDevice.IsOpen)
            {
                // Each 100 ms tick asks for one report, which is delivered to OnDataRecived
                // through the callback.
                targetDevice.ReadReport(OnDataRecived);
            }
        }

        private void OnDataRecived(HidReport report)
        {
            if (report.ReadStatus == HidDeviceData.ReadStatus.Success)
            {
                if (report != null)
                {
                    // The bytes are copied into a new array so that BufferQueue receives an array
                    // of its own.
                    byte[] temp = report.GetBytes();
                    byte[] temp1 = new byte[temp.Length];
                    Array.Copy(temp, 0, temp1, 0, temp.Length);
                    BufferQueue = temp1;
                }
            }

        }
        public override int Send(byte[] data)
        {
            // Sending needs a device that is still attached. A missing or detached device returns
            // 0 and marks the connection down.
            if (targetDevice == null || (targetDevice != null && !targetDevice.IsConnected))
            {
                isConnected = false;
                Log.Error("USB:发送信息失败，端口已关闭");
                return (0);
            }
            if (data != null)
            {
                lock (lockObj)
                {
                    try
                    {
                        string hex = Util.ConvertByteArrayToHexString(data);
                        HidReport report = targetDevice.CreateReport();
                        report.Data = data;
                        // data.Length is returned whether WriteReport succeeds or fails; only the
                        // log line differs. An exception is logged and falls through to return 0.
                        var result = targetDevice.WriteReport(report);
                        if (result)
                        {
                            Log.Info("指令发送成功");
                        }
                        else { 
                            Log.Error("指令发送失败");
                        }
                        Log.Debug("USB:TXD[" + Util.ConvertByteArrayToHexString(data) + "]");

                        return data.Length;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("USB:" + ex.Message);
                    }
                }

            }
            else
            {
                Log.Error("USB:指令发送失败");
            }
            return (0);
        }

    }

    /// <summary>
    /// Holds a device's vid, pid, description and guid as plain settable properties.
    /// </summary>
    public sealed class UsbHandle
    {
        public int vid { get; set; }
        public int pid { get; set; }
        public string descript { get; set; }
        public string guid { get; set; }

    }
}
