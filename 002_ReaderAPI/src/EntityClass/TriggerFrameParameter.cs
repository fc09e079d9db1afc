/*
 * Trigger frame: protocol version, the scan settings to use, and an address byte.
 */
namespace ReaderAPI.EntityClass
{
    public class TriggerFrameParameter
    {
        public ProtocolVersion Protocol;
        public ScanTagParameter ScanParam;
        public byte Address;
    }
}
