using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Languages;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;
using Stubs.StandInPanel;
using usbdevice;
using Xunit;

namespace Configurator.Tests.UsbDevice
{
    public class UsbDeviceMonitorTests
    {
        /// <summary>
        /// Configuration address that the LUN-11 tests use for both writes and reads; the trailing
        /// comment names the constant it mirrors.
        /// </summary>
        private const int Lun11Config = 0x801D800; // Lun11Consts.MainBaseAddress
        /// <summary>
        /// Product ids handed to the monitor together with AlarmPanel.UsbVendorId.
        /// </summary>
        private static readonly int[] ProductIds = { 22352, 22353, 22354, 22355 };

        /// <summary>Plugs the panel into a stand-in USB bus and waits until the monitor, polling it, connects.</summary>
        internal static USBDeviceMonitor Connect(AlarmPanel panel, List<string> events)
        {
            var bus = new PanelDeviceList();
            bus.Plug(panel);
            var monitor = new USBDeviceMonitor(AlarmPanel.UsbVendorId, ProductIds, 20, false, "en-US") { Devices = bus };
            // OnConnected sets this event, and Wait(5000) gives the polling monitor up to five
            // seconds, so a panel that never connects fails the test instead of hanging it.
            var connected = new ManualResetEventSlim();
            monitor.OnConnected += (s, e) => connected.Set();
            // The handlers append fixed strings, so tests can compare the exact sequence;
            // EventErrorDeviceType also appends the type it reports.
            monitor.OnCorrectDevice += (s, e) => events.Add("correct");
            monitor.OnWrongDevice += (s, e) => events.Add("wrong device");
            monitor.OnWrongCapatibility += (s, e) => events.Add("wrong capatibility");
            monitor.EventErrorDeviceType += (s, e) => events.Add("wrong type " + e.Value);
            monitor.Start();
            Assert.True(connected.Wait(5000));
            return monitor;
        }

        /// <summary>
        /// The same seed always yields the same bytes, so a test can rebuild an expected record by
        /// calling Block again with that seed, as the journal tests do with Block(40, 8).
        /// </summary>
        private static byte[] Block(int length, int seed)
        {
            var random = new Random(seed);
            var block = new byte[length];
            random.NextBytes(block);
            return block;
        }

        [Fact]
        public void Lun11_WritesConfigurationBlockAndReadsItBack()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun11);
            var block = Block(300, 1);
            using (var monitor = Connect(panel, new List<string>()))
            {
                monitor.Write(Lun11Config, block, p => { }, 1024, DeviceType.Lun11, TypeConfigEnum.Configuration);
                var read = monitor.Read(Lun11Config, block.Length, p => { }, DeviceType.Lun11, TypeConfigEnum.Configuration);

                // Peek reads panel memory directly, so the written data is checked independently
                // of the monitor's own Read.
                Assert.Equal(block, panel.Peek(Lun11Config, block.Length));
                Assert.Equal(block, read);
            }
        }

        [Fact]
        public void Lun11_RewriteOfBlockOverSeveralPagesErasesEachPage()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun11);
            // Each 2500-byte block spans three 1024-byte units (1024 + 1024 + 452), so reading
            // back the second block proves that no page kept bytes from the first.
            var first = Block(2500, 2);
            var second = Block(2500, 3);
            using (var monitor = Connect(panel, new List<string>()))
            {
                monitor.Write(Lun11Config, first, p => { }, 1024, DeviceType.Lun11, TypeConfigEnum.Configuration);
                monitor.Write(Lun11Config, second, p => { }, 1024, DeviceType.Lun11, TypeConfigEnum.Configuration);

                Assert.Equal(second, monitor.Read(Lun11Config, second.Length, p => { }, DeviceType.Lun11, TypeConfigEnum.Configuration));
            }
        }

        [Fact]
        public void Lun11_DeviceInfoIdentifiesPanel()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun11);
            // The clean-boot id set here must come back unchanged in BootParameters.BootId.
            panel.BootId = (ushort)DeviceType.Lun11CleanBoot;
            panel.BootVersion = 7;
            panel.AppVersion = 23;
            panel.AppConfiguratorCompatibility = 2;
            panel.PcnLock = 0xAA;
            using (var monitor = Connect(panel, new List<string>()))
            {
                var info = (DeviceInfo)monitor.GetDeviceInfo();

                Assert.Equal(DeviceType.Lun11, info.AppDeviceId);
                // For LUN-11 the raw AppVersion 23 is reported as "23", while the LUN-19 test
                // turns 0x0105 into "1.5".
                Assert.Equal("23", info.AppVersion);
                Assert.Equal(2, info.AppConfigurator);
                Assert.Equal((int)DeviceType.Lun11CleanBoot, info.BootParameters.BootId);
                Assert.Equal(7, info.BootParameters.BootVersion);
                Assert.Equal(0xAA, info.PcnLock);
            }
        }

        [Fact]
        public void Lun11_Uc200PanelIsShownAsItsBaseTypeAndKeepsRealIds()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun29C_UC200);
            // For a UC200 panel, AppDeviceId reports the base type Lun29C, while RealAppId and
            // RealBootId keep the variant's own ids.
            panel.BootId = (ushort)DeviceType.Lun29C_UC200CleanBoot; // 0xbc
            using (var monitor = Connect(panel, new List<string>()))
            {
                var info = (DeviceInfo)monitor.GetDeviceInfo();

                Assert.Equal(DeviceType.Lun29C, info.AppDeviceId);
                Assert.Equal(DeviceType.Lun29C_UC200, info.RealAppId);
                Assert.Equal(DeviceType.Lun29C_UC200CleanBoot, info.RealBootId);
            }
        }

        [Fact]
        public void Lun11_ConfigurationOfOtherDeviceTypeIsRefused_BootloaderPairIsAccepted()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun11);
            var events = new List<string>();
            using (var monitor = Connect(panel, events))
            {
                // A Lun19 configuration aimed at a Lun11 panel throws after raising only
                // OnWrongDevice, and the target 64 bytes stay erased at 0xFF.
                Assert.Throws<DeviceNotConnectedException>(() =>
                    monitor.Write(Lun11Config, Block(64, 4), p => { }, 1024, DeviceType.Lun19, TypeConfigEnum.Configuration));
                Assert.Equal(new[] { "wrong device" }, events);
                Assert.All(panel.Peek(Lun11Config, 64), b => Assert.Equal(0xff, b));

                // With the app id switched to the clean-boot id, a Lun11 write is still accepted,
                // so the boot/app pair counts as a match.
                panel.AppId = (ushort)DeviceType.Lun11CleanBoot; // boot/app pair (79/80)
                var block = Block(64, 5);
                monitor.Write(Lun11Config, block, p => { }, 1024, DeviceType.Lun11, TypeConfigEnum.Configuration);
                Assert.Equal(block, panel.Peek(Lun11Config, 64));
            }
        }

        [Fact]
        public void Lun11M_PanelNewerThanConfiguratorIsNotWritten()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun11M);
            // One step above the allowed maximum of 5.
            panel.AppConfiguratorCompatibility = 6; // ConfigCapatibility allows Lun11M up to 5
            var events = new List<string>();
            using (var monitor = Connect(panel, events))
            {
                monitor.Write(Lun11Config, Block(64, 6), p => { }, 1024, DeviceType.Lun11M, TypeConfigEnum.Configuration);
                // Both checks fire in this order and nothing is thrown, unlike a wrong device
                // type, yet the range stays 0xFF.
                Assert.Equal(new[] { "wrong device", "wrong capatibility" }, events);
                Assert.All(panel.Peek(Lun11Config, 64), b => Assert.Equal(0xff, b));

                events.Clear();
                // At the maximum of 5 only "correct" is raised and the data lands in panel memory.
                panel.AppConfiguratorCompatibility = 5;
                var block = Block(64, 7);
                monitor.Write(Lun11Config, block, p => { }, 1024, DeviceType.Lun11M, TypeConfigEnum.Configuration);
                Assert.Equal(new[] { "correct" }, events);
                Assert.Equal(block, panel.Peek(Lun11Config, 64));
            }
        }

        [Fact]
        public void Lun11_ReadOutsidePanelMemoryFails()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun11);
            using (var monitor = Connect(panel, new List<string>()))
            {
                // 0x08020000 lies outside the simulated memory, and the failed read surfaces as
                // DeviceNotConnectedException.
                Assert.Throws<DeviceNotConnectedException>(() =>
                    monitor.Read(0x08020000, 32, p => { }, DeviceType.Lun11, TypeConfigEnum.Configuration));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ReadsKeyAndImei_ImeiOfOtherDeviceTypeIsNotRead(bool lun19)
        {
            var panel = lun19 ? AlarmPanel.Lun19(DeviceType.Lun19) : AlarmPanel.Lun11(DeviceType.Lun11);
            // The type comes from the panel's own AppId, so ReadIMEI is first asked for the
            // matching type.
            var type = (DeviceType)panel.AppId;
            panel.Key = 0xA55A0102;
            panel.Imei = "356938035643809";
            var events = new List<string>();
            using (var monitor = Connect(panel, events))
            {
                Assert.Equal(0xA55A0102u, monitor.ReadKey());
                Assert.Equal("356938035643809", monitor.ReadIMEI(type));

                // For both panel kinds, asking for a Lun11M IMEI returns an empty string and
                // raises EventErrorDeviceType once with Lun11M.
                Assert.Equal("", monitor.ReadIMEI(DeviceType.Lun11M));
                Assert.Equal(new[] { "wrong type " + DeviceType.Lun11M }, events);
            }
        }

        [Fact]
        public void Lun11_ReadsAndErasesJournal()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun11);
            panel.AddJournalRecord(Block(40, 8));
            using (var monitor = Connect(panel, new List<string>()))
            {
                // A Registration read of 40 bytes from address 0 returns the journal record that
                // was added before connecting.
                var journal = monitor.Read(0, 40, p => { }, DeviceType.Lun11, TypeConfigEnum.Registration);
                Assert.Equal(Block(40, 8), journal);

                // The erase reports success, and the panel's journal is then empty.
                Assert.True(monitor.SendEraseJournalCommand(DeviceType.Lun11));
                Assert.Equal(0, panel.Journal.Length);
            }
        }

        [Fact]
        public void Lun19_ReadsJournalOfJournalSizeAndErasesIt()
        {
            var panel = AlarmPanel.Lun19(DeviceType.Lun19);
            panel.AddJournalRecord(Block(40, 8));
            using (var monitor = Connect(panel, new List<string>()))
            {
                // as the main window reads a LUN-19 journal: Resources.JournalSize bytes from 0, erased pages read as 0xFF
                var journal = monitor.Read(0, 8192, p => { }, DeviceType.Lun19, TypeConfigEnum.Journal);
                Assert.Equal(8192, journal.Length);
                Assert.Equal(Block(40, 8), journal.Take(40));
                // Bytes 40 to 127 are not asserted; every byte from 128 to the end must read 0xFF.
                Assert.All(journal.Skip(128), b => Assert.Equal(0xFF, b));

                Assert.True(monitor.SendEraseJournalCommand(DeviceType.Lun19));
                Assert.Equal(0, panel.Journal.Length);
            }
        }

        [Fact]
        public void Lun19_WritesConfigurationWithCrcAndReadsItBack()
        {
            var panel = AlarmPanel.Lun19(DeviceType.Lun19);
            // AppVersion 0x0105 appears as "1.5": high byte 0x01 gives 1 and low byte 0x05 gives
            // 5.
            panel.AppVersion = 0x0105;
            var block = Block(300, 10);
            using (var monitor = Connect(panel, new List<string>()))
            {
                var info = (DeviceInfo)monitor.GetDeviceInfo();
                Assert.Equal(DeviceType.Lun19, info.AppDeviceId);
                Assert.Equal("1.5", info.AppVersion);

                monitor.Write(0, block, p => { }, 128, DeviceType.Lun19, TypeConfigEnum.Configuration);
                // LUN-19 is written with 128 as the block argument, and the result is compared
                // with the panel's configuration content, not with a raw address range.
                Assert.Equal(block, panel.Configuration.Content());
                // Length 0 still returns the full 300-byte block, so the returned size does not
                // come from this argument.
                Assert.Equal(block, monitor.Read(0, 0, p => { }, DeviceType.Lun19, TypeConfigEnum.Configuration));
            }
        }

        [Fact]
        public void Lun19_ArmedOrLockedPanelRefusesConfigurationWithItsReason()
        {
            var panel = AlarmPanel.Lun19(DeviceType.Lun19);
            panel.Armed = true;
            panel.Password = "5678";
            using (var monitor = Connect(panel, new List<string>()))
            {
                var armed = Assert.Throws<DeviceNotConnectedException>(() =>
                    monitor.Write(0, Block(64, 11), p => { }, 128, DeviceType.Lun19, TypeConfigEnum.Configuration));
                // An armed panel refuses the write, and the exception message is the localized
                // SystemArmed text.
                Assert.Equal(Language.SystemArmed, armed.Message);

                panel.Armed = false;
                // After disarming, the password is still unmatched, so even a read is refused with
                // AccessDenied.
                var locked = Assert.Throws<DeviceNotConnectedException>(() =>
                    monitor.Read(0, 0, p => { }, DeviceType.Lun19, TypeConfigEnum.Configuration));
                Assert.Equal(Language.AccessDenied, locked.Message);

                // GetPasswordInfo with the panel's password returns 1, and the following write
                // then succeeds.
                Assert.Equal(1u, monitor.GetPasswordInfo("5678".ToCharArray(), DeviceType.Lun19));
                var block = Block(64, 12);
                monitor.Write(0, block, p => { }, 128, DeviceType.Lun19, TypeConfigEnum.Configuration);
                Assert.Equal(block, panel.Configuration.Content());
            }
        }
    }
}
