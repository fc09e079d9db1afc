/*
 * Inventory modes with fixed values 0 to 2: real-time, fast and customized.
 */
namespace ReaderAPI.EntityClass
{
    public enum InventoryMode
    {
        RealTimeInventoryMode = 0,
        FastInventoryMode = 1,
        CustomizedInventoryMode=2
    }
}
