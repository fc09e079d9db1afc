/*
 * Holds one tag read: antenna, EPC, TID, user and reserved bank bytes, RSSI and an end flag. Each
 * property reads or writes its backing field directly with no checks or copying. Arrays are
 * therefore shared with whoever assigned them, and any array never set stays null.
 */
namespace ReaderAPI.EntityClass
{
    public class RxdTagData
    {
        private byte antenna;
        private byte[] epc;
        private byte[] tid;
        private byte[] userData;
        private byte[] reserveData;
        private double rssi;
        /// <summary>
        /// isEnd starts false and changes only when IsEnd is set.
        /// </summary>
        private bool isEnd;
        public byte[] EPC
        {
            get
            {
                return epc;
            }
            set
            {
                epc = value;
            }
        }
        public byte Antenna
        {
            get
            {
                return antenna;
            }
            set
            {
                antenna = value;
            }
        }
        public byte[] TID
        {
            get
            {
                return tid;
            }
            set
            {
                tid = value;
            }
        }
        public byte[] UserData
        {
            get
            {
                return userData;
            }
            set
            {
                userData = value;
            }
        }
        public byte[] ReserveData
        {
            get
            {
                return reserveData;
            }
            set
            {
                reserveData = value;
            }
        }
        public double RSSI
        {
            get
            {
                return rssi;
            }
            set
            {
                rssi = value;
            }
        }

        public bool IsEnd
        {
            get
            {
                return isEnd;
            }
            set { isEnd = value; }
        }
    }
}
