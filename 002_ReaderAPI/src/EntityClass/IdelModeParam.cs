/*
 * Idle mode settings: a mode byte and a 16-bit idle time.
 */
namespace ReaderAPI.EntityClass
{
    public class IdelModeParam
    {
         public byte IdelMode;
         public ushort IdelTime;
    }
}
