/*
 * Trigger report state: which channel, and whether reporting has started.
 */
namespace ReaderAPI.EntityClass
{
    public class Gate_TriggerRxdDataStateParameter
    {
        public byte Channel;
        public bool IsStart;
    }
}
