/*
 * Reader capabilities: minimum and maximum power, antenna count, and the supported frequency and
 * protocol lists as bytes.
 */
namespace ReaderAPI.EntityClass
{
    public class RfidCapabilityQueryResponse
    {
        public byte MinPower;
        public byte MaxPower;
        public byte AntennaCount;
        public byte[] FreqList;
        public byte[] RfidProtocolList;
    }
}
