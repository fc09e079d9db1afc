/*
 * Builds five-byte command frames for a lock board and reads lock state from its replies. Each
 * builder fills the frame, then overwrites the last byte with the XOR of the first four, so any
 * preset final byte is discarded. Board and lock numbers are cast to byte, which keeps only their
 * low eight bits. Both readers accept only replies that start with 0x80, pack bytes 2 to 4 into an
 * integer and test the bit chosen by boardPosition; getLockClosed also needs that bit clear in
 * doorStatus.
 */
using System;
namespace ReaderAPI.NetAPI
{
    public sealed class LockManager
    {
        /// <summary>
        /// All bits start clear, so getLockClosed follows the lock bit until a doorStatus bit is set.
        /// </summary>
        volatile UInt32 doorStatus = 0x00000000;

        public byte[] checkSingleLockState(int boardPosition, int lockPosition) {
            byte[] buf = new byte[] {	//格式：起始符+消息类型+板号+少+校验和,锁号从1-32
			(byte)0x80,(byte)(boardPosition),(byte)(lockPosition),0x33,(byte)0xB2};
            // Example: board 1 and lock 2 give 0x80 ^ 0x01 ^ 0x02 ^ 0x33 = 0xB0 in the last byte.
            buf[4] = (byte)(buf[0] ^ buf[1] ^ buf[2] ^ buf[3]);
            return buf;
        }
        public byte[] checkAllLockState(int boardPosition) {
            byte[] buf = new byte[] {	//格式：起始符+消息类型+板号+少+校验和
			(byte)0x80,(byte)(boardPosition),(byte)0x00,(byte)0x33,(byte)0xB2};
            buf[4] = (byte)(buf[0] ^ buf[1] ^ buf[2] ^ buf[3]);
            return buf;
        }
        public byte[] openSingleLock(int boardPosition, int lockPosition) {
            byte[] buf = new byte[] {//格式：起始符+消息类型+板号+锁号+校验和
			(byte)0x9A,(byte)(boardPosition),(byte)(lockPosition),(byte)0x33,(byte)0x00};
            buf[4] = (byte)(buf[0] ^ buf[1] ^ buf[2] ^ buf[3]);
            return buf;
        }
        public byte[] closeSingleLock(int boardPosition, int lockPosition) {
            byte[] buf = new byte[] {//格式：起始符+消息类型+板号+锁号+校验和
			(byte)0x9B,(byte)(boardPosition),(byte)(lockPosition),(byte)0x33,(byte)0x00};
            buf[4] = (byte)(buf[0] ^ buf[1] ^ buf[2] ^ buf[3]);
            return buf;
        }

        /**
         * 检查锁板是否在线的hex
         */
        public byte[] checkBoardOnline(int boardPosition) {
            byte[] buf = new byte[] {//格式：起始符+消息类型+板号+灯+校验和
    		(byte)0x81,(byte)(boardPosition),(byte)0x01,(byte)(0x99),(byte)0x18};
            buf[4] = (byte)(buf[0] ^ buf[1] ^ buf[2] ^ buf[3]);
            return buf;
        }

        /// <summary>
        /// 检查锁是否关，如果外壳锁开，也会返回锁关
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="boardPosition"></param>
        /// <returns></returns>
        public bool getLockClosed(byte[] msg, int boardPosition) {
            // A non-null msg must have at least five bytes, since indexes 2 to 4 are read. A first
            // byte other than 0x80 counts as not closed.
            if (msg == null)
                return false;
            if (msg[0] != 0x80)
                return false;
            int lockstatus = Util.LockBytesToInt(new byte[] { 0, msg[2], msg[3], msg[4] }, 0, 4);
            return ((doorStatus & (UInt32)(0x00000001 << boardPosition))) == 0
                    && (lockstatus & (0x00000001 << boardPosition)) > 0;// 外壳锁关，内部锁也是关
        }

        /**
         * 检查锁是否开
         *
         * @param msg
         * @param boardPosition
         * @return
         */
        public bool getLockIsOpen(byte[] msg, int boardPosition) {
            if (msg == null)
                return false;
            if (msg[0] != 0x80)
                return false;
            int lockstatus = Util.LockBytesToInt(new byte[] { 0, msg[2], msg[3], msg[4] }, 0, 4);
            // Unlike getLockClosed, this ignores doorStatus: a clear bit alone means open.
            return (lockstatus & (0x00000001 << boardPosition)) == 0;
        }
    }
}
