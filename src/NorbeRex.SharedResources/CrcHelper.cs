/*
 * Computes a 4-bit check value over 60 bits: all eight bits of bytes 0 to 6, least significant bit
 * first, then the low four bits of byte 7, so data needs at least 8 bytes.
 */
namespace NorbeRex.SharedResources
{
    public static class CrcHelper
    {
        public static byte Bits60In4Out(byte[] data)
        {
            var code = 0;

            for (var i = 0; i < 7; i++)
            {
                for (var j = 0; j < 8; j++)
                {
                    // Each input bit is compared with the register's top bit (bit 3) before
                    // shifting, and a mismatch XORs 0x03 into the shifted value.
                    var w = (data[i] >> j & 1) != 0;

                    var b = (code >> 3 & 1) != 0;
                    code <<= 1;
                    if (w != b)
                        code ^= 0x03;
                }
            }

            var zp = (byte)(data[7] & 0x0F);
            for (var j = 0; j < 4; j++)
            {
                var w = (zp >> j & 1) != 0;
                var b = (code >> 3 & 1) != 0;
                code <<= 1;
                if (w != b)
                    code ^= 0x03;
            }
            // Only the low four bits are kept, and a zero result is returned as 0x01, so the
            // method never returns 0.
            code &= 0x0F;
            return code == 0 ? (byte)0x01 : (byte)code;
        }
    }
}
