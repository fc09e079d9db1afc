// Stand-in for the HidLibrary package, which no registry here serves. It holds only the members
// ReaderAPI's Communication/UsbClient.cs calls and hands the work on to HidSharp.
using System;
using System.Collections.Generic;
using System.Linq;
using HidSharp;

namespace HidLibrary
{
    public static class HidDevices
    {
        public static IEnumerable<HidDevice> Enumerate()
        {
            return DeviceList.Local.GetHidDevices().Select(d => new HidDevice(d));
        }
    }

    public class HidDeviceAttributes
    {
        public int VendorId { get; internal set; }
        public int ProductId { get; internal set; }
    }

    public class HidDeviceData
    {
        public enum ReadStatus { Success, WaitTimedOut, ReadError }
    }

    public class HidReport
    {
        public HidDeviceData.ReadStatus ReadStatus { get; internal set; }
        public byte ReportId { get; set; }
        public byte[] Data { get; set; }

        /// <summary>
        /// The report ID followed by the data.
        /// </summary>
        public byte[] GetBytes()
        {
            return new[] { ReportId }.Concat(Data ?? new byte[0]).ToArray();
        }
    }

    public class HidDevice
    {
        private readonly HidSharp.HidDevice device;
        private HidStream stream;

        internal HidDevice(HidSharp.HidDevice device)
        {
            this.device = device;
            Attributes = new HidDeviceAttributes { VendorId = device.VendorID, ProductId = device.ProductID };
        }

        public HidDeviceAttributes Attributes { get; }
        public bool IsOpen { get { return stream != null; } }
        public bool IsConnected
        {
            get { return DeviceList.Local.GetHidDevices(device.VendorID, device.ProductID).Any(d => d.DevicePath == device.DevicePath); }
        }

        public void OpenDevice()
        {
            HidStream s;
            if (stream == null && device.TryOpen(out s)) stream = s;
        }

        public void CloseDevice()
        {
            if (stream != null) stream.Close();
            stream = null;
        }

        /// <summary>
        /// Reads one input report, waiting up to 100 ms, and hands it to callback.
        /// </summary>
        public void ReadReport(Action<HidReport> callback)
        {
            HidReport report = new HidReport { ReadStatus = HidDeviceData.ReadStatus.Success };
            try
            {
                byte[] buff = new byte[device.GetMaxInputReportLength()];
                stream.ReadTimeout = 100;
                int n = stream.Read(buff, 0, buff.Length);
                report.ReportId = buff[0];
                report.Data = buff.Skip(1).Take(Math.Max(n - 1, 0)).ToArray();
            }
            catch (TimeoutException)
            {
                report.ReadStatus = HidDeviceData.ReadStatus.WaitTimedOut;
            }
            catch (Exception)
            {
                report.ReadStatus = HidDeviceData.ReadStatus.ReadError;
            }
            // This stub waits at most 100 ms and calls back on the caller's thread; HidLibrary's
            // ReadReport returns at once and calls back later from another thread.
            callback(report);
        }

        public HidReport CreateReport()
        {
            return new HidReport { Data = new byte[Math.Max(device.GetMaxOutputReportLength() - 1, 0)] };
        }

        /// <summary>
        /// Writes the report ID and data, padded to the device's output report length.
        /// </summary>
        public bool WriteReport(HidReport report)
        {
            try
            {
                byte[] buff = new byte[Math.Max(device.GetMaxOutputReportLength(), report.Data.Length + 1)];
                buff[0] = report.ReportId;
                Array.Copy(report.Data, 0, buff, 1, report.Data.Length);
                stream.Write(buff);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
