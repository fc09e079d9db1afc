/*
 * Filter settings: a mode, a prefix string that defaults to empty, an RSSI value and an interval.
 */
namespace ReaderAPI.EntityClass
{
    public class FilterParameter
    {
        public FilterMode filterMode;
        public string filterStr="";
        public int rssi;
        public int interval;

    }
}
