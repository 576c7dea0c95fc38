/*
 * Checks that Crc32.fast_crc32 gives the standard CRC-32 check value 0xCBF43926 for ASCII
 * "123456789", over a whole buffer and over a range that starts four bytes in.
 */
using System.Linq;
using System.Text;
using NorbeRex.CommonLib.Utils;
using Xunit;

namespace Configurator.Tests.CommonLib
{
    public class Crc32Tests
    {
        [Fact]
        public void FastCrc32_OfCheckString_IsStandardCrc32_AlsoInsideALargerBuffer()
        {
            var crc = new Crc32();
            var check = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0xCBF43926u, crc.fast_crc32(check, 0, check.Length));

            // callers skip a leading CRC field: fast_crc32(buf, 4, len - 4)
            var framed = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }.Concat(check).ToArray();
            // If the start offset were ignored, the four 0xFF bytes would enter the CRC and the
            // value would not match.
            Assert.Equal(0xCBF43926u, crc.fast_crc32(framed, 4, framed.Length - 4));
        }
    }
}
