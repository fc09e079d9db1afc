/*
 * Holds the fixed table of command codes keyed by message name, plus the reverse table from code
 * to name. The static constructor fills msgClass first and then derives msgType from it, so both
 * are complete before either field is first used. The keys match the names of message classes in
 * this namespace, such as AccessTag and GeneralWrite.
 */
using System;
using System.Collections.Generic;

namespace ReaderAPI.Protocol.VALLEZO
{
    class MessageType
    {
        /// <summary>
        /// Names map to 32-bit codes. Add throws on a repeated name, so each name may appear only
        /// once.
        /// </summary>
        public static readonly Dictionary<string, UInt32> msgClass;
        public static readonly Dictionary<UInt32, string> msgType;
        static MessageType()
        {
            msgClass = new Dictionary<string, UInt32>();
            msgClass.Add("GetProductModel", 0x1003);
            msgClass.Add("GetSoftVersion", 0x1004);
            msgClass.Add("GetHardVersion", 0x1005);
            msgClass.Add("GetSerialNumber", 0x1006);


            msgClass.Add("StopRead", 0x1101);
            msgClass.Add("FactoryReset", 0x1102);
            msgClass.Add("ReStart", 0x1107);


            msgClass.Add("GetFreqChannel", 0x1201);
            msgClass.Add("GetFreqPoint", 0x1202);
            msgClass.Add("GetPowerLevel", 0x1203);
            msgClass.Add("GetPowerInfo", 0x1204);
            msgClass.Add("GetAntEnable", 0x1205);
            msgClass.Add("GetRSSISwitch", 0x1206);
            msgClass.Add("GetInventoryMode", 0x1207);
            msgClass.Add("GetPortNumber", 0x1208);



            msgClass.Add("SetPowerInfo", 0x1304);
            msgClass.Add("SetAntEnable", 0x1305);
            msgClass.Add("SetRSSISwitch", 0x1306);
            msgClass.Add("SetInventoryMode", 0x1307);



            msgClass.Add("ReadEPC", 0x2001);
            msgClass.Add("ReadTID", 0x2002);
            msgClass.Add("GeneralRead", 0x2003);

            msgClass.Add("SelectTag", 0x2101);
            msgClass.Add("WriteEPC", 0x2102);

            msgClass.Add("ReadUserdata", 0x2103);
            msgClass.Add("WriteUserdata", 0x2104);

            msgClass.Add("SetPassword", 0x2105);
            msgClass.Add("KillPassword", 0x2106);
            msgClass.Add("LockTag", 0x2107);
            msgClass.Add("KillTag", 0x2108);

            msgClass.Add("AccessTag", 0x2109);
            msgClass.Add("GeneralWrite", 0x210a);

            msgClass.Add("SearchModule", 0xd200);



            // Building the reverse map with Add requires every code to be unique as well. Two
            // names sharing a code would make the type initialiser throw.
            msgType = new Dictionary<uint, string>();
            foreach( string s in msgClass.Keys)
            {
                msgType.Add(msgClass[s], s);
            }


        }
    }
}
