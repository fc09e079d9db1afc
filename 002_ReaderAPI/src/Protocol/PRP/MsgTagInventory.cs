/*
 * Builds the tag inventory command from a ScanTagParameter and parses the inventory reply into one
 * RxdTagData per tag. The reply is read at fixed offsets: a 16-bit little-endian payload length at
 * bytes 10-11, then the payload from byte 12. Every read is guarded by a size check, so a short
 * reply yields an empty or partial list instead of an exception.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.EntityClass;
using ReaderAPI.Core;
namespace ReaderAPI.Protocol.PRP
{
    class MsgTagInventory : BaseMessage, IMessageNotification
    {
        

        public MsgTagInventory()
        {
        }

        public MsgTagInventory(ScanTagParameter param)
        {
            // param.Antenna is read as a bit mask, where bit n set selects antenna n. For example,
            // 5 (binary 101) gives antennas 0 and 2.
            int antBinary = System.Convert.ToInt32(param.Antenna);
            List<int> antList = new List<int>();
            for (int i = 0; i < 32; i++)
            {
                if ((antBinary & (1 << i)) > 0)
                {
                    antList.Add(i);
                }
            }
            // A single antenna is sent as its number followed by six constant bytes, 7 bytes in
            // all.
            if (antList.Count == 1)
            {
                msgBody = new byte[7];
                int a1 = antList[0];
                msgBody[0] = (byte)a1;
                msgBody[1] = 0xC3; 
                msgBody[2] = 0x04;
                msgBody[3] = 0x00;
                msgBody[4] = 0x01;
                msgBody[5] = 0x02;
                msgBody[6] = 0x03;
            }
            else
            {
                // In every other case, including no bits set, the body is 0xFF, the count, the
                // antenna numbers, then the same six bytes. For example, two antennas make 10
                // bytes.
                int ant = antList.Count;
                msgBody = new byte[1 + ant + 7];
                msgBody[0] = 0xFF;
                msgBody[1] = (byte)antList.Count;
                for (int j = 0; j < antList.Count; j++)
                {
                    int a2 = antList[j];
                    msgBody[j + 2] = (byte)a2;
                }
                msgBody[2 + ant] = 0xC3;
                msgBody[3 + ant] = 0x04;
                msgBody[4 + ant] = 0x00;
                msgBody[5 + ant] = 0x01;
                msgBody[6 + ant] = 0x02;
                msgBody[7 + ant] = 0x03;
            }
        }

        public List<RxdTagData> GetRxdTagDatas()
        {
            List<RxdTagData> tagDatas = new List<RxdTagData>();
            if (rxData != null && rxData.Length >= 12)
            {
                int len1 = rxData[10] & 0xFF;
                int len2 = (rxData[11] & 0xFF) << 8;
                int valueLen = len1 + len2;
                // The reply must hold the full stated payload after byte 12, or nothing is parsed.
                if (rxData.Length - 12 < valueLen)
                {
                    return tagDatas;
                }
                byte[] vaildData = new byte[valueLen];
                System.Array.Copy(rxData, 12, vaildData, 0, vaildData.Length);
                if (vaildData.Length < 3)
                {
                    return tagDatas;
                }
                int i = 0;
                byte inventoryType = vaildData[i];
                i++;
                byte temperature = vaildData[i];
                i++;
                // epcLen sizes a block that is skipped right after it, and also scales the user
                // data block to tagCount * epcLen * 4 bytes.
                int epcLen = vaildData[i];
                i++;
                byte[] epcLenList = new byte[epcLen];
                i += epcLen;
                if (i >= vaildData.Length)
                {
                    return tagDatas;
                }
                // From here the payload holds tagCount, then 8 EPC bytes per tag, one skipped byte
                // per tag, the user data block, and one antenna byte per tag. With epcLen 4 and 2
                // tags, the whole payload is 3 + 4 + 1 + 16 + 2 + 32 + 2 = 60 bytes.
                int tagCount = vaildData[i];
                i++;
                byte[] epcList = new byte[tagCount * 8];
                if (vaildData.Length - i < epcList.Length)
                {
                    return tagDatas;
                }
                System.Array.Copy(vaildData, i, epcList, 0, epcList.Length);
                i += epcList.Length;
                i += tagCount;
                byte[] userDataList = new byte[tagCount * epcLen * 4];
                if (vaildData.Length - i < userDataList.Length)
                {
                    return tagDatas;
                }
                System.Array.Copy(vaildData, i, userDataList, 0, userDataList.Length);
                i += userDataList.Length;
                byte[] antennaData = new byte[tagCount * 1];
                if (vaildData.Length - i < antennaData.Length)
                {
                    return tagDatas;
                }
                System.Array.Copy(vaildData, i, antennaData, 0, antennaData.Length);
                
                for(int j = 0; j < tagCount; j++)
                {
                    // Each tag takes a fixed 16-byte slice. The loop stops at the first slice that
                    // would run past the user data block, so with epcLen below 4, fewer than
                    // tagCount tags come back.
                    if (userDataList.Length < (j + 1) * 16)
                    {
                        break;
                    }
                    RxdTagData tagData = new RxdTagData();
                    byte[] epc = new byte[8];
                    System.Array.Copy(epcList, j * 8, epc, 0, 8);
                    byte[] userData = new byte[16];
                    System.Array.Copy(userDataList, j * 16, userData, 0, 16);
                    tagData.UserData = userData;
                    tagData.EPC = epc;
                    tagData.Antenna = antennaData[j];
                    tagDatas.Add(tagData);
                }
                
            }
            return tagDatas;
        }
    }
}
