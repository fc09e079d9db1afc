/*
 * Inventory defaults: parameter type 1, mode byte 1, session S1, Q of 4, one repeat, band rate 2,
 * and targetSide A, its zero value.
 */
namespace ReaderAPI.EntityClass
{
    public class InventoryParam
    {
        public TargetSide targetSide;
        public byte ParamType = 1;
        public byte inventoryMode = 1;
        public SessionMode sessionMode= SessionMode.S1;
        public byte q = 4;
        public byte repeatTimes = 1;
        public byte bandRate = 2;
    }
}
