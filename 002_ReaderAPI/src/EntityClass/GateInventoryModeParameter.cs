/*
 * Inventory-mode settings for one antenna controller, chosen by its Address byte, which the gate's
 * get call also takes.
 */
namespace ReaderAPI.EntityClass
{
    public class GateInventoryModeParameter
    {
        public byte Address;
        public byte Mode;
        public byte Q;
        public byte Session;
        public byte Target;
        public byte Repeat;
        public byte BandRate;
    }
}
