/*
 * Probes the edge rules of the GT Panel pages. These cover label-to-code mapping, derived lists
 * rebuilt on change, validation that refuses bad input without storing it, and value ranges. They
 * also cover filtered lists mapped back to configuration slots, and the load path's fix-ups and
 * firmware gate. As in the page tests, every page writes into the shared _proxy, and xUnit gives
 * each fact a fresh instance.
 */
using System.Linq;
using Configurator.Model;
using Configurator.Services.RemoteReadKey;
using NorbeRex.Granat2.Model;
using NorbeRex.Granat2.Model.Enums;
using NorbeRex.Granat2.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Granat2
{
    /// <summary>
    /// Rules the GT Panel pages rest on, where they can break.
    /// </summary>
    public class Granat2RuleTests
    {
        private readonly Granat2ConfigurationProxy _proxy = new Granat2ConfigurationProxy();
        private readonly VariablesGglobal _varG = new VariablesGglobal();
        private Granat2Configuration Conf => _proxy.Configuration;

        [Fact]
        public void GroupType_LabelsMapToTheirOwnLogic_KeypressAndUnknownLabel()
        {
            var page = new GroupsViewModel(_proxy, null);

            page.Groups[0].Type = L.GroupLogicAnd;
            page.Groups[1].Type = L.GroupLogicOR;
            // Keypress value 1 selects the usual logic, as the assert for Groups[2] shows.
            page.Groups[2].SetGroupTypeByKeypress(1);
            page.Groups[3].Type = L.GroupLogicUsual;
            // A label that matches no type is stored as NotUsed, so the earlier Usual setting on
            // this group is not kept.
            page.Groups[3].Type = "no such type";

            Assert.Equal((byte)GroupType.And, Conf.Groups[0].enable);
            Assert.Equal((byte)GroupType.Or, Conf.Groups[1].enable);
            Assert.Equal((byte)GroupType.Usually, Conf.Groups[2].enable);
            Assert.Equal((byte)GroupType.NotUsed, Conf.Groups[3].enable);
            // The getter maps the stored code back to the same label.
            Assert.Equal(L.GroupLogicAnd, page.Groups[0].Type);
        }

        [Fact]
        public void GroupType_AndOrGroupsDependOnTheOtherUsedGroups_RebuiltOnEveryTypeChange()
        {
            var page = new GroupsViewModel(_proxy, null);

            // An And/Or group lists the other used groups as its master groups. Number is 1-based,
            // so slots 4 and 6 appear as 5 and 7, and a usual group gets no master groups at all.
            page.Groups[0].Type = L.GroupLogicAnd;
            page.Groups[4].Type = L.GroupLogicUsual;
            page.Groups[6].Type = L.GroupLogicUsual;

            Assert.Equal(new[] { 5, 7 }, page.Groups[0].MasterGroups.Select(m => m.Number));
            Assert.Empty(page.Groups[4].MasterGroups);

            // Changing any group's type rebuilds the lists: with slot 6 unused, only group 5
            // remains.
            page.Groups[6].Type = L.NotUsed;

            Assert.Equal(new[] { 5 }, page.Groups[0].MasterGroups.Select(m => m.Number));
        }

        [Fact]
        public void Users_CopyRightsGivesTheSourceGroupsToTheMarkedUsersAcrossMaskWords()
        {
            var page = new KeysPasswordsViewModel(_varG, _proxy, new RequestService(), null);
            var users = _proxy.AdditionalConfiguration.GroupPass.strUser;
            // User 0 is the source whose rights are copied.
            page.SelectedListRight = page.LstKeysPass[0];
            page.LstKeysPass[0].Group1 = true;
            page.LstKeysPass[0].Group7 = true;

            // The first run has no user marked, so it copies nothing. After users 5 and 40 are
            // marked, the second run gives both of them the source mask.
            page.Copyrights.Execute(null);
            page.LstKeysPass[5].EnabledCopyrights = true;
            page.LstKeysPass[40].EnabledCopyrights = true;
            page.Copyrights.Execute(null);

            // Group1 is bit 0 and Group7 is bit 6: 1 + 64 = 0x41. The unmarked users 8 and 41 keep
            // 0.
            Assert.Equal(0x41u, users[0].available_groups_mask);
            Assert.Equal(0x41u, users[5].available_groups_mask);
            Assert.Equal(0x41u, users[40].available_groups_mask);
            Assert.Equal(0u, users[8].available_groups_mask);
            Assert.Equal(0u, users[41].available_groups_mask);
        }

        [Fact]
        public void Users_PasswordsMustBeFourDigitsUniqueAndRegularBeforeDuress()
        {
            var page = new KeysPasswordsViewModel(_varG, _proxy, new RequestService(), null);
            var users = _proxy.AdditionalConfiguration.GroupPass.strUser;

            page.LstKeysPass[0].UserCode = "1111";
            // The second "1111" is refused as already in use; the string indexer returns the
            // validation message for the named property, or null when the property is valid.
            page.LstKeysPass[1].UserCode = "1111";
            // A three-digit code gets the length message and is not stored, so pass stays 0.
            page.LstKeysPass[2].UserCode = "123";
            // A duress code on a user who has no regular code is refused.
            page.LstKeysPass[3].ForceUserCode = "5555";
            page.LstKeysPass[4].UserCode = "2222";

            Assert.Equal(L.PasswordIsUse, page.LstKeysPass[1]["UserCode"]);
            Assert.Equal(L.IncorrectPasswordLenth, page.LstKeysPass[2]["UserCode"]);
            Assert.Equal(0u, users[2].pass);
            Assert.Equal(L.MustBeRegularPasswordOrPair, page.LstKeysPass[3]["ForceUserCode"]);
            Assert.Null(page.LstKeysPass[4]["UserCode"]);
        }

        [Fact]
        public void Users_GroupFilterClickingUsersPastTheListLengthSelectsThem()
        {
            var users = _proxy.AdditionalConfiguration.GroupPass.strUser;
            // The masks are set before the page is built, so its filter sees users 1 and 9 in
            // group 3 (bit 2).
            users[1].available_groups_mask = 1u << 2;
            users[9].available_groups_mask = 1u << 2;
            var page = new KeysPasswordsViewModel(_varG, _proxy, new RequestService(), null);
            // The filter value is given with a leading space; with it, the list shrinks to the two
            // users of group 3.
            page.SelectGroup = " 3";

            // Row 1 of the filtered list is user index 9, Number 10, and row 0 is user 1, Number
            // 2, so a click maps the filtered row back to the full user list.
            page.LstKeysPass[1].MouseLftBtnCommandCode.Execute(null);
            var tenth = page.SelectedListRight;
            page.LstKeysPass[0].MouseLftBtnCommandCode.Execute(null);

            Assert.Equal(2, page.LstKeysPass.Count);
            Assert.Equal(10, tenth.Number);
            Assert.Equal(2, page.SelectedListRight.Number);
            Assert.Equal(0, page.ListSelectedIndex);
        }

        [Fact]
        public void Users_FourCharacterCodeWithLettersIsNotStored()
        {
            var page = new KeysPasswordsViewModel(_varG, _proxy, new RequestService(), null);
            var users = _proxy.AdditionalConfiguration.GroupPass.strUser;

            // Four characters pass the length check but letters fail the digit check, and neither
            // code is stored.
            page.LstKeysPass[0].UserCode = "12ab";
            page.LstKeysPass[0].ForceUserCode = "x987";

            Assert.Equal(L.InvalidCharactersOnlyNumbers, page.LstKeysPass[0]["UserCode"]);
            Assert.Equal(0u, users[0].pass);
            Assert.Equal(0u, users[0].duress_pass);
        }

        [Fact]
        public void Additional_MasterPasswordShorterThanFourCharactersOrClearedIsStored()
        {
            var page = new AdditionalViewModel(_proxy);

            // "12" is stored as the bytes '1' (0x31) and '2' (0x32) read little-endian, giving
            // 0x3231. Clearing the text stores 0, and the getter returns an empty string.
            page.MasterPassword = "12";
            var shortPassword = Conf.Common.masterPassword;
            page.MasterPassword = string.Empty;

            Assert.Equal(0x3231u, shortPassword);
            Assert.Equal(0u, Conf.Common.masterPassword);
            Assert.Equal(string.Empty, page.MasterPassword);
        }

        [Fact]
        public void Equipment_LunAirSensorTypeWritesItsDefaultSettings_AndAPlainSixteenDigitIdIsStored()
        {
            var page = new EquipmentsViewModel(_varG, _proxy);
            // The sensor type settings below act on slot 5.
            page.ListSelectedIndex = 5;

            // Choosing a sensor type writes that type's preset sensor_settings and type/io word.
            // Magnet gives 0xff02, and Smoke then replaces it with 0x3672 and type/io 0x0607.
            page.SensorTypeLunAir = "Magnet";
            var magnet = Conf.Equipment[5].sensor_settings;
            page.SensorTypeLunAir = "Smoke";
            var shown = page.SensorTypeLunAir;
            // The same id without a dash is split in the same way: w_id 0x00ABCDEF and type/io
            // 0x0302 in slot 6.
            page.WirelessEquipment[6].ExtendedId = "0000030200ABCDEF";

            Assert.Equal(0xff02u, magnet);
            Assert.Equal(0x3672u, Conf.Equipment[5].sensor_settings);
            Assert.Equal(0x0607, (Conf.Equipment[5].EquipmentDescr.wireless_sensor_type << 8) | Conf.Equipment[5].EquipmentDescr.equipment_io);
            Assert.Equal("Smoke", shown);
            Assert.Equal(0x00ABCDEFu, Conf.Equipment[6].w_id);
            Assert.Equal(0x0302, (Conf.Equipment[6].EquipmentDescr.wireless_sensor_type << 8) | Conf.Equipment[6].EquipmentDescr.equipment_io);
        }

        [Fact]
        public void Equipment_GroupFilterMapsListRowsToSlots_AndRemovingARelayFreesKeyfobButtons()
        {
            // Slots 9 and 20 get group value 2, which the filter "3" shows. Slot 20 is given io
            // 0x03, sensor type 0 and an id, and button 1 of slot 9's keyfob points at output 20.
            Conf.Equipment[9].group = 2;
            Conf.Equipment[20].group = 2;
            Conf.Equipment[20].EquipmentDescr.equipment_io = 0x03;
            Conf.Equipment[20].EquipmentDescr.wireless_sensor_type = 0x00;
            Conf.Equipment[20].w_id = 0x1234;
            Conf.EquipmentExtra[9].KeyfobButons[1].out_num = 20;
            var page = new EquipmentsViewModel(_varG, _proxy);

            page.SelectGroup = "3";
            // Row 1 of the two filtered rows maps to slot 20, which the page records in
            // _varG.SelecteDevTypeInd; ZoneDelayed then writes zone_type 2 there.
            page.ListSelectedIndex = 1;
            page.ZoneType = L.ZoneDelayed;
            // Setting the row to unused clears slot 20's id to 0xFFFFFFFF and its ext to 0xFFFF,
            // and the keyfob button that pointed at output 20 is reset to 0xFF.
            page.WirelessEquipment[1].DeviceType = L.WirelesZones_Unused;

            Assert.Equal(2, page.WirelessEquipment.Count);
            Assert.Equal(20, _varG.SelecteDevTypeInd);
            Assert.Equal(2, Conf.Equipment[20].zone_type);
            Assert.Equal(0xFFFFFFFFu, Conf.Equipment[20].w_id);
            Assert.Equal(0xFFFF, Conf.Equipment[20].EquipmentDescr.ext);
            Assert.Equal(0xFF, Conf.EquipmentExtra[9].KeyfobButons[1].out_num);
        }

        [Fact]
        public void RadioSystem_LinkTimeoutOutside5To60ReadsAs5()
        {
            var page = new WirelessSystemViewModel(_proxy);

            // The link timeout reads back only within 5 to 60, and both 61 and 0 read as 5.
            page.TestTimeoutWrlsConnect = 61;
            var high = page.TestTimeoutWrlsConnect;
            page.TestTimeoutWrlsConnect = 0;

            Assert.Equal(5u, high);
            Assert.Equal(5u, page.TestTimeoutWrlsConnect);
        }

        [Fact]
        public void Pcn_SiaKeyNeeds32HexDigits_PanelIdDigitsAndLength_UnknownTypeReadsNotUsed()
        {
            var page = new PCNViewModel(_varG, _proxy, null);

            // Thirty-two hex digits give the 16 key bytes in order; "XYZ" is rejected, and the
            // previous key stays.
            page.SiaKey = "00112233445566778899AABBCCDDEEFF";
            page.SiaKey = "XYZ";
            // A 20-digit id is cut to 15 characters, and element 15 of the char array keeps the
            // '\0' terminator. The cut value carries no error.
            page.PanelId = "12345678901234567890";
            // Writing the raw type 9 straight into the configuration, a value with no label, makes
            // the getter show NotUsed.
            Conf.arc.PcnType = 9;

            Assert.Equal(new byte[] { 0x00, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88, 0x99, 0xAA, 0xBB, 0xCC, 0xDD, 0xEE, 0xFF }, Conf.arc.SIA_key);
            Assert.Equal("123456789012345", page.PanelId);
            Assert.Equal('\0', Conf.arc.PanelId[15]);
            Assert.Null(page["PanelId"]);
            page.PanelId = "12A4";
            Assert.Equal(L.InvalidCharactersOnlyNumbers, page["PanelId"]);
            Assert.Equal(L.NotUsed, page.PcnType);
            // In this state, with no IMEI reader passed and no known type, the read command cannot
            // run.
            Assert.False(page.ReadImeiCommand.CanExecute(null));
        }

        [Fact]
        public void Wifi_DhcpMeansNoStaticAddresses_SwitchingWifiOffReturnsToDhcp()
        {
            var page = new WifiViewModel(_proxy);

            page.Enabled = true;
            page.DHCP = false;
            // Choosing a static address turns DHCP off. Switching Wi-Fi off afterwards sets DHCP
            // back on, writes dhcpEnabled 1, fills IPAddres with 255 bytes and sets the mode to 0.
            page.SelfIP = "192.168.1.50";
            var dhcpWithStaticIp = page.DHCP;
            page.Enabled = false;

            Assert.False(dhcpWithStaticIp);
            Assert.True(page.DHCP);
            Assert.Equal(1, Conf.Wifi.dhcpEnabled);
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, Conf.Wifi.IPAddres);
            Assert.Equal(0, Conf.Wifi.lan_wifi_mode);
        }

        [Fact]
        public void Load_SetsTheWrittenMark_KeepsTheLoadedValuesAsOriginal_AndSkipsFirmwareBelowVersion10()
        {
            var source = new Granat2ConfigurationProxy();
            // Res00 = 0 and an entry timeout of 15 are packed through a device with a local
            // connection, and the last byte of the first block is then zeroed.
            source.Configuration.Res00 = 0;
            source.Configuration.Groups[1].EntryTimeout = 15;
            var blocks = new Granat2DeviceViewModel(source, new LocalConnectedDevice(null), new RequestService()).Configurations().ToList();
            blocks[0].Buffer[blocks[0].Length - 1] = 0;

            var device = new Granat2DeviceViewModel(new Granat2ConfigurationProxy(), new LocalConnectedDevice(null), new RequestService());
            // After the load, Res00 reads 0xFF and the loaded values are the originals, so the
            // group page built on the loaded proxy reports no change.
            device.LoadFromConfigurationDto(blocks);
            var proxy = (Granat2ConfigurationProxy)device.Configuration;
            var group = new GroupsViewModel(proxy).Groups[1];

            // A connected device with Status true reporting AppVersion "9" makes the load leave
            // the blocks unused, so the group's entry timeout stays at its default 0.
            var old = new LocalConnectedDevice(new DeviceInfo { AppDeviceId = DeviceType.Granat2, AppVersion = "9", BootParameters = new DeviceHeader() }) { Status = true };
            var oldDevice = new Granat2DeviceViewModel(new Granat2ConfigurationProxy(), old, new RequestService());
            oldDevice.LoadFromConfigurationDto(blocks);

            Assert.Equal(0xFF, proxy.Configuration.Res00);
            Assert.Equal(15u, group.EntryDelay);
            Assert.False(group.IsChangedEntryDelay);
            Assert.Equal(0u, ((Granat2ConfigurationProxy)oldDevice.Configuration).Configuration.Groups[1].EntryTimeout);
        }
    }
}
