/*
 * Checks the LUN-25 settings pages one by one. Each test builds a proxy through NewProxy, changes
 * values through a page view model, then asserts on the raw fields of proxy.Configuration or
 * proxy.AdditionalConfiguration. The asserts show how the pages map their indexes and units to
 * storage. Most page numbers are one-based against zero-based arrays, and minute values are stored
 * as seconds. Some tests also check the IsChanged flags, which compare against the state captured
 * by Clone.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun25.Model;
using NorbeRex.Lun25.Model.Enums;
using NorbeRex.Lun25.ViewModel;
using Xunit;

namespace Configurator.Tests.Lun25
{
    /// <summary>
    /// LUN-25 settings pages: each changes a setting through its view model and the value is found in the
    /// configuration the device view model packs.
    /// </summary>
    public class Lun25PageTests
    {
        /// <summary>
        /// Takes the proxy of a new device view model, so pages start from the device's default
        /// configuration.
        /// </summary>
        internal static Lun25ConfigurationProxy NewProxy()
        {
            var proxy = Lun25DeviceTests.ProxyOf(new Lun25DeviceViewModel());
            proxy.Clone();  // the pages compare against what was read, as after LoadFromConfigurationDto
            return proxy;
        }

        [Fact]
        public void GroupsPage_WritesDelaysKeysAndPhones()
        {
            var proxy = NewProxy();
            var group = new GroupsViewModel(new VariablesGglobal(), proxy, null).Groups[1];

            // Delays are written unchanged, so 45 and 30 appear as EntryTimeout and ExitTimeout of
            // Groups[1].
            group.EntryDelay = 45;
            group.ExitDelay = 30;
            // The key text is read as hexadecimal: "A1B2C3" is stored as 0xA1B2C3 in
            // IButtonKeys[3].
            group.Keys[3].ButtonKey = "A1B2C3";
            // Phone numbers are stored as a ulong, so the digits "79001234567" become that number.
            group.UserMobilePhone[6].MobilePhone = "79001234567";

            Assert.Equal(45u, proxy.Configuration.Groups[1].EntryTimeout);
            Assert.Equal(30u, proxy.Configuration.Groups[1].ExitTimeout);
            Assert.Equal(0xA1B2C3u, proxy.AdditionalConfiguration.GroupPass[1].IButtonKeys[3]);
            Assert.Equal(79001234567ul, proxy.AdditionalConfiguration.GroupPass[1].GroupPhoneNumbers[6]);
            // Keys[3] reports a change because the stored key now differs from the state captured
            // by Clone.
            Assert.True(group.Keys[3].IsChangedButtonKey);
        }

        [Fact]
        public void SchedulePage_WritesMinutesOfTheDayForTheSelectedGroup()
        {
            var proxy = NewProxy();
            var varG = new VariablesGglobal { NumGroup = 1 };
            // NumGroup 1 selects GroupSchedule[1], and day 3 is one-based, so it writes index 2.
            var wednesday = new StageViewModel(varG, proxy, 3);

            wednesday.ArmTime = "18:30";
            wednesday.DisTime = "07:05";

            // "18:30" becomes 18*60+30 = 1110 minutes and "07:05" becomes 7*60+5 = 425, while
            // group 0 stays 0.
            Assert.Equal(18 * 60 + 30, proxy.Configuration.GroupSchedule[1].timeArm[2]);
            Assert.Equal(7 * 60 + 5, proxy.Configuration.GroupSchedule[1].timeDisarm[2]);
            Assert.Equal(0, proxy.Configuration.GroupSchedule[0].timeArm[2]);
        }

        [Fact]
        public void ZonesPage_WritesTypeGroupAndZoneMask()
        {
            var proxy = NewProxy();
            // Zone number 3 is one-based and writes Zones[2].
            var zone = new ZoneViewModel(proxy, 3, false);

            zone.Type = Language.ZoneDelayed;
            zone.Group = 2;

            // Only the low four bits of ZoneType are compared against the Delayed value.
            Assert.Equal((byte)ZoneType.Delayed, proxy.Configuration.Zones[2].ZoneType & 0x0F);
            // Group 2 is stored as 1 and sets bit 2 (zone index 2) in Groups[1]'s mask, leaving
            // Groups[0] clear.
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
            system.TestTimeoutWrlsConnect = 20;

            // The receiver label is looked up to its enum value, and the connection test timeout
            // of 20 is stored multiplied by 60, giving 1200.
            Assert.Equal((byte)WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir, proxy.Configuration.WirelessZonesRecieverType);
            Assert.Equal(20u * 60, proxy.Configuration.TestTimeoutWrlsConnect);

            var zones = new WirelesZonesViewModel(proxy);
            zones.WirelesZonesCount = "3";
            // All bits of the sirens mask are set first, so the count change shows which bits it
            // clears.
            proxy.Configuration.WirelessSirens.enabledMask = 0xFFFF;
            new WirelesSirensViewModel(proxy).WirelesSirensCount = "2";
            // Output 3 writes WrlsOuts[3], so output indexes are not shifted the way zone numbers
            // are.
            var output = new WirelessOutputViewModel(proxy, 3);
            output.TextOut = "Gate";

            // A zone count of "3" sets the three low bits of the first enable word, giving 0x0007.
            Assert.Equal(0x0007, proxy.Configuration.EnableWirelesZones[0]);
            // A siren count of "2" clears the two low bits of the mask, 0xFFFF to 0xFFFC, so in
            // this mask a cleared bit marks a siren in use.
            Assert.Equal(0xFFFC, proxy.Configuration.WirelessSirens.enabledMask);
            Assert.Equal("Gate", proxy.Configuration.WrlsOuts[3].txt);
            Assert.True(output.IsChangedTextOut);
        }

        [Fact]
        public void TanBusPage_SwitchesAnAddressModuleOnTheBus()
        {
            var proxy = NewProxy();
            // The module with Number 2 switches bit 2 of EnableTAN, and disabling it clears the
            // same bit.
            var module = new LindsViewModel(new VariablesGglobal(), proxy).Linds.First(l => l.Number == 2);

            module.Enabled = true;
            Assert.NotEqual(0u, proxy.Configuration.EnableTAN & (1u << 2));
            module.Enabled = false;
            Assert.Equal(0u, proxy.Configuration.EnableTAN & (1u << 2));
        }

        [Fact]
        public void VoicePage_OpeningKeepsTheStoredDtmfMode()
        {
            var proxy = NewProxy();
            // Only the DTMF mode bits, 3 and 4 (mask 0x18), are set. Opening the page must decode
            // them as DTMFAuto and leave them unchanged.
            proxy.Configuration.Sims[0].Voice.WorkSettings = (byte)((int)DTMFSendTypeEnum.AutoSend << 3);

            var voice = new VoiceViewModel(proxy, 0, new ObservableCollection<OperatorViewModel>());

            Assert.Equal(Language.DTMFAuto, voice.DTMFType);
            Assert.Equal((int)DTMFSendTypeEnum.AutoSend << 3, proxy.Configuration.Sims[0].Voice.WorkSettings & 0x18);
        }

        [Fact]
        public void PcnPage_WritesPrioritiesPanelIdAndTests()
        {
            var proxy = NewProxy();
            // The delegate supplies the IMEI that ReadImeiCommand reads into the Imei property.
            var pcn = new PCNViewModel(proxy, () => "356938035643809");

            pcn.FirstChannelPriority = Language.Pcn_SIM2;
            pcn.SecondChannelPriority = Language.Pcn_LanWifi;
            pcn.PanelId = "0042";
            pcn.GprsTestPeriod = 5;
            pcn.ReadImeiCommand.Execute(null);

            Assert.Equal((byte)ChannelTypesEnum.Sim2, proxy.Configuration.ChannelPrior[0]);
            Assert.Equal((byte)ChannelTypesEnum.Wifi, proxy.Configuration.ChannelPrior[1]);
            // The panel id is stored as its ASCII bytes padded with zero bytes to six, so "0042"
            // becomes "0042\0\0".
            Assert.Equal(System.Text.Encoding.ASCII.GetBytes("0042\0\0"), proxy.Configuration.PanelId);
            // A GPRS test period of 5 is stored as 300 on every SIM, that is 5*60.
            Assert.All(proxy.Configuration.Sims, s => Assert.Equal(300u, s.GPRS.TestTimeout));
            Assert.Equal("356938035643809", pcn.Imei);
        }

        [Fact]
        public void SimPages_WriteSimGprsVoiceAndWifiSettings()
        {
            var proxy = NewProxy();
            var operators = new ObservableCollection<OperatorViewModel>();

            new SimViewModel(proxy, 1).Roaming = true;
            // SIM index 1 takes both the roaming flag (GSMSettings bit 1) and GPRS enable
            // (GPRS.WorkSettings bit 0).
            new GprsViewModel(proxy, 1, operators).Enabled = true;
            new VoiceViewModel(proxy, 0, operators).FirstPCNOrlan = "84951234567";
            new WifiViewModel(proxy, 1, operators).WorkMode = "WiFi/LAN25";

            Assert.Equal(2, proxy.Configuration.Sims[1].GSMSettings & 2);
            Assert.Equal(1, proxy.Configuration.Sims[1].GPRS.WorkSettings & 1);
            // The first voice number is stored with a trailing ";".
            Assert.Equal("84951234567;", proxy.Configuration.Sims[0].Voice.FirstPCNOrlan);
            // The page label "WiFi/LAN25" is stored as WorkModeWifi in Wifi.Enable.
            Assert.Equal((byte)LanWifiWorkMode.WorkModeWifi, proxy.Configuration.Wifi.Enable);
        }

        [Fact]
        public void SmsPage_WritesRecipientNumberAndEvents()
        {
            var proxy = NewProxy();
            var recipient = new SmssViewModel(proxy).SmsRecipients[2];

            // Recipient 2 switches bit 2 of PhoneEnableBits, and its second event (Smss[1])
            // switches bit 1 of FilterSet[2].
            recipient.Enabled = true;
            recipient.PhoneNumber = "+79001234567";
            recipient.Smss[1].SmsType = true;

            Assert.Equal(1 << 2, proxy.Configuration.SmsConfig.PhoneEnableBits & (1 << 2));
            Assert.Equal("+79001234567", proxy.Configuration.SmsConfig.Phone_numbers[2].NumberForDial);
            Assert.Equal(2u, proxy.Configuration.SmsConfig.FilterSet[2] & 2u);
        }

        [Fact]
        public void FireOutputsFtpAndAdditionalPages_WriteTheirFields()
        {
            var proxy = NewProxy();

            // Each page writes its value straight into its model field, and the month label March
            // is stored as MonthEnum.March in DstStart.Month.
            new FireViewModel(proxy).ResetTimeout = 12;
            new OutsViewModel(proxy).Outs[1].TextOut = "Siren";
            new FtpSettingsViewModel(proxy).Port = 2121;
            var additional = new AdditionalViewModel(proxy);
            additional.SecureTimeout = 180;
            additional.MonthStartSelect = Language.March;

            Assert.Equal(12, proxy.Configuration.FireConfig.ResetTimeout);
            Assert.Equal("Siren", proxy.Configuration.OutsText[1].txt);
            Assert.Equal(2121, proxy.Configuration.Ftp.Port);
            Assert.Equal(180, proxy.Configuration.SirenTimeouts.Secure);
            Assert.Equal((byte)MonthEnum.March, proxy.Configuration.DstStart.Month);
        }
    }
}
