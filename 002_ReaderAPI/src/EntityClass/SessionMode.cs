/*
 * Session values S0 to S2, numbered 0 to 2.
 */
namespace ReaderAPI.EntityClass
{
    public enum SessionMode
    {
        S0 = 0,
        S1 = 1,
        S2 = 2
    }
}
