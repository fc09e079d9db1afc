namespace RFIDDemo
{
    /// <summary>
    /// USB设备列表项：名称，及"VID,PID"（十六进制）
    /// </summary>
    public class USBDTO
    {
        public string name { get; set; }
        public string usbvidandpid { get; set; }
    }
}
