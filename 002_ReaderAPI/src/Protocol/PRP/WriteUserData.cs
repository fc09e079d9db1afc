/*
 * Builds a PRP request carrying a tag UID and content for one antenna. The constructor packs a
 * fixed prefix, the antenna, the UID and the content into a 34-byte body. getMsgBuff wraps that
 * body in a frame with two header bytes, a fixed field block, the two-byte message type, an
 * optional RS485 address and a two-byte checksum. TransmitterData calls getMsgBuff on every read,
 * so the frame always reflects the current body, isRS485 and address.
 */
using System;

namespace ReaderAPI.Protocol.PRP
{
    internal class WriteUserData : BaseMessage
    {
        public WriteUserData() { }

        public WriteUserData(int antenna, byte[] uid, byte[] content)
        {
            //构造UserData
            msgBody = new byte[34];
            // The body is 9 prefix bytes, then uid, then content, with any unused tail left zero.
            // uid and content together may take at most 25 bytes or Array.Copy throws; an 8-byte
            // uid, for example, leaves 17 bytes for content.
            int addrCount = 0;
            msgBody[addrCount] = 0x20;
            addrCount++;
            msgBody[addrCount] = 0x00;
            addrCount++;
            // Antenna numbers come in 1-based and are sent 0-based, so antenna 1 becomes 0x00.
            msgBody[addrCount] = (byte)(antenna - 0x01);
            addrCount++;
            msgBody[addrCount] = 0x04;
            addrCount++;
            msgBody[addrCount] = 0x00;
            addrCount++;
            msgBody[addrCount] = 0x01;
            addrCount++;
            msgBody[addrCount] = 0x02;
            addrCount++;
            msgBody[addrCount] = 0x03;
            addrCount++;
            msgBody[addrCount] = 0x01;
            addrCount++;

            Array.Copy(uid, 0, msgBody, addrCount, uid.Length);
            addrCount += uid.Length;
            Array.Copy(content, 0, msgBody, addrCount, content.Length);
        }


        public override byte[] TransmitterData //获得当前发送数据
        {

            get
            {
                //数据缓冲区
                txData = getMsgBuff();
                return txData;
            }

            set { txData = value; }
        }

        public byte[] getMsgBuff()
        {
            // Header, fixed fields and type take 9 bytes and the checksum 2, giving 11 around the
            // body. The 34-byte body therefore yields a 45-byte frame, or 46 with the RS485
            // address.
            int length = 11 + msgBody.Length;

            //485
            if (isRS485) length += 1;
            byte[] txBuff = new byte[length];
            int dataCount = 0;
            txBuff[dataCount] = msgHeader[0];
            dataCount += 1;
            txBuff[dataCount] = msgHeader[1];
            dataCount += 1;
            txBuff[dataCount] = 0x00;
            dataCount += 1;
            txBuff[dataCount] = 0x00;
            dataCount += 1;
            txBuff[dataCount] = 0x00;
            dataCount += 1;
            txBuff[dataCount] = 0x01;
            dataCount += 1;

            txBuff[dataCount] = 0x00;
            dataCount += 1;
            // Over RS485 the low type byte carries an extra 0x20 flag, and the address byte counted
            // above follows the type.
            txBuff[dataCount] = (byte)(((msgType & 0xFF) + (isRS485 ? 0x20 : 0x00)));
            dataCount += 1;
            txBuff[dataCount] = (byte)((msgType & 0xFF00) >> 8);
            dataCount += 1;
            if (isRS485)
            {
                txBuff[dataCount] = address;
                dataCount += 1;
            }

            //数据内容
            System.Array.Copy(msgBody, 0, txBuff, dataCount, msgBody.Length);
            dataCount += msgBody.Length;

            //CRC计算
            int crcLen = length - 4;
            byte[] crcBuff = new byte[crcLen];
            System.Array.Copy(txBuff, 2, crcBuff, 0, crcBuff.Length);

            // Only the first two bytes of the converted checksum value are copied into the last
            // two slots of the frame.
            System.Array.Copy(Util.Int32ToBytesUnReverse(CheckSum.calCrc(crcBuff, 0, crcBuff.Length)), 0, txBuff, dataCount, 2);
            return txBuff;
        }
    }
}
