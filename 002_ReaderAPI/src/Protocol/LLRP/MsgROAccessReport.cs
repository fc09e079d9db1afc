using System;

namespace ReaderAPI.Protocol.LLRP
{
    /// <summary>
    /// RO_ACCESS_REPORT (61). Reader takes one tag per notification (its ROReportSpec asks for a
    /// report per tag), so ReceivedMessage holds the first TagReportData of the body.
    /// </summary>
    internal class MsgROAccessReport : BaseMessageNotification
    {
        public ReceivedInfo ReceivedMessage
        {
            get
            {
                if (msgBody == null)
                {
                    return null;
                }
                return new ReceivedInfo(msgBody);
            }
        }

        public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
        {
            // Value lengths of the TV parameters 1–20 that may sit in a TagReportData.
            static readonly byte[] tvLen = { 0, 2, 8, 8, 8, 8, 1, 2, 2, 4, 2, 2, 2, 12, 2, 2, 4, 2, 4, 2, 2 };

            public byte Antenna { get; private set; }
            public byte[] EPC { get; private set; }
            public sbyte RSSI { get; private set; }

            /// <summary>
            /// Finds the first TagReportData (TLV 240) and reads from it EPCData (TLV 241: bit
            /// count + bytes) or EPC-96 (TV 13), AntennaID (TV 1) and PeakRSSI (TV 6). Other
            /// parameters are skipped; an unknown TV type ends the scan since its length is unknown.
            /// </summary>
            public ReceivedInfo(byte[] buff)
                : base(buff)
            {
                int ptr = 0;
                while (ptr + 4 <= buff.Length && (buff[ptr] & 0x80) == 0)
                {
                    int len = (buff[ptr + 2] << 8) + buff[ptr + 3];
                    if (len < 4) return;
                    if ((((buff[ptr] & 0x03) << 8) + buff[ptr + 1]) == 240)
                    {
                        ReadTagReportData(ptr + 4, Math.Min(ptr + len, buff.Length));
                        return;
                    }
                    ptr += len;
                }
            }

            void ReadTagReportData(int ptr, int end)
            {
                while (ptr < end)
                {
                    if ((buff[ptr] & 0x80) != 0)
                    {
                        int type = buff[ptr] & 0x7F;
                        if (type >= tvLen.Length || type == 0 || ptr + 1 + tvLen[type] > end) return;
                        if (type == 1) Antenna = (byte)((buff[ptr + 1] << 8) + buff[ptr + 2]);
                        else if (type == 6) RSSI = (sbyte)buff[ptr + 1];
                        else if (type == 13)
                        {
                            EPC = new byte[12];
                            Array.Copy(buff, ptr + 1, EPC, 0, 12);
                        }
                        ptr += 1 + tvLen[type];
                    }
                    else
                    {
                        if (ptr + 4 > end) return;
                        int len = (buff[ptr + 2] << 8) + buff[ptr + 3];
                        if (len < 4 || ptr + len > end) return;
                        if ((((buff[ptr] & 0x03) << 8) + buff[ptr + 1]) == 241 && len >= 6)
                        {
                            int bits = (buff[ptr + 4] << 8) + buff[ptr + 5];
                            EPC = new byte[Math.Min((bits + 7) / 8, len - 6)];
                            Array.Copy(buff, ptr + 6, EPC, 0, EPC.Length);
                        }
                        ptr += len;
                    }
                }
            }
        }
    }
}
