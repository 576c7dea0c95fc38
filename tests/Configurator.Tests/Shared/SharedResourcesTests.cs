/*
 * Checks the byte helpers from NorbeRex.SharedResources.Extensions: a packed struct converted to
 * bytes and back, text fitted to fixed-width char fields, and short codes packed into a uint. Each
 * fact builds its input inline and compares against literal values.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Extensions;
using Xunit;

namespace Configurator.Tests.Shared
{
    public class SharedResourcesTests
    {
        /// <summary>
        /// Pack = 1 leaves no padding, so the struct is 1 + 4 + 3 = 8 bytes and Address starts at
        /// offset 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct PackedBlock
        {
            public byte Flag;
            public uint Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] Code;
        }

        [Fact]
        public void PackedStruct_RoundTripsThroughItsBytes_AndShortBufferIsPaddedWithFF()
        {
            var block = new PackedBlock { Flag = 7, Address = 0x08071000, Code = new byte[] { 1, 2, 3 } };
            byte[] bytes = block.StructToByteArray();
            // Address 0x08071000 appears little-endian as 00 10 07 08 after the flag byte 7.
            Assert.Equal(new byte[] { 7, 0x00, 0x10, 0x07, 0x08, 1, 2, 3 }, bytes);

            object back = new PackedBlock();
            bytes.ByteArrayToStruct(ref back);
            Assert.Equal(0x08071000u, ((PackedBlock)back).Address);
            Assert.Equal(bytes, bytes.MyByteArrayToStruct<PackedBlock>().StructToByteArray());

            object padded = new PackedBlock();
            // One byte fills only Flag, and the expected Address of 0xFFFFFFFF shows the rest of
            // the struct is read as 0xFF.
            new byte[] { 9 }.ByteArrayToStruct(ref padded);
            Assert.Equal(0xFFFFFFFFu, ((PackedBlock)padded).Address);
        }

        [Fact]
        public void TextLongerThanItsFixedField_IsCutToTheField()
        {
            // "pool.ntp.org" has 12 characters and is cut to the first 8, while "ab" in a
            // 4-character field gets two trailing nul characters.
            Assert.Equal("pool.ntp".ToCharArray(), "pool.ntp.org".ConvertStringToCharArray(8));
            Assert.Equal(new[] { 'a', 'b', '\0', '\0' }, "ab".ConvertStringToCharArray(4));
        }

        [Fact]
        public void CodeShorterThanFourCharacters_IsPaddedWithZeros()
        {
            // '1' (0x31) lands in the low byte and '2' (0x32) above it, with the upper two bytes
            // left zero.
            Assert.Equal(0x3231u, "12".ToASCIIByteUIntNew());
            Assert.Equal(0x34333231u, "1234".ToASCIIByteUIntNew());
        }
    }
}
