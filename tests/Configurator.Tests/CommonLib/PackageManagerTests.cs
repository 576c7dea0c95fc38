/*
 * Builds packets with PackageManager (AES128CryptService, second argument false) and parses them
 * back. Each packet starts with a two-byte big-endian length field, the ASCII marker 'PA' and the
 * four CpId bytes. ProccessingData is always given the packet from the CpId onward. The tests
 * check the framing of a read command and of a write command that carries one block of a larger
 * configuration. A last test checks that input which is too short, cut off by one byte or altered
 * inside gives PackageType.Unknown.
 */
using System;
using System.Linq;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources.Enums;
using Xunit;

namespace Configurator.Tests.CommonLib
{
    public class PackageManagerTests
    {
        private static readonly byte[] CpId = { 0x11, 0x22, 0x33, 0x44 };

        /// <summary>
        /// Reads bytes 0 and 1 as one big-endian 16-bit value, high byte first.
        /// </summary>
        private static ushort LengthField(byte[] packet)
        {
            return (ushort)((packet[0] << 8) | packet[1]);
        }

        [Fact]
        public void ReadCommand_IsFramedWithCpIdAndCrc_AndParsesBackToItsAddress()
        {
            var manager = new PackageManager(new AES128CryptService(), false);

            var packet = manager.CreatePacketForSend(CpId, SendPackageType.ReadCurrentConfig, (short)0x0200);

            Assert.Equal(24, packet.Length);
            Assert.Equal(6 + 4 + 4 + 1, LengthField(packet));
            Assert.Equal(new[] { (byte)'P', (byte)'A' }, packet.Skip(2).Take(2));
            Assert.Equal(CpId, packet.Skip(4).Take(4));

            // Skip(4) drops the length field and the 'PA' marker, so parsing starts at the CpId.
            var info = manager.ProccessingData(packet.Skip(4).ToArray());

            Assert.Equal(PackageType.ConfigCurrent, info.TypePackage);
            Assert.Equal(CpId, info.CpIdBytes);
            Assert.Equal(TypeConfigEnum.CurrentConfig, info.Packet.TypeConfig);
            Assert.Equal(0x0200, info.Packet.CurrentAddrConfig);
        }

        [Fact]
        public void WriteCommand_CarriesTheBlockAtItsAddress_LastBlockPaddedWithFF()
        {
            var manager = new PackageManager(new AES128CryptService(), false);
            // Byte i is i * 7 cut to a byte, so a block taken from the wrong address would not
            // compare equal.
            var configuration = Enumerable.Range(0, 700).Select(i => (byte)(i * 7)).ToArray();

            var packet = manager.CreateWritePacketForSend(CpId, SendPackageType.WriteDataForFlash, 512, configuration);

            Assert.Equal(4 + 4 + 528, packet.Length);
            Assert.Equal(518 + 4 + 4 + 1, LengthField(packet));

            var info = manager.ProccessingData(packet.Skip(4).ToArray());

            Assert.Equal(PackageType.ConfigFlashForWrite, info.TypePackage);
            Assert.Equal(TypeConfigEnum.DataForFlash, info.Packet.TypeConfig);
            Assert.Equal(512, info.Packet.CurrentAddrConfig);
            var block = info.Packet.ConfigDataBytes;
            // Only 700 - 512 = 188 configuration bytes lie past address 512. The remaining 324
            // bytes of the 512-byte block must read as 0xFF.
            Assert.Equal(configuration.Skip(512), block.Take(188));
            Assert.All(block.Skip(188).Take(512 - 188), b => Assert.Equal(0xFF, b));
        }

        [Fact]
        public void DamagedOrShortData_IsUnknownPackage()
        {
            var manager = new PackageManager(new AES128CryptService(), false);
            // The same Skip(4) as above, so each case below starts at the CpId like a well-formed
            // packet.
            var packet = manager.CreatePacketForSend(CpId, SendPackageType.GetStatus, (short)0).Skip(4).ToArray();

            Assert.Equal(PackageType.Unknown, manager.ProccessingData(new byte[] { 1, 2 }).TypePackage);
            // Dropping only the final byte must already make the packet unrecognised.
            Assert.Equal(PackageType.Unknown, manager.ProccessingData(packet.Take(packet.Length - 1).ToArray()).TypePackage);

            var flipped = (byte[])packet.Clone();
            // Byte 6 lies after the four CpId bytes, so this changes the packet body, not the
            // identifier.
            flipped[6] ^= 0x5A;
            Assert.Equal(PackageType.Unknown, manager.ProccessingData(flipped).TypePackage);
        }
    }
}
