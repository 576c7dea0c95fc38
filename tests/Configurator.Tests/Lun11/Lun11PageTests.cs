/*
 * Drives LUN-11 settings page view models against one configuration proxy and reads back the raw
 * Configuration and AdditionalConfiguration fields they write. xUnit creates a new instance per
 * test, so each test starts from a fresh default proxy. The assertions show recurring encodings.
 * Numbers the user sees are stored zero-based, so group 3 becomes index 2. Counts become bit masks
 * with one bit per item, so a count of 2 becomes 3. Text passwords become their ASCII bytes.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Lun11
{
    /// <summary>
    /// One test per LUN-11 settings page: a setting changed through the page's view model lands in the configuration.
    /// The pages share static state (ZonesViewModel._extendersCount, the static type dictionaries), so they run serially.
    /// </summary>
    [Collection("Lun11 pages")]
    public class Lun11PageTests
    {
        /// <summary>
        /// This is a new proxy for every test, because xUnit constructs the class once per test.
        /// </summary>
        private readonly Lun11ConfigurationProxy _proxy = new Lun11ConfigurationProxy();
        private Lun11Configuration Conf => _proxy.Configuration;

        [Fact]
        public void GroupsPage_WritesTypeDelaysPasswordsUserCodesPhonesAndMasterGroups()
        {
            // The second argument is the key-reading function used in the next test. It is null
            // here because no key is read.
            var page = new GroupsViewModel(_proxy, null);
            var group1 = page.Groups[0];
            var group3 = page.Groups[2];

            group3.Type = L.GroupLogicUsual;
            group3.EntryDelay = 30;
            group3.AdminPassword = "1234";
            group3.Keys[0].UserCode = "5678";
            group3.UserMobilePhone[6].MobilePhone = "79001234567";
            group1.Type = L.GroupLogicAnd;
            group1.MasterGroups[2].Enabled = true;

            Assert.Equal((byte)GroupType.Usual, Conf.Groups[2].GroupType);
            Assert.Equal(30u, Conf.Groups[2].EntryTimeout);
            Assert.Equal("1234", group3.AdminPassword);
            // "1234" is stored as its four ASCII bytes read by BitConverter as an Int32
            // (0x34333231 on a little-endian machine), while the page shows the text again.
            Assert.Equal(BitConverter.ToInt32(new[] { (byte)'1', (byte)'2', (byte)'3', (byte)'4' }, 0),
                _proxy.AdditionalConfiguration.GroupPasswords[2].AdminPassword);
            Assert.Equal("5678", group3.Keys[0].UserCode);
            // The phone text is stored as a number in slot 6 of the group's phone list.
            Assert.Equal(79001234567UL, _proxy.AdditionalConfiguration.GroupPasswords[2].GroupPhoneNumbers[6]);
            // Enabling MasterGroups[2] on group 1 sets bit 2 of that group's MasterGroupMask.
            Assert.Equal(1 << 2, Conf.Groups[0].MasterGroupMask);
            Assert.Equal(0, Conf.Groups[2].GroupDepended);
        }

        [Fact]
        public void GroupsPage_ReadKeyStoresTheKeyTheDeviceReturns()
        {
            // The stub stands in for the device and always returns 0x00C0FFEE.
            var page = new GroupsViewModel(_proxy, () => 0x00C0FFEEu);
            var key = page.Groups[1].Keys[3];

            // The command may complete after Execute returns, so the loop polls ButtonKey up to
            // 250 times 20 ms apart (about 5 s) until it is not empty.
            key.ReadKey.Command.Execute(null);
            for (int i = 0; i < 250 && key.ButtonKey == string.Empty; i++)
                Thread.Sleep(20);

            // The key is shown as hex text "C0FFEE" and stored unchanged in IButtonKeys[3] of
            // group index 1.
            Assert.Equal("C0FFEE", key.ButtonKey);
            Assert.Equal(0x00C0FFEEu, _proxy.AdditionalConfiguration.GroupPasswords[1].IButtonKeys[3]);
        }

        [Fact]
        public void ZonesPage_ExtenderZonesFollowTheExtenderCountAndWriteTypeLineAndGroup()
        {
            var page = new ZonesViewModel(_proxy);

            // An extender count of 1 makes the zone list 18 long and sets EnableExtender to 1 and
            // EnableMON to 2, which is bit 1.
            page.ExtendersCount = "1";
            var zone = page.Zones[8];
            zone.Type = L.ZoneFire;
            zone.Group = 3;

            Assert.Equal(18, page.Zones.Count);
            Assert.DoesNotContain(L.KeyboardZone, page.Zones[0].Lines);
            Assert.Equal(1, Conf.EnableExtender);
            Assert.Equal(2u, Conf.EnableMON);
            Assert.Equal((byte)ZoneType.Fire, Conf.Zones[8].ZoneType);
            Assert.Equal(L.LineNormalOpen2EOL, zone.Line);
            // A fire zone gets the normal-open 2EOL line, written as levels 1410, 2400 and 2665.
            Assert.Equal(new ushort[] { 1410, 2400, 2665 }, Conf.Zones[8].Line.Level);
            Assert.Equal(2, Conf.Zones[8].Group);
            // Zone index 8 becomes bit 8 of ZonesMask[0] in group index 2, and that group's
            // ExtendersMask becomes 1.
            Assert.Equal(1u << 8, Conf.Groups[2].ZonesMask[0] & (1u << 8));
            Assert.Equal(1, Conf.Groups[2].ExtendersMask);
        }

        [Fact]
        public void RadioZonesPage_WritesReceiverCountSensorTypeAndGroup()
        {
            var page = new WirelesZonesViewModel(_proxy);

            // The ViSonic receiver is stored as type 1. A zone count of 2 becomes
            // EnableWirelesZones[0] = 3, one bit per zone.
            page.ReciverType = L.WirelesReciver_ViSonic;
            page.WirelesZonesCount = "2";
            var zone = page.WirelesZones[0];
            zone.WirelesZoneID = "00ABCDEF";
            zone.Type = L.ZoneDelayed;
            zone.Group = 4;

            Assert.Equal(1, Conf.WirelessZonesRecieverType);
            Assert.Equal(3, Conf.EnableWirelesZones[0]);
            Assert.Equal(2, page.WirelesZones.Count);
            // The hex ID text parses to 0x00ABCDEF. Slot 2, beyond the count, keeps uint.MaxValue.
            Assert.Equal(0x00ABCDEFu, Conf.WirelessZones[0].SensorId);
            Assert.Equal(uint.MaxValue, Conf.WirelessZones[2].SensorId);
            // The zone type sits in the low four bits of ZoneTypeAndSilentAndKeyFob.
            Assert.Equal((byte)ZoneType.Delayed, Conf.WirelessZones[0].ZoneTypeAndSilentAndKeyFob & 0x0F);
            Assert.Equal(3, Conf.WirelessZones[0].Group);
            // Radio zone 0 is zone bit 144 overall, so it lands in ZonesMask[144/32 = 4] at bit
            // 144%32 = 16 of group index 3.
            Assert.NotEqual(0u, Conf.Groups[3].ZonesMask[144 / 32] & (1u << (144 % 32)));
        }

        [Fact]
        public void KeyboardsPage_WritesCountGroupsAndKeyboardZones()
        {
            var page = new KeyboardsViewModel(_proxy);

            // A count of 2 gives EnableKeyboard 3 and sets EnableMON bits 16 and 17. The second
            // keyboard zone is numbered 130.
            page.KeyboardsCount = "2";
            page.Keyboards[1].Group2 = true;

            Assert.Equal(3, Conf.EnableKeyboard);
            Assert.Equal(2, page.Zones.Count);
            Assert.Equal(130, page.Zones[1].Number);
            Assert.Equal(3u << 16, Conf.EnableMON & (3u << 16));
            // Group2 on keyboard index 1 sets bit 1 (group index 1) in KeyboardGroupMask[1] and
            // bit 1 (keyboard index 1) in Groups[1].KeyboardsMask.
            Assert.Equal(1 << 1, Conf.KeyboardGroupMask[1]);
            Assert.Equal(1 << 1, Conf.Groups[1].KeyboardsMask);
        }

        [Fact]
        public void LindPage_WritesCountAndGroupOfEachLind()
        {
            var page = new LindsViewModel(_proxy);

            // A count of 2 gives EnableLind 3 and sets EnableTAN bits 8 and 9. Group "5" is stored
            // as 4, and lind index 1 becomes bit 1 of that group's LindsMask.
            page.LindsCount = "2";
            page.Linds[1].Group = "5";

            Assert.Equal(3u, Conf.EnableLind);
            Assert.Equal(4, Conf.LindGroups[1]);
            Assert.Equal(1u << 1, Conf.Groups[4].LindsMask);
            Assert.Equal(3u << 8, Conf.EnableTAN);
        }

        [Fact]
        public void PcnPage_WritesPrioritiesTestPeriodsAndPanelId()
        {
            var page = new PCNViewModel(_proxy);

            page.FirstChannelPriority = L.Pcn_LanCom;
            page.GprsTestPeriod = 10;
            page.PanelId = "123456";

            // Putting LanCom first also enables Lancom and sets EnableMON bit 15 (0x8000).
            Assert.Equal((byte)ChannelTypesEnum.LanCom, Conf.ChannelPrior[0]);
            Assert.Equal(1, Conf.Lancom.Enable);
            Assert.Equal(0x8000u, Conf.EnableMON & 0x8000);
            // A test period of 10 is stored as 600, ten times 60, in both SIM entries.
            Assert.Equal(600u, Conf.Sims[0].GPRS.TestTimeout);
            Assert.Equal(600u, Conf.Sims[1].GPRS.TestTimeout);
            Assert.Equal("123456", page.PanelId);
        }

        [Fact]
        public void SimAndChannelPages_WriteSimGprsCsdAndVoiceSettings()
        {
            // (the operator-template command catches errors with a MessageBox, which Mono cannot compile)
            var operators = new ObservableCollection<OperatorViewModel> { new OperatorViewModel { Name = "Op" } };
            // All four view models use SIM index 1 and the same operators list, so their values
            // land in Sims[1].
            var sim = new SimViewModel(_proxy, 1);
            var gprs = new GprsViewModel(_proxy, 1, operators);
            var csd = new CSDViewModel(_proxy, 1, operators);
            var voice = new VoiceViewModel(_proxy, 1, operators);

            sim.Enabled = true;
            sim.Roaming = true;
            gprs.Enabled = true;
            gprs.APN = "internet.op";
            gprs.FirstIP = "10.0.0.1";
            gprs.FirstPort = "5000";
            gprs.NetworkType2 = true;
            csd.CSDFirstPCNOrlan = "0123";
            voice.FirstPCNOrlan = "4567";
            voice.CountAttempts = 3;

            // Enabled and Roaming together set the two low bits of GSMSettings.
            Assert.Equal(3, Conf.Sims[1].GSMSettings & 3);
            Assert.Equal(1, Conf.Sims[1].GPRS.WorkSettings & 1);
            Assert.Equal("internet.op", Conf.Sims[1].GPRS.Apn.Name);
            Assert.Equal("10.0.0.1", Conf.Sims[1].Sockets[0].IP);
            Assert.Equal("5000", Conf.Sims[1].Sockets[0].Port);
            // Protocol reads "TCP" after NetworkType2 is set. The test never assigns the protocol
            // directly.
            Assert.Equal("TCP", Conf.Sims[1].Sockets[0].Protocol);
            Assert.Equal("0123", Conf.Sims[1].CSD.FirstPCNOrlan);
            // The voice number is stored with a trailing ';'.
            Assert.Equal("4567;", Conf.Sims[1].Voice.FirstPCNOrlan);
            Assert.Equal(3, Conf.Sims[1].Voice.AttemptCount);
        }

        [Fact]
        public void LanComPage_WritesEnableAddressesAndPorts()
        {
            var page = new LanComViewModel(_proxy, 1, new ObservableCollection<OperatorViewModel>());

            page.Enabled = true;
            page.DHCP = false;
            page.SelfIP = "192.168.1.10";
            page.FirstIP = "10.1.2.3";
            page.FirstPort = "7000";

            Assert.Equal(1, Conf.Lancom.Enable);
            Assert.Equal(0x8000u, Conf.EnableMON & 0x8000);
            // Dotted address text is stored as four bytes, and the port text as the number 7000.
            Assert.Equal(new byte[] { 192, 168, 1, 10 }, Conf.Lancom.IPAddres);
            Assert.Equal(new byte[] { 10, 1, 2, 3 }, Conf.Lancom.PCN1_IP);
            Assert.Equal(7000, Conf.Lancom.PCN1_Port);
            Assert.False(page.DHCP);
        }

        [Fact]
        public void SirensFireAndOutputsPages_WriteTimeoutsFlagsTypesAndGroups()
        {
            var sirens = new SirensViewModel(_proxy);
            var fire = new FireViewModel(_proxy);
            var outs = new OutsViewModel(_proxy);

            sirens.SecureTimeout = 120;
            sirens.Sirens[0].Group2 = true;
            fire.DoubleAlarm = true;
            fire.WaitForSecondAlarmTimeout = 90;
            outs.Outs[3].Type = L.OutArmed;
            outs.Outs[3].Group3 = true;

            // The default configuration gives one siren and four outputs.
            Assert.Equal(1, sirens.Sirens.Count);
            Assert.Equal(4, outs.Outs.Count);
            Assert.Equal(120, Conf.SirenTimeouts.Secure);
            // Group2 on siren 0 sets bit 0 (siren index 0) of Groups[1].SirenMask. DoubleAlarm
            // sets bit 0 of FireSettings.
            Assert.Equal(1, Conf.Groups[1].SirenMask);
            Assert.Equal(1, Conf.FireConfig.FireSettings & 1);
            Assert.Equal(90, Conf.FireConfig.WaitForSecondAlarmTimeout);
            Assert.Equal((byte)OutputType.Armed, Conf.Outs[3].Type);
            // Group3 on output 3 sets bit 2 of that output's GroupMask.
            Assert.Equal(1 << 2, Conf.Outs[3].GroupMask);
        }

        [Fact]
        public void FtpAndAdditionalPages_WriteServerMasterPasswordAndRemoteConfig()
        {
            var ftp = new FtpSettingsViewModel(_proxy);
            var additional = new AdditionalViewModel(_proxy);

            ftp.ServerName = "update.example";
            ftp.Port = 2121;
            additional.MasterPassword = "9876";
            additional.EnableRemoteConfig = true;

            Assert.Equal("update.example", Conf.Ftp.ServerName);
            Assert.Equal(2121, Conf.Ftp.Port);
            // The master password is stored the same way as group admin passwords: its four ASCII
            // bytes read by BitConverter. The page shows "9876" again.
            Assert.Equal(BitConverter.ToUInt32(new[] { (byte)'9', (byte)'8', (byte)'7', (byte)'6' }, 0), Conf.MasterPassword);
            Assert.Equal("9876", additional.MasterPassword);
            Assert.Equal(1, Conf.EnableRemoteConfig);
        }
    }
}
