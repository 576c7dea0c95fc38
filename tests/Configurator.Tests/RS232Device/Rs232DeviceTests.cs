/*
 * Drives the RS-232 device classes against a simulated panel whose Read and Write delegates are
 * handed to Initialize, and which logs each command as a tuple of command byte, address and a
 * third value. The LUN-25 reads by absolute address in 16-byte commands and reports progress in
 * bytes. It writes one byte per command, with the command chosen by the configuration type, and a
 * silent or refusing panel ends the operation with DeviceNotConnectedException. The remaining
 * tests cover parsing the parameter block into DeviceInfo, the LUN-23 password check, and the
 * firmware writer's block size for each device type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Configurator.RS232Device;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;
using Stubs.Rs232Panel;
using Xunit;

namespace Configurator.Tests.RS232Device
{
    public class Rs232DeviceTests
    {
        /// <summary>
        /// Each test gets a new device wired to the panel's Read and Write delegates and set up as
        /// a LUN-25.
        /// </summary>
        private static Lun25RsDevice Lun25(Rs232PanelStub panel)
        {
            var device = new Lun25RsDevice();
            device.Initialize(panel.Read, panel.Write, DeviceType.Lun25);
            return device;
        }

        [Fact]
        public void Lun25_ReadsConfigurationIn16ByteCommandsByAbsoluteAddress()
        {
            var panel = new Rs232PanelStub(0x3000);
            // Fills the 40 bytes from 0x2000 with i * 7, so the bytes differ and a read at a wrong
            // offset would be caught.
            for (var i = 0; i < 40; i++)
                panel.Memory[0x2000 + i] = (byte)(i * 7);
            var progress = new List<int>();

            // 40 bytes from 0x2000 take three commands at 0x2000, 0x2010 and 0x2020 (16 + 16 + 8),
            // and progress grows by 16 per command: 16, 32, 48.
            var read = Lun25(panel).Read(0x2000, 40, progress.Add, DeviceType.Lun25, TypeConfigEnum.Configuration);

            Assert.Equal(panel.Memory.Skip(0x2000).Take(40), read);
            Assert.Equal(new uint[] { 0x2000, 0x2010, 0x2020 }, panel.Log.Select(c => c.Item2));
            Assert.All(panel.Log, c => Assert.Equal(0x01, c.Item1));
            Assert.Equal(new[] { 16, 32, 48 }, progress);
        }

        [Fact]
        public void Lun25_ReadFromSilentPanel_ThrowsDeviceNotConnected()
        {
            // With Connected false the panel gives no answer, which the read reports as
            // DeviceNotConnectedException.
            var panel = new Rs232PanelStub(0x3000) { Connected = false };

            Assert.Throws<DeviceNotConnectedException>(
                () => Lun25(panel).Read(0x2000, 32, _ => { }, DeviceType.Lun25, TypeConfigEnum.Configuration));
        }

        [Fact]
        public void Lun25_WritesConfigurationBytewise_ChoosingTheCommandByArea()
        {
            var config = new byte[] { 0x10, 0x20, 0x30 };

            // configuration area 0x2000: command 0x0A with the offset from the start of the area
            var panel = new Rs232PanelStub(0x3000) { Base0A = 0x2000 };
            // For the Configuration type each byte goes with command 0x0A, addressed as an offset
            // from Base0A, so bytes at 0x2000 to 0x2002 are sent as 0, 1, 2.
            Lun25(panel).Write(0x2000, config, _ => { }, 0, DeviceType.Lun25, TypeConfigEnum.Configuration);
            Assert.Equal(config, panel.Memory.Skip(0x2000).Take(3));
            Assert.Equal(new[] { 0x0A, 0x0A, 0x0A }, panel.Log.Select(c => c.Item1));
            Assert.Equal(new uint[] { 0, 1, 2 }, panel.Log.Select(c => c.Item2));

            // any other area: two wake-up reads, then command 0x07
            panel = new Rs232PanelStub(0x3000) { Base07 = 0x2800 };
            // For UsersConfig two 0x01 reads go first, then one 0x07 write per byte.
            Lun25(panel).Write(0x2800, config, _ => { }, 0, DeviceType.Lun25, TypeConfigEnum.UsersConfig);
            Assert.Equal(config, panel.Memory.Skip(0x2800).Take(3));
            Assert.Equal(new[] { 0x01, 0x01, 0x07, 0x07, 0x07 }, panel.Log.Select(c => c.Item1));
        }

        [Fact]
        public void Lun25_WriteStopsAtFirstByteThePanelRejects()
        {
            // The panel answers 'E' to every write.
            var panel = new Rs232PanelStub(0x3000) { WriteAnswer = (byte)'E' };

            Assert.Throws<DeviceNotConnectedException>(
                () => Lun25(panel).Write(0x2000, new byte[] { 1, 2, 3 }, _ => { }, 0, DeviceType.Lun25, TypeConfigEnum.Configuration));
            // Only one command was logged, so the write threw on the first byte and sent no
            // further bytes.
            Assert.Single(panel.Log);
        }

        [Fact]
        public void Lun25_DeviceInfo_ParsesParameterBlock()
        {
            // A 16-byte memory is enough, since only the parameter-block values matter here.
            var panel = new Rs232PanelStub(16)
            {
                AppId = 141, AppVer = 12, CompAppConf = 3, CompAppBoot = 2, BootId = 7, PcnLock = 1, Locked = true
            };

            var info = (NorbeRex.SharedResources.DeviceInfo)Lun25(panel).GetDeviceInfo();

            Assert.Equal(DeviceType.Lun25, info.AppDeviceId);
            Assert.Equal("12", info.AppVersion);
            Assert.Equal(3, (int)info.AppConfigurator);
            Assert.Equal(7, (int)info.BootParameters.BootId);
            Assert.Equal(2, (int)info.BootParameters.ParAppBoot);
            Assert.Equal(12, (int)info.BootParameters.BootVersion); // boot version byte 0xFF: application version stands in
            Assert.Equal(1, (int)info.Locked);
            Assert.Equal(1, (int)info.PcnLock);

            // Once the boot version byte is 4, it is used instead of the application version.
            panel.BootVersion = 4;
            Assert.Equal(4, (int)Lun25(panel).GetDeviceInfo().BootParameters.BootVersion);
        }

        [Fact]
        public void Lun23_PasswordIsSentAsAddressAndCheckedByThePanel()
        {
            var panel = new Rs232PanelStub(16) { Password = "1234" };
            var device = new Lun23RsDevice();
            device.Initialize(panel.Read, panel.Write, DeviceType.Lun23);

            // GetPasswordInfo returns 1 when the panel accepts the password and 0 when it refuses
            // it.
            Assert.Equal(1u, device.GetPasswordInfo("1234".ToCharArray(), DeviceType.Lun23));
            Assert.Equal(0u, device.GetPasswordInfo("1243".ToCharArray(), DeviceType.Lun23));
            // The four password characters are packed little-endian into the address: '1' (0x31)
            // is the low byte and '4' (0x34) the high byte.
            Assert.Equal(0x34333231u, panel.Log[0].Item2);
        }

        [Fact]
        public void LfuWriter_SendsFirmwareInBlocksTheDeviceTypeAccepts()
        {
            // For 300 bytes the LUN-9381 needs three 128-byte blocks at 0, 128 and 256, the last
            // holding 44 bytes; one 1024-byte block covers all of it for the LfuU90C.
            var image = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();

            // LUN-938x take 128-byte blocks with command 0x05
            var panel = new Rs232PanelStub(16);
            var device = new LfuWriteDevice();
            device.Initialize(panel.Read, panel.Write, DeviceType.LUN9381);
            device.Write(0, image, _ => { }, 0, DeviceType.LUN9381, TypeConfigEnum.FirmWare);
            Assert.Equal(new[] { 0x05, 0x05, 0x05 }, panel.Log.Select(c => c.Item1));
            Assert.Equal(new uint[] { 0, 128, 256 }, panel.Log.Select(c => c.Item2));
            Assert.Equal(image, panel.Firmware.Take(300));

            // other loaders take 1024-byte blocks with command 0x09
            panel = new Rs232PanelStub(16);
            // The same writer object is initialised again for another type and a new panel.
            device.Initialize(panel.Read, panel.Write, DeviceType.LfuU90C);
            device.Write(0, image, _ => { }, 0, DeviceType.LfuU90C, TypeConfigEnum.FirmWare);
            // A single 0x09 command at address 0 is logged, with 1024 as its third value even
            // though the image is 300 bytes.
            Assert.Equal(Tuple.Create(0x09, 0u, 1024), panel.Log.Single());
            Assert.Equal(image, panel.Firmware.Take(300));
        }
    }
}
