/*
 * Each test builds one LUN-11M page view model, or one of its rows, over a proxy snapshotted in
 * the constructor. It changes a few settings and checks the raw Lun11MConfiguration fields they
 * land in. Numbers typed on the pages are stored one lower: zone 17 as 16, group 5 as 4. Rows are
 * cast to their Lun11M types where a page exposes them through a base type.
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
    /// One test per LUN-11M settings page (the pages the device view model's CreateCategories() builds): a setting
    /// changed through the page's view model lands in the LUN-11M configuration. The pages share static state with the
    /// LUN-11 pages (ZonesViewModel._extendersCount, static type dictionaries), so they run in the LUN-11 collection.
    /// </summary>
    [Collection("Lun11 pages")]
    public class Lun11MPageTests
    {
        /// <summary>
        /// A new proxy is built for each test, and the constructor below snapshots it before any
        /// page exists.
        /// </summary>
        private readonly Lun11MConfigurationProxy _proxy = new Lun11MConfigurationProxy();
        private Lun11MConfiguration Conf => _proxy.Configuration;

        public Lun11MPageTests()
        {
            // the snapshot the pages compare against, taken when the device view model loads a configuration
            _proxy.Clone();
        }

        [Fact]
        public void GroupsPage_WritesTypeRemoteDisarmAndCommonArm()
        {
            // Groups[2] is group 3, so remote disarm and common arm each set bit 2 of their masks.
            var page = new Lun11MGroupsViewModel(_proxy);
            var group = (Lun11MGroupViewModel)page.Groups[2];

            group.Type = L.GroupLogicUsual;
            group.PermitDistanseOpen = true;
            group.CommonArm = true;
            // The password reads back exactly as typed.
            group.AdminPassword = "1234";

            Assert.Equal((byte)GroupType.Usual, Conf.Groups[2].GroupType);
            Assert.Equal(1 << 2, Conf.DisarmGroupMask);
            Assert.Equal(1 << 2, Conf.CommonArmDisableMask);
            Assert.Equal("1234", group.AdminPassword);
        }

        [Fact]
        public void ExtendersPage_WritesEnableTypeAndBatteryControl()
        {
            // (the page's list, Lun11MExtendersViewModel, is internal to the assembly; its rows are these)
            var extender = new Lun11MExtenderViewModel(_proxy, 2);

            // Extender 2 sets bit 1 of EnableExtender but bit 2 of ExtenderAKBControlEnable and of
            // EnableMON. Its type goes in the two-bit field starting at bit 2 of ExtendersType.
            extender.Enabled = true;
            extender.Type = L.ExtenderType_Lun11E;
            extender.ExtenderAKBControlEnable = true;

            Assert.Equal(1 << 1, Conf.EnableExtender);
            Assert.Equal((uint)ExtenderType.E_Extender << 2, Conf.ExtendersType);
            Assert.Equal(1 << 2, Conf.ExtenderAKBControlEnable);
            Assert.Equal(1u << 2, Conf.EnableMON & 0x1FFE);
            // Choosing the E type leaves H_Extender false.
            Assert.False(extender.H_Extender);
        }

        [Fact]
        public void ZonesPage_WritesTypeGroupAndQuickDisableOfEachZone()
        {
            // The page rows and a standalone zone view model work on the same configuration.
            // Zones[1] writes Conf.Zones[1], with group 2 stored as 1.
            var zones = new Lun11MZonesViewModel(_proxy);
            var zone = new Lun11MZoneViewModel(_proxy, 3, false);

            zones.Zones[1].Type = L.ZoneAlarm;
            zones.Zones[1].Group = 2;
            zone.QuickZoneDisable = true;

            // Only the low nibble of ZoneType holds the base type; higher bits carry flags.
            Assert.Equal((byte)ZoneType.Alarm, Conf.Zones[1].ZoneType & 0x0F);
            Assert.Equal(1, Conf.Zones[1].Group);
            // The other bits of QuickZoneDisable[0] stay set, and quick disable on zone 3 clears
            // its bit: 0xFF & ~0x04 = 0xFB.
            Assert.Equal(0xFF & ~(1 << 2), Conf.QuickZoneDisable[0]);
        }

        [Fact]
        public void RadioZonesPage_WritesReceiverRieltaNetworkAndSensorSensitivity()
        {
            var page = new Lun11MWirelesZonesViewModel(_proxy);

            page.ReciverType = L.WirelesReciver_R433Visonic;
            // The network number is parsed as decimal ("12" becomes 12) and the key as hexadecimal
            // ("BEEF" becomes 0xBEEF). The chosen receiver type is stored as 6.
            page.RieltaNetwork = "12";
            page.RieltaKey = "BEEF";
            page.WirelesZonesCount = "2";
            // Row 1 is read only after the count has been raised to 2.
            var zone = (Lun11MWirelesZoneGroupViewModel)page.WirelesZones[1];
            zone.Sensivity = L.MaxSensivity;

            Assert.Equal(6, Conf.WirelessZonesRecieverType);
            Assert.Equal(12, Conf.Rielta_network);
            Assert.Equal(0xBEEF, Conf.Rielta_key);
            // A count of 2 sets the two lowest bits, 0b11 = 3, and maximum sensitivity is stored
            // as 2 for the second sensor.
            Assert.Equal(3, Conf.EnableWirelesZones[0]);
            Assert.Equal(2, Conf.WLSSensorConfig[1]);
        }

        [Fact]
        public void KeyboardsPage_WritesCountAndAlarmAndFireButtons()
        {
            var page = new Lun11MKeyboardsViewModel(_proxy);

            // Two keyboards set bits 0 and 1 of EnableKeyboard, giving 3.
            page.KeyboardsCount = "2";
            var keyboard = (Lun11MKeyboardViewModel)page.Keyboards[1];
            keyboard.KeyboardAlarmButtonEnable = false;
            keyboard.KeyboardFireButtonEnable = false;
            // Group 2 on the first keyboard sets bit 1 of KeyboardGroupMask[0].
            page.Keyboards[0].Group2 = true;

            Assert.Equal(3, Conf.EnableKeyboard);
            Assert.Equal(1 << 1, Conf.KeyboardAlarmButtonEnableMask);
            Assert.Equal(1 << 1, Conf.KeyboardFireButtonEnableMask);
            Assert.Equal(1 << 1, Conf.KeyboardGroupMask[0]);
        }

        [Fact]
        public void TanBusPage_WritesLindEnableAndGroup()
        {
            var page = new Lun11MLindsViewModel(_proxy);
            var lind = page.Linds[9]; // bus device 10: LIND #3 (devices 1..7 are address sensors only)

            // Enabling bus device 10 sets bit 10 of EnableTAN. As LIND #3 it sets bit 2 of
            // EnableLind and of group 5's LindsMask, with the group stored as 4 in LindGroups[2].
            lind.Type = lind.Types[1];
            lind.Enabled = true;
            lind.Group = "5";

            Assert.Equal(1u << 10, Conf.EnableTAN & (1u << 10));
            Assert.Equal(1u << 2, Conf.EnableLind);
            Assert.Equal(4, Conf.LindGroups[2]);
            Assert.Equal(1u << 2, Conf.Groups[4].LindsMask);
            Assert.False(page.BusEnabled);
        }

        [Fact]
        public void PcnPage_WritesRitmAndSimTimeouts()
        {
            var page = new Lun11MPCNViewModel(_proxy);

            page.EnableRitm = true;
            // The RITM id is stored as its ASCII digits, and the six-character password is
            // followed by a carriage return at ritmPass[6].
            page.RitmId = "1234";
            page.RitmPass = "secret";
            // Both SIM timeouts are entered in minutes and stored in seconds: 15 becomes 900 and
            // 30 becomes 1800.
            page.MainSimBackTout = 15;
            page.TestPeriodNotActiveSim = 30;

            Assert.Equal(1, Conf.ritm_enable);
            Assert.Equal(new byte[] { (byte)'1', (byte)'2', (byte)'3', (byte)'4' }, Conf.ritmID);
            Assert.Equal("secret", page.RitmPass);
            Assert.Equal((byte)'\r', Conf.ritmPass[6]);
            Assert.Equal(900u, Conf.MainSimBackTout);
            Assert.Equal(1800u, Conf.InactSimTestTout);
        }

        [Fact]
        public void SimAndChannelPages_WriteSimGprsSessionTestCsdAndVoice()
        {
            var operators = new ObservableCollection<OperatorViewModel>();
            // All four view models target SIM 2 (index 1) and share an empty operator list.
            var sim = new Lun11MSimViewModel(_proxy, 1);
            var gprs = new Lun11MGprsViewModel(_proxy, 1, operators);
            var csd = new Lun11MCSDViewModel(_proxy, 1, operators);
            var voice = new Lun11MVoiceViewModel(_proxy, 1, operators);

            sim.Enabled = true;
            gprs.Enabled = true;
            gprs.APN = "internet.op";
            gprs.SendTestWhenSessionStarted = true;
            csd.CSDFirstPCNOrlan = "0123";
            voice.FirstPCNOrlan = "4567";

            Assert.Equal(1, Conf.Sims[1].GSMSettings & 1);
            Assert.Equal(1, Conf.Sims[1].GPRS.WorkSettings & 1);
            Assert.Equal("internet.op", Conf.Sims[1].GPRS.Apn.Name);
            // SendTestWhenSessionStarted holds one byte per SIM, so only SIM 2's entry becomes 1.
            Assert.Equal(new byte[] { 0, 1 }, Conf.SendTestWhenSessionStarted);
            Assert.Equal("0123", Conf.Sims[1].CSD.FirstPCNOrlan);
            // The voice number is checked only as a prefix of the stored field, while the CSD
            // number must match exactly.
            Assert.StartsWith("4567", Conf.Sims[1].Voice.FirstPCNOrlan);
        }

        [Fact]
        public void LanWifiPage_WritesWorkModeAccessPointAndPassword()
        {
            var page = new Lun11MLanComViewModel(_proxy, 1, new ObservableCollection<OperatorViewModel>());

            // WorkMode takes the literal "WiFi". Switching to it clears the LAN enable and sets
            // the Wi-Fi enable, and the X6 output is stored as UART 1.
            page.WorkMode = "WiFi";
            page.WifiAPN = "home-ap";
            page.WifiPassword = "pass1234";
            page.WifiOutConnection = L.X6_Out;

            Assert.Equal(0, Conf.Lancom.Enable);
            Assert.Equal(1, Conf.WifiConfig.Enable);
            Assert.Equal(1, Conf.WifiConfig.Uart);
            Assert.Equal("home-ap", Conf.WifiConfig.APN);
            Assert.Equal("pass1234", Conf.WifiConfig.Password);
            Assert.Equal("WiFi", page.WorkMode);
        }

        [Fact]
        public void Tk17Page_WritesEnableDialModeNumbersAndTimeouts()
        {
            var page = new Lun11MTK17ViewModel(_proxy, 1, null);

            // Enabling TK17 sets its own flag and bit 0x2000 of EnableMON. DTMF dialing is bit
            // 0x10 of CallSettings, and the second number lands in uDialNumb[1].
            page.Enabled = true;
            page.DTMFDial = true;
            page.SecondPCNOrlan = "84951234567";
            page.DialAttempt = 5;

            Assert.Equal(1, Conf.Tk17Configuration.enabled);
            Assert.Equal(0x2000u, Conf.EnableMON & 0x2000);
            Assert.Equal(0x10, Conf.Tk17Configuration.PcnConfig.CallSettings & 0x10);
            Assert.Equal("84951234567", Conf.Tk17Configuration.PcnConfig.uDialNumb[1].NumberForDial);
            Assert.Equal(5, Conf.Tk17Configuration.PcnConfig.uDialAttempt);
            // uLossConnectTout is not set in this test and reads 8 after these edits.
            Assert.Equal(8, Conf.Tk17Configuration.PcnConfig.uLossConnectTout);
        }

        [Fact]
        public void DozorPages_WriteEnableAndCameraZonesGroupsAndTimer()
        {
            var dozor = new Lun11MDozorViewModel(_proxy);
            // Camera 2 writes DozorConf[2] directly, while zone 17 is stored as 16 and group 3 as
            // bit 2 of group_mask.
            var camera = new Lun11MDozorCameraViewModel(_proxy, 2);

            dozor.Enabled = true;
            camera.Enabled = true;
            camera.Zone1 = "17";
            camera.Group3 = true;
            camera.TimerDoPhoto = 30;

            Assert.Equal(1, Conf.DozorEnable);
            Assert.Equal(1, Conf.DozorConf[2].CameraSettings & 1);
            Assert.Equal(16, Conf.DozorConf[2].cameraEventSettings.zone_num[0]);
            Assert.Equal(1 << 2, Conf.DozorConf[2].cameraEventSettings.group_mask);
            Assert.Equal(30, Conf.DozorConf[2].timer_do_photo);
        }

        [Fact]
        public void SirensFireOutputsAndMrv8Pages_WriteKeyFobAcksTypesAndGroups()
        {
            var sirens = new Lun11MSirensViewModel(_proxy);
            var fire = new Lun11MFireViewModel(_proxy);
            var outs = new Lun11MOutsViewModel(_proxy);
            var mrv8 = new Lun11MMRV8ViewModel(_proxy);

            ((Lun11MSirenViewModel)sirens.Sirens[0]).SirenKeyFobAck = true;
            fire.DetectFire2 = true;
            // Outs[1] becomes a siren output, and its key fob acknowledgement sets bit 1 of
            // OutsAsSirenKeyFobAck.
            var output = (Lun11MOutViewModel)outs.Outs[1];
            output.Type = L.OutSirenPM_M2;
            output.OutsAsSirenKeyFobAck = true;
            // Enabling MRV8 sets bit 0x4000 of EnableMON. Below, Single throws unless exactly one
            // offered type equals the armed type once characters 1 and 2 are removed.
            mrv8.Enabled = true;
            // LUN-11M shows the LUN-11 output types with two spaces after their first character
            mrv8.Outs[2].Type = mrv8.Outs[2].Types.Single(type => type.Remove(1, 2) == L.OutArmed);
            mrv8.Outs[2].Group3 = true;

            Assert.Equal(1, Conf.SirenKeyFobAck);
            Assert.Equal(1, Conf.DetectFire2);
            Assert.Equal(1u << 1, Conf.OutsAsSirenKeyFobAck);
            Assert.Equal(0x4000u, Conf.EnableMON & 0x4000);
            Assert.Equal((byte)OutputType.Armed, Conf.Mrv8Configurations[2].Type);
            Assert.Equal(1 << 2, Conf.Mrv8Configurations[2].GroupMask);
        }

        [Fact]
        public void FtpAndAdditionalPages_WriteServerAndLun11MOptions()
        {
            var ftp = new Lun11MFtpSettingsViewModel(_proxy);
            var additional = new Lun11MAdditionalViewModel(_proxy);

            ftp.ServerName = "update.example";
            additional.EnableRemoteConfigUSB = true;
            additional.GSMJammingDetEnable = true;
            // DisableJammingSiren is stored inverted, so false on the page becomes 1. The signed
            // correction "-3" is stored as -3.
            additional.DisableJammingSiren = false;
            additional.SyncTimeCorrection = "-3";

            Assert.Equal("update.example", Conf.Ftp.ServerName);
            Assert.Equal(1, Conf.EnableRemoteConfigUSB);
            Assert.Equal(1, Conf.GSMJammingDetEnable);
            Assert.Equal(1, Conf.DisableJammingSiren);
            Assert.Equal(-3, Conf.TimeSyncCorrection);
        }
    }
}
