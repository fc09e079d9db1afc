/*
 * Names each EPC baseband setting; the reader's baseband get and set calls use these as dictionary
 * keys.
 */
namespace ReaderAPI.EntityClass
{
    public enum EpcBasebandParam
    {
        ParamType,
        BasebandRate,
        Q,
        Session,
        Flag,
        Mode,
        Repeat,
        DR,
        TREXT
    }
}
