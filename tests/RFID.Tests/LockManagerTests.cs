using ReaderAPI.NetAPI;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// NetAPI.LockManager: the 5-byte command frames (XOR check byte last) and the lock bits read
    /// from a board's reply.
    /// </summary>
    public class LockManagerTests
    {
        [Fact]
        public void CommandFramesEndInTheXorOfTheirBytes()
        {
            LockManager lm = new LockManager();
            Assert.Equal(new byte[] { 0x80, 0x01, 0x02, 0x33, 0xB0 }, lm.checkSingleLockState(1, 2));
            Assert.Equal(new byte[] { 0x80, 0x01, 0x00, 0x33, 0xB2 }, lm.checkAllLockState(1));
            Assert.Equal(new byte[] { 0x9A, 0x01, 0x02, 0x33, 0xAA }, lm.openSingleLock(1, 2));
            Assert.Equal(new byte[] { 0x9B, 0x01, 0x02, 0x33, 0xAB }, lm.closeSingleLock(1, 2));
            Assert.Equal(new byte[] { 0x81, 0x01, 0x01, 0x99, 0x18 }, lm.checkBoardOnline(1));
        }

        [Theory]
        [InlineData(new byte[] { 0x80, 0x01, 0x00, 0x00, 0x00 }, true)]   // bit 1 clear: open
        [InlineData(new byte[] { 0x80, 0x01, 0x00, 0x00, 0x02 }, false)]  // bit 1 set: shut
        [InlineData(new byte[] { 0x81, 0x01, 0x00, 0x00, 0x00 }, false)]  // wrong first byte
        [InlineData(null, false)]                                          // no reply
        public void LockIsOpenWhenItsReplyBitIsClear(byte[] reply, bool open)
        {
            Assert.Equal(open, new LockManager().getLockIsOpen(reply, 1));
        }

        // getLockClosed also needs the board's door bit clear; doorStatus starts clear, so a shut
        // lock counts as closed.
        [Fact]
        public void ShutLockIsClosedWhileTheDoorBitIsClear()
        {
            Assert.True(new LockManager().getLockClosed(new byte[] { 0x80, 0x01, 0x00, 0x00, 0x02 }, 1));
        }
    }
}
