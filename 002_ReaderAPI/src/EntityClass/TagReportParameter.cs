/*
 * Repeat-report control: the interval between reports, an RSSI byte and a filter flag.
 */
namespace ReaderAPI.EntityClass
{
    public class TagReportParameter
    {
         public ushort repeatTime;
         public byte rssi;
         public bool FilterEnable;
    }

}
