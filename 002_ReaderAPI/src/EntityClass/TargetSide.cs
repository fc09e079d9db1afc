/*
 * Inventory target: A is 0, B is 1, and AB, meaning both, is 2.
 */
namespace ReaderAPI.EntityClass
{
    public enum TargetSide
    {
        A = 0,
        B = 1,
        AB=2
    }
}
