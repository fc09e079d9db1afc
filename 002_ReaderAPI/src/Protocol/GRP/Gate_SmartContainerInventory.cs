/*
 * Builds the four-byte start or stop command for real-time inventory. The parameterless
 * constructor leaves all four bytes 0.
 */
using System;
using ReaderAPI.Core;
using ReaderAPI.EntityClass;

namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// 实时盘点
    /// </summary>
    class Gate_SmartContainerInventory : BaseMessage
    {
        public Gate_SmartContainerInventory()
            : base()
        {
            msgBody = new byte[4];
        }
        /// <summary>
        /// 实时盘点
        /// </summary>
        /// <param name="isStart">是否开始</param>
        /// <param name="portNum">天线端口号</param>
        /// <param name="loopCount">循环次数</param>
        public Gate_SmartContainerInventory(bool isStart, UInt16 portNum, byte loopCount)
            : base()
        {
            msgBody = new byte[4];
            msgBody[0] = isStart ? (byte)0x01 : (byte)0x00;
            // Port 0 is sent as 0xFFFF. Any other port goes out big-endian, so 258 becomes 0x01
            // 0x02.
            if (portNum == 0)
            {
                msgBody[1] = 0xFF;
                msgBody[2] = 0xFF;
            }
            else
            {
                msgBody[1] = (byte)(portNum >> 8);
                msgBody[2] = (byte)(portNum & 0xFF);
            }
            // A loopCount of 0 is likewise sent as 0xFF.
            msgBody[3] = (byte)(loopCount == 0 ? 0xFF : loopCount);
        }
    }
}
