/*
 * Holds the two-way mapping between message class names and PRP type codes.
 */
using System;
using System.Collections.Generic;

namespace ReaderAPI.Protocol.PRP
{
    public class MessageType
    {
        /// <summary>
        /// 类名和类型对应表
        /// </summary>
        public static readonly Dictionary<String, uint> msgClass;
        /// <summary>
        /// Inverse of msgClass, built from it. Add throws if two classes share a code, so codes
        /// must stay unique. BaseMessage uses the name-to-code side, and Decode uses the
        /// code-to-name side to instantiate replies.
        /// </summary>
        public static readonly Dictionary<uint, String> msgType;
        static MessageType()
        {
            msgClass = msgClass = new Dictionary<String, uint>();
            msgClass.Add("MsgTagInventory", 0x3F);
            msgClass.Add("PassMessage", 0x2F);
            msgClass.Add("Buzzer", 0xF4);
            msgClass.Add("WriteUserData", 0x41);
            msgClass.Add("ReadUID", 0x11);
            msgClass.Add("ReadUserDatas", 0x22);
            msgClass.Add("RFControll", 0xF0);


            msgType = new Dictionary<uint, string>();
            foreach (string key in msgClass.Keys)
            {
                msgType.Add(msgClass[key], key);
            }

        }
    }
}
