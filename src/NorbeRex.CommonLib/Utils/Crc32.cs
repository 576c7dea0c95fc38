/*
 * Computes table-driven checksums: a reflected CRC-32 over a slice of a buffer and a CRC-8 over
 * the start of a buffer. Both 256-entry tables are built once by static initializers, so each
 * input byte then costs one table lookup.
 */
namespace NorbeRex.CommonLib.Utils
{
    /// <summary>
    /// Контрольные суммы: CRC-32 (отражённый полином 0xEDB88320, как в zip/Ethernet) и CRC-8 (полином 0x07)
    /// </summary>
    public class Crc32
    {
        private static readonly uint[] Crc32Table = CreateCrc32Table();
        private static readonly byte[] Crc8Table = CreateCrc8Table();

        private static uint[] CreateCrc32Table()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                var crc = i;
                // The value shifts right and XORs the polynomial whenever a set low bit falls out.
                // For i = 0x80 that bit reaches position 0 after seven shifts, so table[0x80] =
                // 0xEDB88320.
                for (var j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                table[i] = crc;
            }
            return table;
        }

        private static byte[] CreateCrc8Table()
        {
            var table = new byte[256];
            for (var i = 0; i < 256; i++)
            {
                var crc = (byte)i;
                // This is the MSB-first form. For i = 1 the bit reaches 0x80 after seven shifts,
                // and the eighth shift yields table[1] = 0x07.
                for (var j = 0; j < 8; j++)
                    crc = (crc & 0x80) != 0 ? (byte)((crc << 1) ^ 0x07) : (byte)(crc << 1);
                table[i] = crc;
            }
            return table;
        }

        /// <summary>
        /// CRC-32 участка буфера
        /// </summary>
        /// <param name="buf">буфер</param>
        /// <param name="offset">начало участка</param>
        /// <param name="length">длина участка</param>
        public uint fast_crc32(byte[] buf, int offset, int length)
        {
            // The CRC starts at all ones and is inverted at the end, so length 0 gives 0.
            var crc = 0xFFFFFFFF;
            for (var i = offset; i < offset + length; i++)
                crc = Crc32Table[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFF;
        }

        /// <summary>
        /// CRC-8 первых length байт буфера
        /// </summary>
        public byte getCrc8(byte[] buf, int length)
        {
            // It starts at 0 with no final inversion, and length must not exceed buf.Length.
            byte crc = 0;
            for (var i = 0; i < length; i++)
                crc = Crc8Table[crc ^ buf[i]];
            return crc;
        }
    }
}
