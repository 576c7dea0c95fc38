/*
 * Tests each LUN-23 settings page view model on a fresh proxy per test. Setting page properties
 * must write the matching fields, masks and encoded values of Configuration or
 * AdditionalConfiguration. The group page's key reader runs a command, and the test polls for its
 * result. The PCN page's IMEI reader returns a task that the test waits on.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using Configurator.CommonViewModel;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.ViewModel;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Lun23
{
    /// <summary>
    /// One test per LUN-23 settings page: a setting changed through the page's view model lands in the configuration.
    /// The pages share static state (ZoneViewModel's type dictionaries, PCNViewModel.ChannelTypes), so they run serially.
    /// </summary>
    [Collection("Lun23 pages")]
    public class Lun23PageTests
    {
        private readonly Lun23ConfigurationProxy _proxy = new Lun23ConfigurationProxy();
        private Lun23Configuration Conf => _proxy.Configuration;

        [Fact]
        public void GroupsPage_WritesDelaysPasswordsUserCodesPhonesAndPcnDisarming()
        {
            // The last argument is the key reader; it is null here because no key is read.
            var page = new GroupsViewModel(new VariablesGglobal(), _proxy, null);
            var group2 = page.Groups[1];

            group2.Enabled = true;
            group2.EntryDelay = 30;
            group2.ExitDelay = 45;
            // Admin password 1234 is stored in KeyboardPass[1] as an Int32 of its ASCII bytes.
            group2.AdminPassword = "1234";
            // Remote disarming for group index 1 sets bit 1 of enableDisarmingFromPCN, which is
            // 0x02.
            group2.PermitDistanseOpen = true;
            group2.Keys[0].UserCode = "5678";
            // The forced code of key 0 lands at UserPasswords[16] of that group, again as ASCII
            // bytes.
            group2.Keys[0].ForceUserCode = "9999";
            // The phone digits are stored as a number, 79001234567, in GroupPhoneNumbers[6].
            group2.UserMobilePhone[6].MobilePhone = "79001234567";

            Assert.Equal(1, Conf.Groups[1].enable & 1);
            Assert.Equal(30u, Conf.Groups[1].EntryTimeout);
            Assert.Equal(45u, Conf.Groups[1].ExitTimeout);
            Assert.Equal(BitConverter.ToInt32(new[] { (byte)'1', (byte)'2', (byte)'3', (byte)'4' }, 0),
                _proxy.AdditionalConfiguration.KeyboardPass[1].AdminPassword);
            Assert.Equal(0x02, Conf.enableDisarmingFromPCN);
            Assert.Equal("5678", group2.Keys[0].UserCode);
            Assert.Equal(BitConverter.ToUInt32(new[] { (byte)'9', (byte)'9', (byte)'9', (byte)'9' }, 0),
                _proxy.AdditionalConfiguration.KeyboardPass[1].UserPasswords[16]);
            Assert.Equal(79001234567UL, _proxy.AdditionalConfiguration.GroupPass[1].GroupPhoneNumbers[6]);
        }

        [Fact]
        public void GroupsPage_ReadKeyStoresTheKeyTheDeviceReturns()
        {
            // The reader returns 0x00C0FFEE for every read, and the command stores it in
            // IButtonKeys[3] of group 0.
            var page = new GroupsViewModel(new VariablesGglobal(), _proxy, () => 0x00C0FFEEu);
            var key = page.Groups[0].Keys[3];

            key.ReadKey.Command.Execute(null);
            // The test polls ButtonKey every 20 ms for up to 250 tries, about 5 seconds, until it
            // shows the value in hex without its leading zeros.
            for (int i = 0; i < 250 && key.ButtonKey != "C0FFEE"; i++)
                Thread.Sleep(20);

            Assert.Equal(0x00C0FFEEu, _proxy.AdditionalConfiguration.GroupPass[0].IButtonKeys[3]);
        }

        [Fact]
        public void ZonesPage_WritesTypeLineGroupBypassAndName()
        {
            var page = new ZonesViewModel(_proxy);
            var zone = page.Zones[1];

            // The delayed type is 0x02 in the low nibble of ZoneType.
            zone.Type = L.ZoneDelayed;
            // Moving the zone to group 2 clears bit 1 of group 0's ZonesMask and sets it in group
            // 1's; the stored Group is the zero-based 1.
            zone.Group = 2;
            zone.Line = L.LineEOL;
            zone.ArmReadyBypass = true;
            zone.TextSms = "Door";

            // The page lists five zones.
            Assert.Equal(5, page.Zones.Count);
            Assert.Equal(0x02, Conf.Zones[1].ZoneType & 0x0F);
            Assert.Equal(1, Conf.Zones[1].Group);
            Assert.Equal(0u, Conf.Groups[0].ZonesMask[0] & 0x2);
            Assert.Equal(0x2u, Conf.Groups[1].ZonesMask[0] & 0x2);
            Assert.Equal(0x02, Conf.Zones[1].Line.Type);
            Assert.Equal(0x2u, Conf.ArmReadyBypassZoneMask);
            Assert.Equal("Door", Conf.zone_name[1].Text);
        }

        [Fact]
        public void LindsPage_EnablesBusDevicesTheirTypeAndGroup()
        {
            var page = new LindsViewModel(_proxy);
            var sensor = page.Linds[1];   // address module #2
            var keypad = page.Linds[5];   // LIND #2

            sensor.Enabled = true;
            keypad.Enabled = true;
            // The keypad type Keypad + 2 is stored as TanDevice[1] = 1.
            keypad.Type = L.Keypad + 2;
            keypad.Group = "1+2";
            page.CheckLindNotifSound = true;

            // Address module 2 and LIND 2 set bits 2 and 9 of EnableTAN. The module also sets bit
            // 2 of EnableMiniExtender, and the keypad sets bit 1 of EnableLind.
            Assert.Equal((1u << 2) | (1u << 9), Conf.EnableTAN);
            Assert.Equal(1u << 2, Conf.EnableMiniExtender);
            Assert.Equal(0x2u, Conf.EnableLind & 0x2);
            Assert.Equal(1, Conf.TanDevice[1]);
            Assert.Equal(2, Conf.LindGroups[1]);
            Assert.Equal(1, Conf.TroublesSoundLind9MEnabled);
            // BusEnabled is expected to be false after these changes.
            Assert.False(page.BusEnabled);
        }

        [Fact]
        public void CommunicationPages_PcnSimGprsAndVoiceWriteTheirSim()
        {
            var operators = new ObservableCollection<OperatorViewModel>();
            var pcn = new PCNViewModel(_proxy, () => "356938035643809");
            var sim2 = new SimViewModel(_proxy, 1);
            var gprs2 = new GprsViewModel(_proxy, 1, operators);
            var voice2 = new VoiceViewModel(_proxy, 1, operators);

            // SIM2 first and an empty second place give ChannelPrior {1, 2, 2}, so here code 2
            // marks an unused place.
            pcn.FirstChannelPriority = L.Pcn_SIM2;
            pcn.SecondChannelPriority = L.Pcn_Dummy;
            pcn.PcnType = "SurGard";
            // 5 minutes is stored as 300 seconds in both SIMs.
            pcn.GprsTestPeriod = 5;
            pcn.KeepConnection = true;
            pcn.ReadImei().Wait();
            // Roaming on the second SIM sets bit 1 next to its enable bit 0, so its GSMSettings &
            // 3 is 3; the first SIM's bit 0 is expected to be clear.
            sim2.Roaming = true;
            sim2.Balance = "*100#";
            gprs2.APN = "internet";
            voice2.Enabled = true;
            // The number is stored with a trailing semicolon.
            voice2.FirstPCNOrlan = "+79001112233";
            // The modem DTMF type is the value 2 in bits 3 and 4 of WorkSettings.
            voice2.DTMFType = L.DTMFModem;

            Assert.Equal(new byte[] { 1, 2, 2 }, Conf.ChannelPrior);
            Assert.Equal(0, Conf.Sims[0].GSMSettings & 1);
            Assert.Equal(0x3, Conf.Sims[1].GSMSettings & 0x3);
            Assert.Equal(2, Conf.PCN_Type);
            Assert.Equal(300u, Conf.Sims[0].GPRS.TestTimeout);
            Assert.Equal(300u, Conf.Sims[1].GPRS.TestTimeout);
            Assert.Equal(1, Conf.keepConnection);
            Assert.Equal("356938035643809", pcn.Imei);
            Assert.Equal("*100#", Conf.SmsConfig.CheckBalansCmd[1].NumberForDial);
            Assert.Equal("internet", Conf.Sims[1].GPRS.Apn.Name);
            Assert.Equal("+79001112233;", Conf.Sims[1].Voice.FirstPCNOrlan);
            Assert.Equal(1, Conf.Sims[1].Voice.WorkSettings & 1);
            Assert.Equal(2 << 3, Conf.Sims[1].Voice.WorkSettings & 0x18);
        }

        [Fact]
        public void SmsPage_SwitchesSmsModeAndWritesRecipients()
        {
            var page = new SmssViewModel(_proxy);

            // Enabling SMS sets WorkMode 1, and enabling recipient 2 sets bit 2 of
            // PhoneEnableBits.
            page.Enabled = true;
            page.SmsRecipients[2].PhoneNumber = "+79005556677";
            page.SmsRecipients[2].Enabled = true;

            Assert.Equal(1, Conf.WorkMode);
            Assert.Equal("+79005556677", Conf.SmsConfig.Phone_numbers[2].NumberForDial);
            Assert.Equal(1 << 2, Conf.SmsConfig.PhoneEnableBits & (1 << 2));
        }

        [Fact]
        public void FireOutsFtpAndAdditionalPages_WriteTheirSettings()
        {
            var fire = new FireViewModel(_proxy);
            var outs = new OutsViewModel(_proxy);
            var ftp = new FtpSettingsViewModel(_proxy);
            var additional = new AdditionalViewModel(_proxy);

            fire.ResetTimeout = 12;
            fire.DetectFire2 = true;
            // The fire output caption is stored as type 7.
            outs.Outs[1].Type = L.OutFire;
            ftp.ServerName = "update.example";
            ftp.Port = 2121;
            additional.MasterPassword = "4321";
            // SecureTimeout 90 goes to SirenTimeouts.Secure.
            additional.SecureTimeout = 90;
            // The SNTP server is kept as a char array padded with NULs, which is why the assertion
            // trims them off.
            additional.SntpIp = "pool.ntp.org";

            Assert.Equal(12, Conf.FireConfig.ResetTimeout);
            Assert.Equal(1, Conf.DetectFire2);
            Assert.Equal(7, Conf.Outs[1].Type);
            Assert.Equal("update.example", Conf.Ftp.ServerName);
            Assert.Equal(2121, Conf.Ftp.Port);
            Assert.Equal(BitConverter.ToUInt32(new[] { (byte)'4', (byte)'3', (byte)'2', (byte)'1' }, 0), Conf.MasterPassword);
            Assert.Equal(90, Conf.SirenTimeouts.Secure);
            Assert.Equal("pool.ntp.org", new string(Conf.SntpServer).TrimEnd('\0'));
        }
    }
}
