/*
 * Each test takes a fresh proxy from NewProxy, builds one settings page view model on it, sets
 * properties the way a user would, and asserts the raw fields and bits those setters write. The
 * pages write through on every setter, so no packing step is needed. Zone numbers, day numbers,
 * group numbers on a zone and user Numbers are one-based, while the arrays they write are
 * zero-based.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;
using NorbeRex.Lun25Mod2.ViewModel;
using NorbeRex.SharedResources.Extensions;
using Xunit;

namespace Configurator.Tests.Lun25Mod2
{
    /// <summary>
    /// LUN-25 mod 2 settings pages: each changes a setting through its view model and the value is found in the
    /// configuration the device view model packs.
    /// </summary>
    public class Lun25m2PageTests
    {
        /// <summary>
        /// Each call builds its own device, so no test sees another's writes.
        /// </summary>
        private static Lun25m2ConfigurationProxy NewProxy()
        {
            var proxy = Lun25m2DeviceTests.ProxyOf(new Lun25m2DeviceViewModel());
            proxy.Clone();  // the pages compare against what was read, as after LoadFromConfigurationDto
            return proxy;
        }

        [Fact]
        public void GroupsPage_WritesDelaysAndGroupState()
        {
            var proxy = NewProxy();
            var group = new GroupsViewModel(proxy).Groups[1];

            group.EntryDelay = 45;
            group.ExitDelay = 30;
            group.Enabled = true;

            Assert.Equal(45u, proxy.Configuration.Groups[1].EntryTimeout);
            Assert.Equal(30u, proxy.Configuration.Groups[1].ExitTimeout);
            // Enabled is bit 0 of the group's enable byte; the delays are stored as given.
            Assert.Equal(1, proxy.Configuration.Groups[1].enable & 1);
        }

        [Fact]
        public void SchedulePage_WritesMinutesOfTheDayForTheSelectedGroup()
        {
            var proxy = NewProxy();
            // NumGroup selects the group whose schedule the day page writes, here
            // GroupSchedule[1]; group 0 stays untouched.
            var varG = new VariablesGglobal { NumGroup = 1 };
            // Day 3 writes array slot 2 and armDisable bit 2.
            var wednesday = new StageViewModel(varG, proxy, 3);

            // Times are stored as minutes since midnight: "18:30" gives 18 × 60 + 30 = 1110.
            wednesday.ArmTime = "18:30";
            wednesday.DisTime = "07:05";
            wednesday.ArmScheduleDisable = false;   // a set bit in armDisable = no arming by schedule that day

            Assert.Equal(18 * 60 + 30, proxy.Configuration.GroupSchedule[1].timeArm[2]);
            Assert.Equal(7 * 60 + 5, proxy.Configuration.GroupSchedule[1].timeDisarm[2]);
            Assert.Equal(0, proxy.Configuration.GroupSchedule[0].timeArm[2]);
            Assert.Equal(1 << 2, proxy.Configuration.GroupSchedule[1].armDisable);
        }

        [Fact]
        public void KeysPasswordsPage_WritesUserCodeAndGroups()
        {
            var proxy = NewProxy();
            var user = new KeysPasswordsViewModel(new VariablesGglobal(), proxy, () => 0u).LstKeysPass[4];

            // List entry 4 writes strUser[4]. The code is stored as ToASCIIByteUIntNew of its
            // text, and Group2 sets bit 1, value 2, of group_mask.
            user.UserCode = "1234";
            user.Group2 = true;

            Assert.Equal("1234".ToASCIIByteUIntNew(), proxy.AdditionalConfiguration.GroupPass.strUser[4].pass);
            Assert.Equal(2, proxy.AdditionalConfiguration.GroupPass.strUser[4].group_mask & 2);
        }

        [Fact]
        public void KeysPasswordsPage_CopiesRightsToTheLastUser_AndAGroupFilterKeepsTheListUsable()
        {
            var proxy = NewProxy();
            var keys = new KeysPasswordsViewModel(new VariablesGglobal(), proxy, () => 0u);
            // User 1 is given group 2 only (mask 0x2) before its rights are copied.
            proxy.AdditionalConfiguration.GroupPass.strUser[0].group_mask = 0x2;

            keys.Copyrights.Execute(null);   // copy the rights of the selected user 1 ...
            keys.EnabledAllCopyrights = true;
            keys.Copyrights.Execute(null);   // ... to all users
            // The copy reaches index 255, the last user.
            Assert.Equal(0x2, proxy.AdditionalConfiguration.GroupPass.strUser[255].group_mask);

            proxy.AdditionalConfiguration.GroupPass.strUser[200].group_mask = 0x1;
            // Each list entry's Number is one above its strUser index. After the copy put 0x2
            // everywhere, strUser[200] alone holds group 1 (0x1), so the filter below leaves only
            // Number 201.
            keys.LstKeysPass[199].MouseLftBtnCommandCode.Execute(null);   // the code of user 200, then group 1 only
            // SelectGroup takes the group as its list text, leading space included.
            keys.SelectGroup = " 1";
            keys.LstKeysPass[0].MouseLftBtnCommandCode.Execute(null);

            Assert.Equal(new[] { 201 }, keys.LstKeysPass.Select(k => k.Number));
            Assert.Same(keys.LstKeysPass[0], keys.SelectedListRight);
        }

        [Fact]
        public void ZonesPage_WritesTypeGroupAndZoneMask()
        {
            var proxy = NewProxy();
            new ZonesViewModel(new VariablesGglobal(), proxy);
            // Zone 3 writes Zones[2] and bit 2 of the zone masks. Group = 2 is stored as 1, which
            // puts the bit into Groups[1].ZonesMask and leaves it out of Groups[0].
            var zone = new ZoneViewModel(new VariablesGglobal(), proxy, 3, false);

            zone.Type = Language.ZoneDelayed;
            zone.Group = 2;

            // The low nibble of ZoneType holds the type; the higher bits carry flags.
            Assert.Equal((byte)ZoneType.Delayed, proxy.Configuration.Zones[2].ZoneType & 0x0F);
            Assert.Equal(1, proxy.Configuration.Zones[2].Group);
            Assert.Equal(1u << 2, proxy.Configuration.Groups[1].ZonesMask[0] & (1u << 2));
            Assert.Equal(0u, proxy.Configuration.Groups[0].ZonesMask[0] & (1u << 2));
        }

        [Fact]
        public void RadioPages_WriteReceiverSensorLossSirenAndOutput()
        {
            var proxy = NewProxy();
            var system = new WirelessSystemViewModel(proxy, () => string.Empty);

            system.ReciverType = "Lun-Air (Granat)";
            // Entered in minutes and stored in seconds: 20 gives 1200.
            system.TestTimeoutWrlsConnect = 20;

            Assert.Equal((byte)RecieverType.LunAir, proxy.Configuration.WirelessZonesRecieverType);
            Assert.Equal(20u * 60, proxy.Configuration.TestTimeoutWrlsConnect);

            var zones = new WirelesZonesViewModel(proxy);
            // A count of 3 sets the low three bits of EnableWirelesZones[0], 0x0007.
            zones.WirelesZonesCount = "3";
            proxy.Configuration.WirelessSirens.enabledMask = 0xFFFF;
            // A siren count of 2 clears bits 0 and 1 of the 0xFFFF set just above, giving 0xFFFC.
            new WirelesSirensViewModel(proxy).WirelesSirensCount = "2";
            var item = new WirelessOutputViewModel(proxy, 3);
            // The six letters take 12 bytes of WrlsOuts[3].txt as big-endian UTF-16, and the
            // getter decodes them back.
            item.TextOut = "Ворота";

            Assert.Equal(0x0007, proxy.Configuration.EnableWirelesZones[0]);
            zones.Update();   // the list follows the count when the page is shown again
            Assert.Equal(3, zones.WirelesZones.Count);
            Assert.Equal(0xFFFC, proxy.Configuration.WirelessSirens.enabledMask);
            Assert.Equal("Ворота", Encoding.BigEndianUnicode.GetString(proxy.Configuration.WrlsOuts[3].txt, 0, 12));
            Assert.Equal("Ворота", item.TextOut);
        }

        [Fact]
        public void TanBusPage_SwitchesAnAddressModuleOnTheBus()
        {
            var proxy = NewProxy();
            var linds = new LindsViewModel(new VariablesGglobal(), proxy);
            var module = linds.Linds.First(l => l.Number == 2);

            // Module 2 is bit 2 of EnableTAN; switching the module off clears the bit again.
            module.Enabled = true;

            Assert.NotEqual(0u, proxy.Configuration.EnableTAN & (1u << 2));
            Assert.Equal(new[] { 14, 15, 16 }, module.Zones.Select(z => z.Number));   // zones 11..22 sit on the 4 address modules
            module.Enabled = false;
            Assert.Equal(0u, proxy.Configuration.EnableTAN & (1u << 2));
        }

        [Fact]
        public void VoicePage_OpeningKeepsTheStoredDtmfMode()
        {
            var proxy = NewProxy();
            // The DTMF mode sits in bits 3 and 4 of WorkSettings, mask 0x18; creating the page
            // must leave those bits as they are.
            proxy.Configuration.Sims[0].Voice.WorkSettings = (byte)((int)DTMFSendTypeEnum.AutoSend << 3);

            var voice = new VoiceViewModel(proxy, 0, new ObservableCollection<OperatorViewModel>());

            Assert.Equal(Language.DTMFAuto, voice.DTMFType);
            Assert.Equal((int)DTMFSendTypeEnum.AutoSend << 3, proxy.Configuration.Sims[0].Voice.WorkSettings & 0x18);
        }

        [Fact]
        public void PcnPage_WritesPrioritiesPanelIdAndTests()
        {
            var proxy = NewProxy();
            var pcn = new PCNViewModel(proxy, () => "356938035643809");

            // Priorities are chosen by display text and stored as ChannelTypesEnum bytes in
            // ChannelPrior slots 0 and 1.
            pcn.FirstChannelPriority = Language.Pcn_SIM2;
            pcn.SecondChannelPriority = Language.Pcn_LanWifi;
            // PanelId is a 6-byte field; "0042" is padded with two NUL bytes.
            pcn.PanelId = "0042";
            // Five minutes becomes 300 seconds in the GPRS test timeout of every SIM, not only the
            // first.
            pcn.GprsTestPeriod = 5;
            pcn.ReadImeiCommand.Execute(null);

            Assert.Equal((byte)ChannelTypesEnum.Sim2, proxy.Configuration.ChannelPrior[0]);
            Assert.Equal((byte)ChannelTypesEnum.Wifi, proxy.Configuration.ChannelPrior[1]);
            Assert.Equal(Encoding.ASCII.GetBytes("0042\0\0"), proxy.Configuration.PanelId);
            Assert.All(proxy.Configuration.Sims, s => Assert.Equal(300u, s.GPRS.TestTimeout));
            Assert.Equal("356938035643809", pcn.Imei);
        }

        [Fact]
        public void SimPages_WriteSimGprsVoiceAndWifiSettings()
        {
            var proxy = NewProxy();
            var operators = new ObservableCollection<OperatorViewModel>();

            // For SIM index 1, roaming is bit 1 of GSMSettings and GPRS enable is bit 0 of its
            // GPRS WorkSettings.
            new SimViewModel(proxy, 1).Roaming = true;
            new GprsViewModel(proxy, 1, operators).Enabled = true;
            new VoiceViewModel(proxy, 0, operators).FirstPCNOrlan = "84951234567";
            var wifi = new WifiViewModel(proxy, 1, operators);
            // The work mode is chosen by display text and stored as a LanWifiWorkMode byte in
            // Wifi.Enable; the voice number above is stored with a trailing ';'.
            wifi.WorkMode = "WiFi/LAN25";

            Assert.Equal(2, proxy.Configuration.Sims[1].GSMSettings & 2);
            Assert.Equal(1, proxy.Configuration.Sims[1].GPRS.WorkSettings & 1);
            Assert.Equal("84951234567;", proxy.Configuration.Sims[0].Voice.FirstPCNOrlan);
            Assert.Equal((byte)LanWifiWorkMode.WorkModeWifi, proxy.Configuration.Wifi.Enable);
        }

        [Fact]
        public void SmsPage_WritesRecipientNumberAndEvents()
        {
            var proxy = NewProxy();
            // Recipient 2 maps to bit 2 of PhoneEnableBits, Phone_numbers[2] and FilterSet[2];
            // event 1 sets bit 1, value 2, of that filter.
            var recipient = new SmssViewModel(proxy).SmsRecipients[2];

            recipient.Enabled = true;
            recipient.PhoneNumber = "+79001234567";
            recipient.Smss[1].SmsType = true;

            Assert.Equal(1 << 2, proxy.Configuration.SmsConfig.PhoneEnableBits & (1 << 2));
            Assert.Equal("+79001234567", proxy.Configuration.SmsConfig.Phone_numbers[2].NumberForDial);
            Assert.Equal(2u, proxy.Configuration.SmsConfig.FilterSet[2] & 2u);
        }

        [Fact]
        public void FireOutputsFtpAndSmsTextPages_WriteTheirFields()
        {
            var proxy = NewProxy();

            new FireViewModel(proxy).ResetTimeout = 12;
            // Six letters take 12 bytes of OutsText[1]; the SMS text below takes five letters, 10
            // bytes, of SmsMessage[9].
            new OutsViewModel(proxy).Outs[1].TextOut = "Сирена";
            var ftp = new FtpSettingsViewModel(proxy);
            ftp.Port = 2121;
            new TextsSmsViewModel(proxy).LstTextsSms[9].TextSmsMessage = "Дверь";

            Assert.Equal(12, proxy.Configuration.FireConfig.ResetTimeout);
            Assert.Equal("Сирена", Encoding.BigEndianUnicode.GetString(proxy.Configuration.OutsText[1].txt, 0, 12));
            Assert.Equal(2121, proxy.Configuration.Ftp.Port);
            Assert.Equal("Дверь", Encoding.BigEndianUnicode.GetString(proxy.Configuration.SmsMessage[9].txt, 0, 10));
        }

        [Fact]
        public void AdditionalPage_WritesSirenTimeSntpAndDaylightSaving()
        {
            var proxy = NewProxy();
            var additional = new AdditionalViewModel(proxy);

            // Each setter writes one field: SecureTimeout to SirenTimeouts.Secure, PortSntp to
            // SntpPort, and the month choice to DstStart.Month as a MonthEnum byte.
            additional.SecureTimeout = 180;
            additional.PortSntp = 1123;
            additional.EnableDst = false;   // DstEnable == 0 means daylight saving is on
            additional.MonthStartSelect = Language.March;

            Assert.Equal(180, proxy.Configuration.SirenTimeouts.Secure);
            Assert.Equal(1123, proxy.Configuration.SntpPort);
            Assert.Equal(1, proxy.Configuration.DstEnable);
            Assert.Equal((byte)MonthEnum.March, proxy.Configuration.DstStart.Month);
        }
    }
}
