/*
 * Tests each LUN-19 settings page view model against a fresh Lun19ConfigurationProxy. A property
 * is set on the page, and the matching field of Configuration or AdditionalConfiguration is
 * checked, often in a converted form: minutes, zero-based indexes, bit masks or ASCII bytes. xUnit
 * creates a new class instance for each test, so no two tests share _proxy. The shared collection
 * name stops these tests from running alongside the other LUN-19 classes.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Enum;
using NorbeRex.Lun19.Model;
using NorbeRex.Lun19.ViewModel;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Lun19
{
    /// <summary>
    /// One test per LUN-19 settings page (related pages grouped): a setting changed through the page's view model
    /// lands in the configuration. The pages share static dictionaries, so they run serially.
    /// </summary>
    [Collection("Lun19 pages")]
    public class Lun19PageTests
    {
        private readonly Lun19ConfigurationProxy _proxy = new Lun19ConfigurationProxy();
        /// <summary>
        /// Shorthand for the main struct; it reads the proxy's current Configuration on every
        /// access.
        /// </summary>
        private Lun19Configuration Conf => _proxy.Configuration;

        [Fact]
        public void GroupsUsersAndSchedulePages_WriteDelaysUsersAndArmTimes()
        {
            var groups = new GroupsViewModel(_proxy);
            groups.Groups[1].ExitDelay = 60;
            groups.Groups[1].QuickArmEnabled = true;
            var users = new UsersConfigViewModel(new VariablesGglobal(), _proxy);
            // The password text is stored as a UInt32 built from its four ASCII bytes in order,
            // the way BitConverter reads them.
            users.Users[9].Password = "4321";
            users.Users[9].UserPhone = "+79001234567";
            // The group 2 right shows up as Attribute 2, which is bit 1, for the second group.
            users.Users[9].Group2Rigths = true;
            // NumGroup selects which group's schedule the page edits; 1 selects GroupSchedule[1].
            var varG = new VariablesGglobal { NumGroup = 1 };
            var schedule = new StageGroupsViewModel(varG, _proxy);
            // 07:45 is stored as minutes since midnight, 7 * 60 + 45 = 465, in slot 2 of timeArm.
            schedule.GroupStage[2].ArmTime = "07:45";

            Assert.Equal(60, Conf.Groups[1].ExitTimeout);
            Assert.Equal((byte)QuickAlarmConfig.QuickArmEnable, Conf.Groups[1].QuickAlarm);
            Assert.Equal(System.BitConverter.ToUInt32(new[] { (byte)'4', (byte)'3', (byte)'2', (byte)'1' }, 0),
                _proxy.AdditionalConfiguration.Users[9].Password);
            Assert.Equal("+79001234567", _proxy.AdditionalConfiguration.Users[9].UserPhone);
            Assert.Equal(2, _proxy.AdditionalConfiguration.Users[9].Attribute);
            Assert.Equal(7 * 60 + 45, Conf.GroupSchedule[1].timeArm[2]);
        }

        [Fact]
        public void ZonesPage_ShowsTheWiredZonesAfterTheRadioZonesAndWritesTypeGroupAndInfo()
        {
            var page = new ZonesViewModel(_proxy);
            // Zones[1] is the second wired zone, number 32, which the configuration keeps at index
            // 31.
            var zone = page.Zones[1];

            zone.Type = L.ZoneDelayed;
            // Group numbers on the page are one-based, so 2 is stored as 1.
            zone.Group = 2;
            zone.ZoneInfo = "Hall";

            // Only numbers 31 and 32 are listed; they follow the radio zones, which take the lower
            // numbers.
            Assert.Equal(new[] { 31, 32 }, page.Zones.Select(z => z.Number));
            Assert.Equal((byte)ZoneType.Delayed, Conf.Zones[31].ZoneType);
            Assert.Equal(1, Conf.Zones[31].Group);
            Assert.Equal("Hall", zone.ZoneInfo);
        }

        [Fact]
        public void RadioPages_WriteReceiverSensorsSirensAndOutputs()
        {
            var system = new WirelessSystemViewModel(_proxy);
            // The receiver chosen by its caption is stored as the matching WirelesRecieverTypeEnum
            // byte, and a RadioViewModel built later shows the same caption.
            system.Type = L.WirelesReciver_Crow;
            system.SensorAutoRestoreTout = 12;
            var radio = new RadioViewModel(_proxy);
            // Radio zone 3 is kept at WLSSensorConfig[2]; maximum sensitivity is the value 2 in
            // the two low bits of WlsConfig.
            new WirelesZoneViewModel(_proxy, 3).Sensivity = L.MaxSensivity;
            // A count of 2 clears bits 0 and 1 of enabledMask, leaving 0xFFFC, so a cleared bit
            // marks an enabled siren.
            var sirens = new WirelesSirensViewModel(_proxy) { WirelesSirensCount = "2" };
            // Ids are typed as hex digits: 00ABCDEF becomes 0x00ABCDEF in wid[1].
            sirens.WirelesSirens[1].WirelesSirenId = "00ABCDEF";
            var outputs = new WirelessOutputsViewModel(_proxy) { WirelesOutputsCount = "1" };
            outputs.WirelesOutputs[0].WirelessOutputId = "00123456";

            Assert.Equal((byte)WirelesRecieverTypeEnum.Crow, Conf.Radio.WirelessZonesRecieverType);
            // The test never sets SensorLostTout, yet it expects 10 once the receiver and the
            // restore timeout are written.
            Assert.Equal(10, Conf.Radio.SensorLostTout);
            Assert.Equal(12, Conf.Radio.SensorAutoRestoreTout);
            Assert.Equal(L.WirelesReciver_Crow, radio.Type);
            Assert.Equal(2, Conf.WLSSensorConfig[2].WlsConfig & 3);
            Assert.Equal(0xFFFC, Conf.WirelessSirens.enabledMask);
            Assert.Equal(0x00ABCDEFu, Conf.WirelessSirens.wid[1]);
            Assert.Equal(0x00123456u, Conf.WrlsOuts[0].wid);
        }

        [Fact]
        public void PcnPage_WritesObjectNumberTypeModePrioritiesTestsAndBalance()
        {
            // The second argument supplies the IMEI that ReadImei stores in Imei.
            var page = new PCNViewModel(_proxy, () => "356938035643809");

            // The object number is stored as its four ASCII digits.
            page.PanelId = "0421";
            page.PcnType = L.Ritm;
            page.RitmPassword = "secret";
            page.DualPath = true;
            // With LAN/Wi-Fi first and SIM2 second, ChannelPriority becomes {2, 1, 3, 3}:
            // LAN/Wi-Fi is code 2, SIM2 is code 1 and an unused place is code 3.
            page.FirstChannelPriority = L.Pcn_LanWifi;
            page.SecondChannelPriority = L.Pcn_SIM2;
            // GPRS and LAN/Wi-Fi periods are entered in minutes and stored in seconds. GPRS 3
            // becomes 180 in both SIM entries and LAN/Wi-Fi 5 becomes 300, while the voice period
            // of 60 is stored unchanged.
            page.GprsTestPeriod = 3;
            page.VoiceTestPeriod = 60;
            page.LanWifiTestPeriod = 5;
            page.LowerLimitBalance = 50;
            // ReadImei returns a task, and waiting on it lets Imei settle before the assertions
            // run.
            page.ReadImei().Wait();

            Assert.Equal(new[] { (byte)'0', (byte)'4', (byte)'2', (byte)'1' }, Conf.ArcConfiguration.PanelId);
            Assert.Equal((byte)PCN_Types_Enum.Ritm, Conf.ArcConfiguration.PCN_Type);
            Assert.Equal("secret", System.Text.Encoding.ASCII.GetString(Conf.ArcConfiguration.ritmPass, 0, 6));
            Assert.Equal((byte)WorkModeStructEnum.ModeDUALPATH, Conf.ArcConfiguration.WorkMode);
            Assert.Equal(new byte[] { 2, 1, 3, 3 }, Conf.ArcConfiguration.ChannelPriority);
            Assert.Equal(new uint[] { 180, 180 }, Conf.ArcConfiguration.GPRS_TestTout);
            Assert.Equal(new uint[] { 60, 60 }, Conf.ArcConfiguration.VoiceCSD_TestTout);
            Assert.Equal(300u, Conf.ArcConfiguration.LAN_Wifi_TestTout);
            Assert.Equal(50u, Conf.LowerLimitBalance);
            Assert.Equal("356938035643809", page.Imei);
            Assert.True(page.IsChangedFirstChannelPriority);
        }

        [Fact]
        public void SimGprsAndVoicePages_WriteSimModeApnAndPcnNumbers()
        {
            var operators = new ObservableCollection<OperatorViewModel>();
            // Page index 1 is the second SIM. Enabled is bit 0 of its WorkType, and Balance fills
            // CheckBalansCmd[1].
            var sim = new SimViewModel(_proxy, 1) { Enabled = true, Balance = "*100#" };
            // FirstPort is the port of SocketConfiguration[0]; an empty operator list is enough
            // for these setters.
            var gprs = new GprsViewModel(_proxy, 1, operators) { Enabled = true, APN = "internet.example", FirstPort = 5049 };
            var voice = new CSDVoiceViewModel(_proxy, 1, operators) { FirstPCNOrlan = "84951234567", CountAttempts = 4 };

            Assert.Equal(1, Conf.Sims[1].WorkType & 1);
            Assert.Equal("*100#", Conf.CheckBalansCmd[1].NumberForDial);
            Assert.Equal(1, Conf.Sims[1].GprsConfiguration.WorkSettings & 1);
            Assert.Equal("internet.example", Conf.Sims[1].GprsConfiguration.APN);
            Assert.Equal(5049, Conf.Sims[1].GprsConfiguration.SocketConfiguration[0].Port);
            Assert.Equal("84951234567", Conf.Sims[1].VoiceCsdConfiguration.uDialNumb[0].NumberForDial);
            Assert.Equal(4, Conf.Sims[1].VoiceCsdConfiguration.Atempt_count);
        }

        [Fact]
        public void LanWifiAndSmsPages_WriteNetworkAndSmsRecipients()
        {
            // Here FirstPort is a string, and 5050 is parsed into the first socket's port. DHCP
            // becomes DHCP_Enable 1.
            var lan = new LanWIFIViewModel(_proxy, 1, new ObservableCollection<OperatorViewModel>())
            {
                SelfIP = "192.168.1.20", FirstPort = "5050", DHCP = true
            };
            var sms = new SMSConfigsViewModel(_proxy);
            // Enabling recipient 2 sets bit 2 of EnableNumbers, which is the value 4.
            sms.SmsRecipients[2].Enabled = true;
            sms.SmsRecipients[2].PhoneNumber = "+79007654321";
            sms.SendZoneAlarm = true;

            Assert.Equal("192.168.1.20", Conf.LanWifi.StaticIP);
            Assert.Equal(5050, Conf.LanWifi.SocketConfiguration[0].Port);
            Assert.Equal(1, Conf.LanWifi.DHCP_Enable);
            Assert.Equal(1 << 2, Conf.SMSConfiguration.EnableNumbers);
            Assert.Equal("+79007654321", Conf.SMSConfiguration.Phone_numbers[2].NumberForDial);
            Assert.Equal((uint)SMSEventsEnum.Zone_alarm, Conf.SMSConfiguration.FilterSet[0] & (uint)SMSEventsEnum.Zone_alarm); // one filter for all numbers
        }

        [Fact]
        public void OutputsRemotePagesAndAdditional_WriteTheirSettings()
        {
            var outs = new OutsViewModel(_proxy);
            // The output type caption maps to its OutTypeEnum byte, and TimeOut 30 goes to Tout as
            // it is.
            outs.Outs[1].Type = L.PM_PCN;
            outs.Outs[1].TimeOut = 30;
            // No reference to this page is kept; its setters write the server and port straight
            // into RemoteUpdate.
            new RemoteUpdateViewModel(_proxy) { ServerName = "update.example", Port = 2121 };
            var remote = new RemoteConfigsViewModel(_proxy).RemoteConfig[2];
            remote.Enabled = true;
            remote.PhoneNumber = "+79001112233";
            // The second phone number is stored in CMDNumber[1], and enabling the entry sets
            // WorkMode 1.
            remote.SecondPhoneNumber = "+79004445566";
            // SecureTimeout 180 is stored in SecureAlarmSiren.
            var additional = new CommonConfigViewModel(_proxy) { MasterPassword = "9876", SecureTimeout = 180 };

            Assert.Equal((byte)OutTypeEnum.PM_PCN, Conf.Outs[1].OutType);
            Assert.Equal(30, Conf.Outs[1].Tout);
            Assert.Equal("update.example", Conf.RemoteUpdate.Server);
            Assert.Equal(2121, Conf.RemoteUpdate.port);
            Assert.Equal(1, Conf.NewRemoteConfigurations[2].WorkMode);
            Assert.Equal("+79001112233", remote.PhoneNumber);
            Assert.Equal("+79004445566", remote.SecondPhoneNumber);
            Assert.Equal("+79004445566", Conf.NewRemoteConfigurations[2].CMDNumber[1].NumberForDial);
            Assert.Equal("9876", additional.MasterPassword);
            Assert.Equal(180, Conf.SecureAlarmSiren);
        }
    }
}
