/*
 * Tag filter modes; value 3 combines prefix match (1) with the RSSI filter (2).
 */
namespace ReaderAPI.EntityClass
{
    public enum FilterMode
    {
        Mode_NULL=0,
        Mode_StartWith=1,
        Mode_RSSI=2,
        Mode_StartWithAndRSSI=3
    }
}
