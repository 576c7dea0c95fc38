/*
 * Checks the rules the LUN-11 mod 5 pages rest on, mostly by calling static helpers or single
 * pages and reading the raw configuration. The checked rules are zone-to-extender mapping,
 * per-zone bit positions, how the MON mask is rebuilt and the camera bit fields. The tests also
 * cover channel priority slots, what leaving AND/OR group logic undoes and how Clone keeps
 * originals. The last test connects a device view model to a monitor over a configured panel and
 * reads the key and IMEI through its pages.
 */
using System;
using System.Linq;
using Configurator.Tests.UsbDevice;
using NorbeRex.Lun11Mod5.Helpers;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.Lun11Mod5.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using Stubs.StandInPanel;
using Xunit;

namespace Configurator.Tests.Lun11Mod5
{
    /// <summary>
    /// Rules the LUN-11 mod 5 pages rest on: zone/extender arithmetic, the MON bus mask, camera bit fields,
    /// channel priorities, group logic, originals kept by Clone, and the key/IMEI reads through the monitor.
    /// </summary>
    [Collection(Lun11m5DeviceTests.SharedPages)]
    public class Lun11m5RuleTests
    {
        [Fact]
        public void Zones_BeyondThePanelsEight_MapToTheirExtenderByTens()
        {
            // These zone numbers sit at the edges of the mapping: 17 still gives 0, 18 gives 1,
            // and 127 gives 11.
            Assert.Equal(0, Lun11m5ConfigurationProxy.GetExtenderNumberByZone(17));
            Assert.Equal(1, Lun11m5ConfigurationProxy.GetExtenderNumberByZone(18));
            Assert.Equal(11, Lun11m5ConfigurationProxy.GetExtenderNumberByZone(127));
        }

        [Fact]
        public void ZoneBits_GroupMasksAndExtenderMasks_FollowTheZoneNumber()
        {
            var proxy = Lun11m5DeviceTests.ProxyOf(Lun11m5DeviceTests.LoadedDevice());
            var c = proxy.Configuration;
            var own = new OwnZoneViewModel(proxy, 6, true);
            // QuickZoneDisable is stored inverted, so a set bit means the page shows false.
            Assert.False(own.QuickZoneDisable);                 // quick control is off by default (bits set)

            own.QuickZoneDisable = true;
            own.ArmReadyBypass = true;
            var zone40 = new Zone11ViewModel(proxy, 40, true);
            zone40.ArmReadyBypass = true;

            // Zone 6 is bit 5 of byte 0; turning it on clears that bit, so 0xFF becomes 0xDF.
            Assert.Equal(0xDF, c.QuickZoneDisable[0]);
            Assert.Equal(1u << 5, c.ArmReadyBypassZoneMask[0]);
            // Zone 40 is zero-based bit 39, that is bit 7 of word 1 (39 - 32).
            Assert.Equal(1u << 7, c.ArmReadyBypassZoneMask[1]);

            // the zones 19..28 of extender 2 sit in groups 1 and 4: only those groups light extender 2
            c.Groups[7].ExtendersMask = 0x0002;
            // The byte array lists zero-based group indexes 0 and 3; c is passed by ref so the
            // helper can write the struct's masks back.
            Zone11ViewModel._UpdateExtendersMask(2, new byte[] { 0, 3 }, ref c);
            Assert.Equal(0x0002, c.Groups[0].ExtendersMask & 0x0002);
            Assert.Equal(0x0002, c.Groups[3].ExtendersMask & 0x0002);
            Assert.Equal(0, c.Groups[7].ExtendersMask & 0x0002);
        }

        [Fact]
        public void MonMask_IsBuiltFromExtendersKeyboardsLanAndTk17_KeepingTheMrv8Bit()
        {
            // A fresh proxy is enough, since CalculateMon rebuilds the mask from fields set here.
            var c = new Lun11m5ConfigurationProxy().Configuration;
            c.EnableExtender = 0x0805;      // extenders 1, 3 and 12 -> bits 1, 3 and 12
            c.EnableKeyboard = 0x0003;
            c.Lancom.Enable = 1;
            c.Tk17Config.enabled = 1;
            c.EnableMON = 0x4000 | 0x1;     // MRV-8 on, a stale bit 0

            ZonesViewModel.CalculateMon(ref c);

            // Expected: keyboards 0x0003 in the upper half, bits 15 and 13 for LAN and TK-17,
            // MRV-8's 0x4000 kept, extender bits 0x100A; the stale bit 0 is dropped.
            Assert.Equal(0x0003u << 16 | 1u << 15 | 0x4000 | 1u << 13 | 0x100Au, c.EnableMON);
        }

        [Fact]
        public void CameraBitFields_ReplaceOnlyTheirBits_AndRejectImpossibleFields()
        {
            uint settings = 0xFFFF0000;

            // Offset 4, width 3, value 5: 5 << 4 = 0x50 goes into bits 4..6, so the upper 0xFFFF
            // stays as it was.
            settings = CameraEventSettingsHelper.setBitfield(settings, 4, 3, 5);

            Assert.Equal(0xFFFF0050u, settings);
            Assert.Equal(5u, CameraEventSettingsHelper.getBitfield(settings, 4, 3));
            Assert.Equal(0xFFFFu, CameraEventSettingsHelper.getBitfield(settings, 16, 16));
            // A width of 33 does not fit 32 bits, so 0 comes back; an offset of 32 reads nothing
            // and gives 0.
            Assert.Equal(0u, CameraEventSettingsHelper.setBitfield(settings, 0, 33, 1));
            Assert.Equal(0u, CameraEventSettingsHelper.getBitfield(settings, 32, 1));
        }

        [Fact]
        public void ChannelPriorities_HoldEachChannelOnce_AndIgnoreUnknownChannels()
        {
            var proxy = Lun11m5DeviceTests.ProxyOf(Lun11m5DeviceTests.LoadedDevice());
            var pcn = new PcnViewModel(proxy, () => string.Empty);
            var sim1 = PcnViewModel.ChannelTypes[ChannelTypesEnum.Sim1];
            var lan = PcnViewModel.ChannelTypes[ChannelTypesEnum.LanCom];
            var none = PcnViewModel.ChannelTypes[ChannelTypesEnum.Dummy];

            pcn.FirstChannelPriority = sim1;
            pcn.SecondChannelPriority = lan;
            // Giving SIM 1 to a third slot removes it from the first, which becomes the Dummy
            // choice.
            pcn.ThirdChannelPriority = sim1;        // SIM 1 moves from the first to the third priority
            // Text that is no channel name is ignored, so slot four keeps its former value.
            pcn.FourthChannelPriority = "modem";    // not a channel

            Assert.Equal(none, pcn.FirstChannelPriority);
            Assert.Equal(lan, pcn.SecondChannelPriority);
            Assert.Equal(sim1, pcn.ThirdChannelPriority);
            // Stored codes: 4 for the emptied first slot, 2 for LAN, 0 for SIM 1.
            Assert.Equal(new byte[] { 4, 2, 0 }, proxy.Configuration.ChannelPrior.Take(3));
            pcn.SetChannelTestPeriod(0, 15);
            // The period is given in minutes and stored in seconds: 15 * 60 = 900.
            Assert.Equal(900u, proxy.Configuration.ChannelTout[0]);
            pcn.PanelId = "12-34";
            // Non-digits are dropped and each digit takes one byte; unused bytes are filled with
            // 0xFF, and the page shows the digits only.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0xFF, 0xFF }, proxy.Configuration.PanelId);
            Assert.Equal("1234", pcn.PanelId);
        }

        [Fact]
        public void LeavingAndOrLogic_ReleasesTheGroupsThatDependedOnIt()
        {
            var proxy = Lun11m5DeviceTests.ProxyOf(Lun11m5DeviceTests.LoadedDevice());
            var groups = new GroupsViewModel(proxy).Groups;
            groups[0].Type = GroupsViewModel.GroupTypes[GroupType.LogicalAND];
            // Master group index 4 sets bit 4 (0x0010) of group 1's mask, and group 5 records
            // group index 0 as the one it depends on.
            groups[0].MasterGroups[4].Enabled = true;     // group 5 depends on group 1
            Assert.Equal(0, proxy.Configuration.Groups[4].GroupDepended);
            Assert.Equal(0x0010, proxy.Configuration.Groups[0].MasterGroupMask);

            groups[0].Type = GroupsViewModel.GroupTypes[GroupType.SimpleGroup];

            Assert.Equal((byte)GroupType.Usual, proxy.Configuration.Groups[0].GroupType);
            Assert.Equal(0, proxy.Configuration.Groups[0].MasterGroupMask);
            // Returning to a simple group clears the mask and gives group 5 back 0xFF, no
            // dependency.
            Assert.Equal(0xFF, proxy.Configuration.Groups[4].GroupDepended);
            Assert.True(groups[0].IsChangedType);
        }

        [Fact]
        public void Clone_KeepsOriginalsApart_FromLaterEdits()
        {
            var proxy = new Lun11m5ConfigurationProxy();
            proxy.Configuration.GroupSchedule[3].timeArm[2] = 600;
            proxy.Configuration.Zones[20].Group = 3;
            // Clone takes these values as the originals.
            proxy.Clone();

            proxy.Configuration.GroupSchedule[3].timeArm[2] = 700;
            proxy.Configuration.Zones[20].Group = 5;

            var original = (Lun11m5ConfigurationProxy)proxy.GetOriginalLunConfigurationProxy();
            // Later edits of the schedule and zones must not show in the original proxy.
            Assert.Equal(600, original.Configuration.GroupSchedule[3].timeArm[2]);
            Assert.Equal(3, original.Configuration.Zones[20].Group);
            proxy.Clone();
            // A second Clone copies the current values into the original again.
            Assert.Equal(5, original.Configuration.Zones[20].Group);   // a later read refreshes every zone
        }

        [Fact]
        public void FewerKeyboards_TakeTheirZonesOutOfEveryGroup()
        {
            var proxy = Lun11m5DeviceTests.ProxyOf(Lun11m5DeviceTests.LoadedDevice());
            var page = new KeyboardsViewModel(proxy) { KeyboardsCount = "2" };
            int zone130 = 129;   // zero based bit of zone 130
            // 129 / 32 = 4 and 129 % 32 = 1: zone 130 is bit 1 of ZonesMask[4].
            proxy.Configuration.Groups[6].ZonesMask[zone130 / 32] |= 1u << (zone130 % 32);

            page.KeyboardsCount = "1";

            Assert.Equal(0u, proxy.Configuration.Groups[6].ZonesMask[zone130 / 32] & (1u << (zone130 % 32)));
        }

        [Fact]
        public void ReadKeyAndImei_GoThroughTheMonitorOfTheDevice()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun11M5);
            panel.Key = 0x00C0FFEE;
            panel.Imei = "860000000000001";
            // The empty list passed to Connect is not checked afterwards.
            using (var monitor = UsbDeviceMonitorTests.Connect(panel, new System.Collections.Generic.List<string>()))
            {
                var device = new Lun11m5DeviceViewModel { Monitor = monitor };

                // Page 0 is the groups page, which reads the key; page 8 is the PCN page, whose
                // command reads the IMEI.
                var key = ((GroupsViewModel)device.Categories[0].CategoryViewModel).OnReadKey();
                var pcn = (PcnViewModel)device.Categories[8].CategoryViewModel;
                pcn.ReadImeiCommand.Execute(null);

                Assert.Equal(0x00C0FFEEu, key);
                Assert.Equal("860000000000001", pcn.Imei);
            }
        }
    }
}
