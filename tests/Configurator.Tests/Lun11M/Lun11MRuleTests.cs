/*
 * xUnit tests that build LUN-11M view models over one configuration proxy and then check two
 * things. First, what the view models report after raw configuration fields are written directly.
 * Second, which configuration fields the view models change when their properties are set. Each
 * test pins one rule: defaults for erased 0xFF values, interlocks between Wi-Fi, the radio
 * receiver, Dozor and SIM or GPRS, extender layout, receiver timeouts, Crow camera binding, group
 * masks, output type lists and cleanup of bits that depend on a type.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.ViewModel;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Lun11M
{
    /// <summary>
    /// The rules the LUN-11M pages rest on: clamps of unprogrammed (0xFF) values, interlocks between Wi-Fi, the radio
    /// receiver, Dozor and the SIM cards, extender types and their sirens, masks and output types.
    /// </summary>
    [Collection("Lun11 pages")]
    public class Lun11MRuleTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts with its own
        /// proxy. The Collection attribute keeps these tests from running in parallel with the rest
        /// of the "Lun11 pages" collection.
        /// </summary>
        private readonly Lun11MConfigurationProxy _proxy = new Lun11MConfigurationProxy();
        private Lun11MConfiguration Conf => _proxy.Configuration;

        public Lun11MRuleTests()
        {
            _proxy.Clone();
        }

        [Fact]
        public void ErasedValues_AreClampedByThePagesThatReadThem()
        {
            // values a device leaves as erased flash (0xFF) where it never stored them
            Conf.DetectFire2 = 0xFF;
            // The 32-bit timeouts are erased to uint.MaxValue rather than 0xFF.
            Conf.ChanIterationRule = 0xFF;
            Conf.MainSimBackTout = uint.MaxValue;
            Conf.InactSimTestTout = uint.MaxValue;
            Conf.Rielta_network = 0xFF;
            Conf.Tk17Configuration.PcnConfig.CallSettings = 0xFF;

            Assert.False(new Lun11MFireViewModel(_proxy).DetectFire2);
            var pcn = new Lun11MPCNViewModel(_proxy);
            Assert.Equal(L.G1V1G2V2, pcn.ChannelIterationRule);
            Assert.Equal(0u, pcn.MainSimBackTout);
            Assert.Equal(0u, pcn.TestPeriodNotActiveSim);
            Assert.Equal("127", new Lun11MWirelesZonesViewModel(_proxy).RieltaNetwork);
            // Only the constructor is called here, and the assertion below shows that it alone
            // sets CallSettings to 0x03.
            new Lun11MTK17ViewModel(_proxy, 1, null);

            // Reading the pages left defaults in the configuration: 0 for the flags and timeouts,
            // and 127 for Rielta_network.
            Assert.Equal(0, Conf.DetectFire2);
            Assert.Equal(0, Conf.ChanIterationRule);
            Assert.Equal(0u, Conf.MainSimBackTout);
            Assert.Equal(0u, Conf.InactSimTestTout);
            Assert.Equal(127, Conf.Rielta_network);
            Assert.Equal(0x03, Conf.Tk17Configuration.PcnConfig.CallSettings);
        }

        [Fact]
        public void WifiOnX3_TakesTheRadioReceiversPortAndWifiOnX6_TurnsDozorOff()
        {
            var lan = new Lun11MLanComViewModel(_proxy, 1, new ObservableCollection<OperatorViewModel>());
            Conf.WirelessZonesRecieverType = 7;
            Conf.DozorEnable = 1;

            lan.WorkMode = "WiFi";
            lan.WifiOutConnection = L.X3_Out;
            // With Wi-Fi on output X3, receiver type 7 is reset to 0 and Dozor is left enabled.
            Assert.Equal(0, Conf.WirelessZonesRecieverType);
            Assert.Equal(1, Conf.DozorEnable);

            lan.WifiOutConnection = L.X6_Out;
            // Only moving Wi-Fi to X6 switches Dozor off.
            Assert.Equal(0, Conf.DozorEnable);
        }

        [Fact]
        public void Dozor_EnablingDropsWifiWhileARadioReceiverIsUsedAndDisablingStopsEveryCamera()
        {
            Conf.WifiConfig.Enable = 1;
            Conf.WifiConfig.Uart = 1;
            Conf.CrowVideoConfiguration[5].StateMode = 0x03;
            var dozor = new Lun11MDozorViewModel(_proxy);
            var camera = new Lun11MDozorCameraViewModel(_proxy, 1) { Enabled = true };

            Conf.WirelessZonesRecieverType = 0;
            dozor.Enabled = true;
            Assert.Equal(1, Conf.WifiConfig.Enable);
            // With receiver type 0, Dozor leaves Wi-Fi on and clears bit 0 of camera 6's
            // StateMode, turning 0x03 into 0x02.
            Assert.Equal(0x02, Conf.CrowVideoConfiguration[5].StateMode);

            Conf.WirelessZonesRecieverType = 6;
            dozor.Enabled = true;
            // With receiver type 6, enabling Dozor turns Wi-Fi off and sets its Uart to 0xFF.
            Assert.Equal(0, Conf.WifiConfig.Enable);
            Assert.Equal(0xFF, Conf.WifiConfig.Uart);

            dozor.Enabled = false;
            Assert.False(camera.Enabled);
            // Disabling Dozor clears bit 0 of CameraSettings for every entry in DozorConf.
            Assert.All(Conf.DozorConf, cam => Assert.Equal(0, cam.CameraSettings & 1));
        }

        [Fact]
        public void Dozor_IsSwitchedOffWhenNeitherSimCardNorGprsIsLeft()
        {
            var sim = new Lun11MSimViewModel(_proxy, 0) { Enabled = true };
            var gprs = new Lun11MGprsViewModel(_proxy, 0, new ObservableCollection<OperatorViewModel>()) { Enabled = true };
            var dozor = new Lun11MDozorViewModel(_proxy) { Enabled = true };
            Assert.True(dozor.IsSimEnabled);

            gprs.Enabled = false;
            // Losing GPRS while the SIM is still enabled is enough to switch Dozor off.
            Assert.Equal(0, Conf.DozorEnable);

            dozor.Enabled = true;
            gprs.Enabled = true;
            sim.Enabled = false;
            // Dozor is enabled again with GPRS back on, and then losing the SIM switches it off as
            // well.
            Assert.Equal(0, Conf.DozorEnable);
            Assert.False(dozor.IsSimEnabled);
        }

        [Fact]
        public void ExtenderType_OnlyHExtendersBringASirenAndTwoOutputsAndEachExtenderTenZones()
        {
            foreach (var number in new[] { 1, 2, 3 })
                new Lun11MExtenderViewModel(_proxy, number) { Enabled = true };
            var second = new Lun11MExtenderViewModel(_proxy, 2) { Type = L.ExtenderType_Lun11E };

            var sirens = new Lun11MSirensViewModel(_proxy);
            var outs = new Lun11MOutsViewModel(_proxy);

            // Enabling extenders 1 to 3 sets the low three bits of EnableExtender, giving 0x7.
            Assert.Equal(0x7, Conf.EnableExtender);
            // Extender 2's type is the two-bit field at bits 2 and 3 of ExtendersType.
            Assert.Equal((uint)ExtenderType.E_Extender, (Conf.ExtendersType >> 2) & 3);
            // Once extender 2 is of the E type, siren number 3 drops out of the list.
            Assert.Equal(new[] { 1, 2, 4 }, sirens.Sirens.Select(siren => siren.Number));
            // 8 outputs in all: the panel's 4 plus 2 from each of extenders 1 and 3, and none from
            // the E-type extender 2.
            Assert.Equal(4 + 2 + 2, outs.Outs.Count);
            // Extender 1 covers zones 9 to 18, so extender 2 covers zones 19 to 28.
            Assert.Equal(Enumerable.Range(19, 10), second.Zones.Select(zone => zone.Number));
        }

        [Fact]
        public void ReceiverType_SetsTheMinimumSensorLossTimeoutOfThatReceiver()
        {
            var page = new Lun11MWirelesZonesViewModel(_proxy);

            page.ReciverType = L.WirelesReciver_AjaxMRR101;
            // Choosing AjaxMRR101 stores receiver type 10 and raises the sensor-loss timeout to
            // 1500 seconds.
            Assert.Equal(10, Conf.WirelessZonesRecieverType);
            Assert.Equal(25u * 60, Conf.TestTimeoutWrlsConnect);

            page.ReciverType = L.WirelesReciver_Crow;
            // Switching to Crow sets the timeout to 600 seconds.
            Assert.Equal(10u * 60, Conf.TestTimeoutWrlsConnect);
        }

        [Fact]
        public void CrowVideo_BindsACameraChannelToTheRadioZoneInItsStateMode()
        {
            var page = new Lun11MWirelesZonesViewModel(_proxy);
            page.ReciverType = L.WirelesReciver_Crow;
            page.WirelesZonesCount = "2";
            var zone = (Lun11MWirelesZoneGroupViewModel)page.WirelesZones[1];

            zone.CrowNumber = L.CrowVideoN + "3";

            Assert.True(zone.IsCrow);
            // Camera 3 sits at index 2. For the second radio zone its low seven StateMode bits
            // read 0x01 | (1 << 1) = 3.
            Assert.Equal(0x01 | (1 << 1), Conf.CrowVideoConfiguration[2].StateMode & 0x7F);
            Assert.Equal("146", zone.CrowVM.WrlsZone);
            Assert.Equal(L.CrowVideoN + "3", zone.CrowNumber);
            // Once camera 3 is bound to the second zone, it no longer appears in the first zone's
            // choices.
            Assert.DoesNotContain(L.CrowVideoN + "3", ((Lun11MWirelesZoneGroupViewModel)page.WirelesZones[0]).CrowNumbersList);
        }

        [Fact]
        public void CrowVideo_ALoadedCameraKeepsItsSettings_ANewOneGetsTheDefaults()
        {
            var page = new Lun11MWirelesZonesViewModel(_proxy);
            page.ReciverType = L.WirelesReciver_Crow;
            page.WirelesZonesCount = "2";
            Conf.CrowVideoConfiguration[2].StateMode = 0x01 | (1 << 1);
            Conf.CrowVideoConfiguration[2].CameraSettings = 0x12345678;

            Assert.Equal(L.CrowVideoN + "3", ((Lun11MWirelesZoneGroupViewModel)page.WirelesZones[1]).CrowNumber);
            // A StateMode that was already set is recognised when the zone is read, and the stored
            // CameraSettings are kept.
            Assert.Equal(0x12345678u, Conf.CrowVideoConfiguration[2].CameraSettings);

            ((Lun11MWirelesZoneGroupViewModel)page.WirelesZones[0]).CrowNumber = L.CrowVideoN + "4";
            // Binding camera 4 to the first zone gives index 3 non-zero default settings.
            Assert.NotEqual(0u, Conf.CrowVideoConfiguration[3].CameraSettings);
        }

        [Fact]
        public void CommonArm_IsKeptOnlyForUsualGroups()
        {
            var group = new Lun11MGroupViewModel(_proxy, 4) { Type = L.GroupLogicUsual, CommonArm = true };
            Assert.True(group.IsCommonArmEnabled);
            // Group 4 uses bit 3, so the mask holds 1 << 3 = 8 while the group is of the usual
            // type.
            Assert.Equal(1 << 3, Conf.CommonArmDisableMask);

            group.Type = L.GroupLogicAnd;
            Assert.False(group.IsCommonArmEnabled);
            // Switching the group to AND logic clears its bit and disables the option.
            Assert.Equal(0, Conf.CommonArmDisableMask);
        }

        [Fact]
        public void OutputTypes_RemoteLedOnlyOnThePanelsOwnOutputsAndNotOnMrv8()
        {
            var outs = new Lun11MOutsViewModel(_proxy);
            var mrv8 = new Lun11MMRV8ViewModel(_proxy);

            Assert.Contains(L.OutRemoteLEDAndArm_M2, outs.Outs[3].Types);
            // A stand-alone output built with number 4 does not offer the remote LED type, even
            // though Outs[3] on the outputs page does.
            Assert.DoesNotContain(L.OutRemoteLEDAndArm_M2, new Lun11MOutViewModel(_proxy, 4).Types);
            Assert.DoesNotContain(L.OutRemoteLEDAndArm_M2, mrv8.Outs[0].Types);
            // MRV8 outputs offer the siren type but not the remote LED type.
            Assert.Contains(L.OutSirenPM_M2, mrv8.Outs[0].Types);
        }

        [Fact]
        public void KeyFobAckOnAnOutput_IsClearedWhenTheOutputStopsBeingASiren()
        {
            var output = new Lun11MOutViewModel(_proxy, 2) { Type = L.OutSirenPM_M2, OutsAsSirenKeyFobAck = true };
            var mrvOut = new Lun11MMRVOutViewModel(_proxy, 5) { Type = L.OutSirenPM_M2, OutsAsSirenKeyFobAck = true };
            // The number passed to the constructor is used directly as the bit position: output 2
            // gives 1 << 2, and MRV output 5 gives 1 << 5.
            Assert.Equal(1u << 2, Conf.OutsAsSirenKeyFobAck);
            Assert.Equal(1 << 5, Conf.KeychAckPM_MRV8);

            output.Type = L.OutGroupAlarmBlink_M2;
            mrvOut.Type = L.OutGroupAlarmBlink_M2;
            // Changing either output away from the siren type clears its acknowledgement bit.
            Assert.Equal(0u, Conf.OutsAsSirenKeyFobAck);
            Assert.Equal(0, Conf.KeychAckPM_MRV8);
        }

        [Fact]
        public void Tk17_SwitchingItMovesATk17ChannelPriorityToNone()
        {
            Conf.ChannelPrior[1] = (byte)ChannelTypesEnum.TK17;

            new Lun11MTK17ViewModel(_proxy, 1, null).Enabled = false;

            Assert.Equal((byte)ChannelTypesEnum.None, Conf.ChannelPrior[1]);
            // Disabling TK17 also clears bit 0x2000 of EnableMON.
            Assert.Equal(0u, Conf.EnableMON & 0x2000);
        }

        [Fact]
        public void Pcn_ASixteenCharacterRitmPasswordIsCutAndTheInactiveSimCheckWithoutASimFirstPasses()
        {
            var pcn = new Lun11MPCNViewModel(_proxy) { RitmPass = "0123456789ABCDEF" };
            // All 16 ASCII bytes of the password end up in ritmPass.
            Assert.Equal(System.Text.Encoding.ASCII.GetBytes("0123456789ABCDEF"), Conf.ritmPass);

            Conf.AltTestingModeEnable = 1;
            Conf.ChannelPrior[0] = (byte)ChannelTypesEnum.LanCom;
            Conf.InactSimTestTout = 1800;
            // With alternate testing on, LanCom as the first channel and a timeout of 1800,
            // validation reports no error.
            Assert.Null(pcn["TestPeriodNotActiveSim"]);
        }

        [Fact]
        public void TanBus_ZonesOfABusDeviceUnderADisabledExtenderLeaveTheGroups_AnEnabledExtendersZonesStay()
        {
            Conf.EnableExtender = 1;             // extender 1: zones 9..18, under bus devices 1..3
            // Bit 8 is zone 9 and bit 20 is zone 21.
            Conf.Groups[0].ZonesMask[0] = (1u << 8) | (1u << 20); // zone 9, and zone 21 under disabled extender 2

            new Lun11MLindsViewModel(_proxy);

            // Building the page clears bit 20 only, leaving 1 << 8 = 256.
            Assert.Equal(1u << 8, Conf.Groups[0].ZonesMask[0]);
        }
    }
}
