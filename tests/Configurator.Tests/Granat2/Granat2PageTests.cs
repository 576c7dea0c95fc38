/*
 * Exercises each GT Panel settings page view model by setting its properties and reading the
 * Granat2Configuration that the proxy holds. Every page is built on the same _proxy and, where
 * needed, _varG, and writes straight into it, so Conf shows the effect right after each setter
 * without any save step. xUnit creates a new class instance for each fact, so each test starts
 * from a default proxy.
 */
using System.Linq;
using Configurator.Services.RemoteReadKey;
using NorbeRex.Granat2.Model;
using NorbeRex.Granat2.Model.Enums;
using NorbeRex.Granat2.ViewModel;
using RabbitConfig;
using Stubs.RabbitCloud;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Granat2
{
    /// <summary>
    /// One test per GT Panel settings page (related pages together): a setting changed through the page's
    /// view model lands in the configuration the device view model packs.
    /// </summary>
    public class Granat2PageTests
    {
        private readonly Granat2ConfigurationProxy _proxy = new Granat2ConfigurationProxy();
        private readonly VariablesGglobal _varG = new VariablesGglobal();
        /// <summary>
        /// Read live on every access, so assertions see the values the pages have just written.
        /// </summary>
        private Granat2Configuration Conf => _proxy.Configuration;

        [Fact]
        public void GroupsPage_WritesTypeDelaysAndDisarmingFromPcn()
        {
            // Groups are indexed from 0: Groups[2] is the third group, and its flags in shared
            // masks use bit 2.
            var page = new GroupsViewModel(_proxy, null);
            var group = page.Groups[2];

            group.Type = L.GroupLogicUsual;
            group.EntryDelay = 30;
            group.ExitDelay = 60;
            // Permitting disarm from the monitoring station sets this group's bit in
            // enableDisarmingFromPCN: 1 << 2 = 4 for the third group.
            group.PermitDistanseOpen = true;

            Assert.Equal(32, page.Groups.Count);
            Assert.Equal((byte)GroupType.Usually, Conf.Groups[2].enable);
            Assert.Equal(30u, Conf.Groups[2].EntryTimeout);
            Assert.Equal(60u, Conf.Groups[2].ExitTimeout);
            Assert.Equal(1u << 2, Conf.Common.enableDisarmingFromPCN);
            // The IsChanged flags compare against the original values, so all three turn true
            // after these edits.
            Assert.True(group.IsChangedType && group.IsChangedEntryDelay && group.IsChangedDisarmGroupMask);
        }

        [Fact]
        public void SchedulePage_WritesArmTimeDaysAndScheduleModeOfTheSelectedGroup()
        {
            var page = new StageGroupsViewModel(_varG, _proxy);

            // The page edits the schedule of the group chosen by SelectIndTab, and the GroupStage
            // rows index entries within that schedule.
            page.SelectIndTab = 3;
            page.GroupStage[0].ArmTime = "07:30";
            page.GroupStage[6].ArmScheduleDisable = true;
            page.ScheduleModeGroup = true;

            // Times are stored as minutes after midnight: "07:30" gives 7 * 60 + 30 = 450.
            // armDisable gets bit 6 (64) for row 6, and scheduleMode gets bit 3 (8) for group 3.
            // Group 0's schedule stays 0, which shows that edits go only to the selected group.
            Assert.Equal(7 * 60 + 30, Conf.GroupSchedule[3].timeArm[0]);
            Assert.Equal(1 << 6, Conf.GroupSchedule[3].armDisable);
            Assert.Equal(1u << 3, Conf.scheduleMode);
            Assert.Equal(0, Conf.GroupSchedule[0].timeArm[0]);
        }

        [Fact]
        public void UsersPage_WritesCodesGroupsRemoteRequestedPasswordAndKey_AndTheKeyReadFromTheDevice()
        {
            // the program's RequestService asking the panel (stand-in) behind the RabbitMQ broker that .ci/run starts
            var settings = Configurator.Properties.Settings.Default;
            // CloudPanel answers remote requests for device "gt_01" of company "c42" with the keys
            // set below; the RequestService is given the same identity and host so that its
            // requests reach it.
            using var cloud = new CloudPanel(settings.CloudServerAddressName, "configurator", "configurator-cloud", "c42", "gt_01");
            cloud.Keys[2] = "875770417"; // "1234" as the panel's ASCII uint
            // 12648430 is 0x00C0FFEE in hex, the value expected in user 3's key.
            cloud.Keys[3] = "12648430";
            var service = new RequestService
            {
                Config = new ConfigWorker { DeviceId = "gt_01", CompanyId = "c42", User = "configurator", Password = "configurator-cloud", Host = settings.CloudServerAddressName }
            };
            // The last argument supplies the key value that ReadKey writes into the selected user,
            // fixed here at 0x00BEEF01.
            var page = new KeysPasswordsViewModel(_varG, _proxy, service, () => 0x00BEEF01u);
            var user = page.LstKeysPass[2];
            var users = _proxy.AdditionalConfiguration.GroupPass.strUser;

            user.ForceUserCode = "9876";
            user.Group5 = true;
            // The remote commands complete asynchronously. The loop below polls up to 250 times at
            // 20 ms, about 5 s, until the read key, the remote key and the remote password have
            // all landed.
            user.RemotePassRequestCommand.Execute(null);
            page.LstKeysPass[3].RemoteKeyRequestCommand.Execute(null);
            page.SelectedListRight = page.LstKeysPass[7];
            page.ReadKey.Command.Execute(null);
            for (int i = 0; i < 250 && (users[7].key == 0 || users[3].key == 0 || user.UserCode != "1234"); i++)
                System.Threading.Thread.Sleep(20);

            var stored = users[2];
            Assert.Equal(0x00BEEF01u, _proxy.AdditionalConfiguration.GroupPass.strUser[7].key);
            // The list holds 256 users, and the remote password request replaces only UserCode, so
            // the locally set ForceUserCode stays.
            Assert.Equal(256, page.LstKeysPass.Count);
            Assert.Equal("1234", user.UserCode);
            Assert.Equal("9876", user.ForceUserCode);
            Assert.Equal(0x00C0FFEEu, users[3].key);
            // Group5 is the fifth group, so it sets bit 4 of the user's mask: 1u << 4 = 16.
            Assert.Equal(1u << 4, stored.available_groups_mask);
        }

        [Fact]
        public void RadioPages_WriteSystemSettingsDeviceZoneGroupsAndOutputSchedule()
        {
            var system = new WirelessSystemViewModel(_proxy);
            var devices = new EquipmentsViewModel(_varG, _proxy);

            system.TestTimeoutWrlsConnect = 30;
            system.SendInterferenceCode = true;
            // The extended id carries the type/io word and the radio id. "00000302-00ABCDEF"
            // stores w_id 0x00ABCDEF, wireless_sensor_type 0x03 and equipment_io 0x02, and the
            // type resolves to the name shown in DeviceType.
            devices.WirelessEquipment[5].ExtendedId = "00000302-00ABCDEF";
            // ZoneType, the WirelessCommonSet row and OutsScheduleWeek all act on the device
            // selected here, slot 5.
            devices.ListSelectedIndex = 5;
            devices.ZoneType = L.ZoneFire;
            devices.WirelessCommonSet[0].Group2 = true;
            devices.OutsScheduleWeek[1].OnTime = "18:15";

            Assert.Equal(30, Conf.Common.WirelessDeviceLinkTimeout);
            Assert.Equal(1, Conf.Common.SendOutsSensors);
            Assert.Equal(0x00ABCDEFu, Conf.Equipment[5].w_id);
            Assert.Equal(0x0302, (Conf.Equipment[5].EquipmentDescr.wireless_sensor_type << 8) | Conf.Equipment[5].EquipmentDescr.equipment_io);
            Assert.Equal("GT PIR\\CRT", devices.WirelessEquipment[5].DeviceType);
            Assert.Equal(5, Conf.Equipment[5].zone_type);
            // Group2 is bit 1 of slot 5's group_mask.
            Assert.Equal(1u << 1, Conf.Equipment[5].group_mask);
            // "18:15" becomes 18 * 60 + 15 = 1095 minutes in timeOn[1] of slot 5's output
            // schedule.
            Assert.Equal(18 * 60 + 15, Conf.Equipment[5].pm_schedule.timeOn[1]);
        }

        [Fact]
        public void PcnSimAndWifiPages_WriteArcChannelsSimApnAndWifiNetwork()
        {
            // The delegate returns the IMEI that ReadImeiCommand copies into Imei.
            var pcn = new PCNViewModel(_varG, _proxy, () => "356938035643809");
            // The second argument picks SIM slot 1; slot 0 is left disabled, as the assert on
            // Sims[0] shows.
            var sim = new SimViewModel(_proxy, 1);
            var wifi = new WifiViewModel(_proxy);

            pcn.Enabled = true;
            pcn.PcnType = "SIA DC-09";
            pcn.PanelId = "1234";
            pcn.Sockets[1].IP = "pcn.example.org";
            pcn.Sockets[1].Port = 5001;
            pcn.TestTimeout = 600;
            pcn.ReadImeiCommand.Execute(null);
            sim.Enabled = true;
            sim.APN = "internet";
            wifi.Enabled = true;
            wifi.WifiAPN = "office";
            wifi.WifiPassword = "secret12";

            Assert.Equal(1, Conf.arc.enable);
            Assert.Equal((byte)PcnWorkMode.SiaDc09, Conf.arc.PcnType);
            // PanelId and SntpServer are fixed char arrays padded with '\0', so the strings are
            // trimmed before comparing.
            Assert.Equal("1234", new string(Conf.arc.PanelId).TrimEnd('\0'));
            Assert.Equal("pcn.example.org", Conf.arc.Sockets[1].IP);
            Assert.Equal(5001, Conf.arc.Sockets[1].Port);
            Assert.Equal(600u, Conf.arc.testTimeout);
            Assert.Equal("356938035643809", pcn.Imei);
            Assert.Equal(1, Conf.Sims[1].enable);
            Assert.Equal("internet", Conf.Sims[1].Apn.Name);
            Assert.Equal(0, Conf.Sims[0].enable);
            Assert.Equal(1, Conf.Wifi.lan_wifi_mode);
            Assert.Equal("office", Conf.Wifi.APN);
            Assert.Equal("secret12", Conf.Wifi.Password);
        }

        [Fact]
        public void AdditionalPage_WritesMasterPasswordDstSntpSirenAndRemoteLedGroups()
        {
            var page = new AdditionalViewModel(_proxy);

            page.MasterPassword = "4321";
            page.EnableDst = true;
            page.MonthStartSelect = L.March;
            page.DayStartSelect = L.Sunday;
            page.HourStartSelect = "03:00";
            page.SntpIp = "pool.ntp.org";
            page.BuiltSirens[0].Group3 = true;
            page.RemoteLeds[0].Group32 = true;

            // The master password is stored as its four ASCII bytes read as a little-endian uint,
            // which is how the expected value is built.
            Assert.Equal(System.BitConverter.ToUInt32(new[] { (byte)'4', (byte)'3', (byte)'2', (byte)'1' }, 0), Conf.Common.masterPassword);
            Assert.Equal(0, Conf.Common.DstEnable);
            Assert.Equal((byte)MonthEnum.March, Conf.Common.DstStart.Month);
            Assert.Equal((byte)DaysEnum.Sunday, Conf.Common.DstStart.Day);
            Assert.Equal((byte)HourEnum.Three, Conf.Common.DstStart.Hour);
            Assert.Equal("pool.ntp.org", new string(Conf.Common.SntpServer).TrimEnd('\0'));
            // Group3 on the first built siren sets bit 2 of mainSirenGroup, and Group32 on the
            // first remote LED sets the top bit of the 32-bit mask, 1u << 31.
            Assert.Equal(1u << 2, Conf.Common.mainSirenGroup);
            Assert.Equal(1u << 31, Conf.Common.extLedGroupsMask);
        }

        [Fact]
        public void FireAndFtpPages_WriteFireTimeoutsAndUpdateServer()
        {
            var fire = new FireViewModel(_proxy);
            var ftp = new FtpSettingsViewModel(_proxy);

            fire.DoubleAlarm = true;
            fire.WaitTimeout = 20;
            ftp.ServerName = "update.example.org";
            ftp.Port = 2121;

            Assert.Equal(1, Conf.FireConfig.DoubleAlarm);
            Assert.Equal(20, Conf.FireConfig.WaitTimeout);
            // FtpIp holds the server name as it was typed, and the port is stored as given.
            Assert.Equal("update.example.org", Conf.Common.FtpIp);
            Assert.Equal(2121, Conf.Common.FtpPort);
            Assert.True(fire.IsChangedWaitTimeout && ftp.IsChangedServerName);
        }
    }
}
