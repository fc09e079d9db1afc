using System;
using System.Collections.Generic;
using System.Linq;
using ReaderAPI;
using ReaderAPI.Core;
using Xunit;

namespace RFID.Tests
{
    /// <summary>
    /// Each protocol's own Decode on device frames written from its layout: split, checksum,
    /// two frames in one chunk, one frame across two chunks.
    /// </summary>
    public class DecodeTests
    {
        static byte[] Hex(string s)
        {
            s = s.Replace(" ", "");
            return Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(i * 2, 2), 16)).ToArray();
        }

        static List<byte[]> Parse(IProcess d, byte[] chunk)
        {
            List<byte[]> frames;
            d.Parse(chunk, out frames);
            return frames;
        }

        // crcFromEnd: position of a checksum byte counted from the frame's end (0: no checksum).
        [Theory]
        [InlineData("GXP", "5A 00 01 01 01 00 04 01 00 00 05 BB 86", 1)]       // 0x0101 base band version
        [InlineData("CRP", "AA 01 01 00 04 01 00 00 05 50 A5", 1)]             // 0x0101, CRC-16 XModem
        [InlineData("CRP", "AA 21 01 01 00 04 01 00 00 05 1C 7A", 1)]          // the same over RS485, address 01
        [InlineData("LRP", "A0 05 01 72 01 0A DD", 1)]                         // 0x72 base band version
        [InlineData("GRP", "EA 00 08 FF FE 00 56 31 2E 30 2C", 1)]             // 0xFE version "V1.0"
        [InlineData("RRP", "A5 5A 00 0B 03 01 02 03 08 0D 0A", 3)]             // 0x03 firmware version, XOR before 0D 0A
        [InlineData("PRP", "7E 55 0A 00 00 01 00 00 F0 00 00 C8 DD", 2)]       // 0xF0 at byte 8, CRC low byte first
        [InlineData("DRP", "AA 0A 01 00 E2 80 11 05 20 00 74 CF", 0)]          // 0x01 TagMsg, no checksum
        [InlineData("LLRP", "04 22 00 00 00 12 00 00 00 05 01 1F 00 08 00 00 00 00", 0)] // ENABLE_ROSPEC_RESPONSE, no checksum
        [InlineData("VALLEZO", "55 00 0D 01 20 20 03 00 00 04 E2 55 00 17 00 00 98 D7", 1)] // 0x2003 tag, EPC holds 0x55
        public void DecodeSplitsAndChecksFrames(string protocol, string hex, int crcFromEnd)
        {
            Func<IProcess> decode = () => (IProcess)Activator.CreateInstance(
                typeof(ConfigFile).Assembly.GetType("ReaderAPI.Protocol." + protocol + ".Decode", true));
            byte[] frame = Hex(hex);

            Assert.Equal(new[] { frame }, Parse(decode(), frame));

            if (crcFromEnd > 0)
            {
                byte[] bad = (byte[])frame.Clone();
                bad[bad.Length - crcFromEnd] ^= 0x01;
                Assert.Equal(new[] { frame }, Parse(decode(), bad.Concat(frame).ToArray()));
            }

            Assert.Equal(new[] { frame, frame }, Parse(decode(), frame.Concat(frame).ToArray()));

            IProcess d = decode();
            int half = frame.Length / 2;
            Assert.Empty(Parse(d, frame.Take(half).ToArray()));
            Assert.Equal(new[] { frame }, Parse(d, frame.Skip(half).ToArray()));

            // A chunk that ends with the first byte of the next frame.
            IProcess e = decode();
            Assert.Equal(new[] { frame }, Parse(e, frame.Concat(frame.Take(1)).ToArray()));
            Assert.Equal(new[] { frame }, Parse(e, frame.Skip(1).ToArray()));
        }
    }
}
