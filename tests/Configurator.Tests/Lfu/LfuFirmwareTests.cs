/*
 * Writes firmware files into a temporary directory created for each test and checks how
 * LfuFirmware.LoadFromFile handles them. A well-formed file is parsed into device ID, version and
 * header fields. Files with a corrupted application or boot block, a file cut short and a file
 * with a lower version each throw OpenFirmwareFileException. WriteBin builds the whole image in
 * memory, lets an optional callback damage it after the CRCs are computed, and then writes it out.
 * xUnit creates one instance per test, so the constructor and Dispose bracket each test's own
 * directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using LfuLibrary;
using NorbeRex.CommonLib.Utils;
using NorbeRex.SharedResources.Enums;
using Xunit;

namespace Configurator.Tests.Lfu
{
    public class LfuFirmwareTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public LfuFirmwareTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Byte i is (i*3+1) truncated to a byte, so values wrap: for i = 85, 256 becomes 0.
        /// </summary>
        private static readonly byte[] Image = Enumerable.Range(0, 256).Select(i => (byte)(i * 3 + 1)).ToArray();

        /// <summary>
        /// Compressed .bin: 252 bytes of "key=value" lines, then at 256 the application (length, bytes, CRC-32)
        /// followed by the boot loader (length, bytes, CRC-32).
        /// </summary>
        private string WriteBin(string name, string devVer, Action<byte[]> damage = null)
        {
            var app = Image;
            // The boot loader is the first 40 image bytes reversed, so its bytes differ from the
            // application's.
            var boot = Image.Take(40).Reverse().ToArray();
            var crc = new Crc32();
            // Total size is 256 header bytes plus, for each block, a 4-byte length, the data and a
            // 4-byte CRC: 256 + 4+256+4 + 4+40+4 = 568.
            var file = new byte[256 + 4 + app.Length + 4 + 4 + boot.Length + 4];
            // The header text fills the start of the 256-byte area, and the rest of that area
            // stays zero.
            var text = Encoding.ASCII.GetBytes("DevID=123\r\nDevVer=" + devVer + "\r\nCompAppBoot=7\r\n");
            Array.Copy(text, file, text.Length);
            var at = 256;
            foreach (var part in new[] { app, boot })
            {
                BitConverter.GetBytes((uint)part.Length).CopyTo(file, at);
                part.CopyTo(file, at + 4);
                // The CRC covers only the block's data, not its length prefix.
                BitConverter.GetBytes(crc.fast_crc32(part, 0, part.Length)).CopyTo(file, at + 4 + part.Length);
                // Moves past the length, data and CRC. After the application, at goes from 256 to
                // 520, where the boot loader's length is written.
                at += 4 + part.Length + 4;
            }
            // The damage is applied after the CRCs are written, so any changed data byte no longer
            // matches its stored CRC.
            damage?.Invoke(file);
            var path = Path.Combine(_dir, name);
            File.WriteAllBytes(path, file);
            return path;
        }

        [Fact]
        public void BinFile_IsParsed_DamagedOrTooOldIsRejected()
        {
            var firmware = new LfuFirmware();
            Assert.True(firmware.LoadFromFile(WriteBin("good.bin", "33")));

            Assert.Equal((DeviceType)123, firmware.AppDeviceId);
            Assert.Equal("33", firmware.AppVersion);
            Assert.Equal(7, firmware.DeviceHeader.ParAppBoot);
            // Firmware holds the whole file, header included, not just the two blocks.
            Assert.Equal(File.ReadAllBytes(Path.Combine(_dir, "good.bin")), firmware.Firmware);

            // The application data spans bytes 260..515, so byte 300 falls inside it. The boot
            // data spans 524..563, so byte Length-10 = 558 falls inside it.
            Assert.Throws<OpenFirmwareFileException>(() => new LfuFirmware().LoadFromFile(WriteBin("app.bin", "33", f => f[300] ^= 1)));
            Assert.Throws<OpenFirmwareFileException>(() => new LfuFirmware().LoadFromFile(WriteBin("boot.bin", "33", f => f[f.Length - 10] ^= 1)));
            // Cutting to 200 bytes ends the file inside the text header, before either block.
            Assert.Throws<OpenFirmwareFileException>(() => new LfuFirmware().LoadFromFile(TruncateTo(WriteBin("cut.bin", "33"), 200)));
            // Only the version differs from the accepted file: "16" is refused while "33" loads.
            Assert.Throws<OpenFirmwareFileException>(() => new LfuFirmware().LoadFromFile(WriteBin("old.bin", "16")));
        }

        /// <summary>
        /// Rewrites the file in place, keeping its first length bytes, and returns the same path so
        /// calls can be chained.
        /// </summary>
        private static string TruncateTo(string path, int length)
        {
            File.WriteAllBytes(path, File.ReadAllBytes(path).Take(length).ToArray());
            return path;
        }
    }
}
