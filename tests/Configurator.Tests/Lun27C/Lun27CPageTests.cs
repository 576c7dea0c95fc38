/*
 * Drives the settings page view models against a proxy from a fresh device and checks the raw
 * configuration fields they write. Validation messages are read through the page indexer by
 * property name: null means the value was accepted, and a message string means it was rejected. In
 * the rejected cases checked here, the stored field keeps its earlier value. A second view model
 * built on the same proxy shows the earlier edits, and many asserts use this to read values back.
 * Several tests also pin down cross-field rules, such as priorities turning channels on and off or
 * a zone type narrowing the line choices.
 */
using System.Linq;
using Languages;
using NorbeRex.Lun27C.Model;
using NorbeRex.Lun27C.Model.Enums;
using NorbeRex.Lun27C.ViewModel;
using Xunit;

namespace Configurator.Tests.Lun27C
{
    /// <summary>
    /// LUN-27C settings pages: each writes its part into the configuration proxy;
    /// then the rules the pages rest on.
    /// </summary>
    public class Lun27CPageTests
    {
        /// <summary>
        /// Every test gets a proxy from a new device, so it starts from the built-in defaults and
        /// shares nothing with other tests.
        /// </summary>
        private static Lun27CConfigurationProxy NewProxy()
        {
            return Lun27CDeviceTests.ProxyOf(new Lun27CDeviceViewModel());
        }

        [Fact]
        public void CentralPage_PanelTypeSetsPanelPgmNumbersAndClearsPanelOutputs()
        {
            var proxy = NewProxy();
            // These panel-output fields are seeded with nonzero values so the test can see that
            // choosing the panel type resets them.
            proxy.Configuration.pgmLedGroups[0] = 0xFF;
            proxy.Configuration.PSpgmOn[2] = 4;
            proxy.Configuration.OutsPGM = 0x0F;
            var central = new CentralViewModel(proxy);

            // This bus panel type sets the jumpers to 2 and the panel PGM numbers to 5,6. It also
            // turns the seeded LED group 0xFF into 3 and clears PSpgmOn and OutsPGM.
            central.TypeCentral = "Spectra Paradox (internal bus)";
            // Choosing both systems is stored as PESystem_AB 1.
            central.UseGroup = "System A + System B";
            central.ObjectNameSMS = "Склад 7";
            central.GroupTexts[7].Text = "Офис";

            var c = proxy.Configuration;
            Assert.True(central.IsChangedTypeCentral);
            Assert.Equal(2, c.SJumpers);
            Assert.Equal(new byte[] { 5, 6 }, c.mainNumPM);
            Assert.Equal(3u, c.pgmLedGroups[0]);
            Assert.Equal(0, c.PSpgmOn[2]);
            Assert.Equal(0, c.OutsPGM);
            Assert.Equal(1, c.PESystem_AB);
            Assert.Equal("Склад 7", new CentralViewModel(proxy).ObjectNameSMS);
            // GroupTexts and DescriptionPanelGroup share the same index; GetText decodes the raw
            // text buffer back to a string.
            Assert.Equal("Офис", PanelTextViewModel.GetText(c.DescriptionPanelGroup[7].txt));

            central.ObjectNameSMS = new string('x', 21);                  // 20 characters fit in 40 bytes
            // The 21-character name is refused, and the earlier name stays in place.
            Assert.Equal("Склад 7", central.ObjectNameSMS);
        }

        [Fact]
        public void PasswordsPage_StoresUserCodesAsDigitNibbles_AndRejectsLettersAndRepeatedPhones()
        {
            var proxy = NewProxy();
            var users = new PasswordsViewModel(proxy).GroupUserPass;

            // A valid code is written as digit nibbles, lowest nibble first: "1234" gives 4,3,2,1
            // from the top of the low half, that is 0xFFFF4321, with the four unused nibbles left
            // at F.
            users[0].UserPass = "1234";
            Assert.Null(users[0]["UserPass"]);
            // A letter makes the code invalid, and the slot keeps its erased value 0xFFFFFFFF.
            users[1].UserPass = "12a4";
            Assert.Equal(Language.InvalidCharactersAllowedNum, users[1]["UserPass"]);
            // Two users get the same phone; only the second reports the duplicate message through
            // its indexer.
            users[2].MobilePhone = "380501112233";
            users[3].MobilePhone = "380501112233";

            var keyboard = proxy.AdditionalConfiguration.KeyboardPass;
            Assert.Equal(0xFFFF4321u, keyboard.UserPasswords[0]);
            Assert.Equal(0xFFFFFFFFu, keyboard.UserPasswords[1]);
            Assert.Equal(Language.PhoneAlreadyExists, users[3]["MobilePhone"]);
            // Update decodes the stored nibbles back to text but leaves the change flag set.
            users[0].Update();
            Assert.Equal("1234", users[0].UserPass);
            Assert.True(users[0].IsChangedUserPass);
        }

        [Fact]
        public void PasswordsPage_UserCodeWithASignOrSpacesIsRejected()
        {
            var proxy = NewProxy();
            var users = new PasswordsViewModel(proxy).GroupUserPass;

            // A leading plus and a trailing space are both rejected, although a standard integer
            // parse accepts both, and neither slot is written.
            users[0].UserPass = "+123";
            users[1].UserPass = "123 ";

            Assert.Equal(Language.InvalidCharactersAllowedNum, users[0]["UserPass"]);
            Assert.Equal(Language.InvalidCharactersAllowedNum, users[1]["UserPass"]);
            Assert.Equal(0xFFFFFFFFu, proxy.AdditionalConfiguration.KeyboardPass.UserPasswords[0]);
            Assert.Equal(0xFFFFFFFFu, proxy.AdditionalConfiguration.KeyboardPass.UserPasswords[1]);
        }

        [Fact]
        public void ZonesPage_FireZoneTakesOnlyTwoEolLines_AndLevelsFollowTheLine()
        {
            var proxy = NewProxy();
            var zones = new ZonesViewModel(proxy);
            // Zones[1] in the page list writes Zones[1] in the configuration.
            var zone = zones.Zones[1];

            // The fire type narrows the line list to the two 2-EOL kinds, selects the open one and
            // sets its levels to 0, 1800, 2200.
            zone.Type = Language.ZoneFire;
            Assert.Equal((byte)ZoneType.Fire, proxy.Configuration.Zones[1].ZoneType);
            Assert.Equal(new[] { Language.LineNormalOpen2EOL, Language.LineNormalClose2EOL }, zone.Lines);
            Assert.Equal(Language.LineNormalOpen2EOL, zone.Line);
            Assert.Equal(new ushort[] { 0, 1800, 2200 }, proxy.Configuration.Zones[1].Line.Level);

            // Returning to an alarm type with a normally closed line drops the 2-EOL closed choice
            // from the list. The levels follow the new line type: 0, 3700, 0xFCB6.
            zone.Type = Language.ZoneAlarm;
            zone.Line = Language.LineNormalClose;
            zone.TextSms = "Окно";
            Assert.DoesNotContain(Language.LineNormalClose2EOL, zone.Lines);
            Assert.Equal((byte)LineType.NormalClose, proxy.Configuration.Zones[1].Line.Type);
            Assert.Equal(new ushort[] { 0, 3700, 0xFCB6 }, proxy.Configuration.Zones[1].Line.Level);
            Assert.Equal("Окно", zone.TextSms);
            // The neighbouring zone's text is untouched and reads as empty.
            Assert.Equal("", zones.Zones[0].TextSms);
        }

        [Fact]
        public void ZoneRules_SilentFollows24HourAndFire_AndACorruptLineIsRepaired()
        {
            var proxy = NewProxy();
            var zone = new ZoneViewModel(proxy, 1, false);

            // The 24-hour type turns Silent on by itself, and the delayed type turns it off.
            zone.Type = Language.Zone24Hour;
            Assert.True(zone.Silent);
            zone.Type = Language.ZoneDelayed;
            Assert.False(zone.Silent);
            // Silent is stored as bit 0x10 on top of the type byte, yet the type still reads as
            // delayed, so the page masks that bit when mapping back to a type.
            zone.Silent = true;
            Assert.Equal((byte)ZoneType.Delayed | 0x10, proxy.Configuration.Zones[0].ZoneType);
            Assert.Equal(Language.ZoneDelayed, zone.Type);
            // The fire type turns Silent off again.
            zone.Type = Language.ZoneFire;
            Assert.False(zone.Silent);

            // 0x7F is not a listed line type. With the zone on fire, reading Line gives the 2-EOL
            // open line and writes that value back into the configuration.
            proxy.Configuration.Zones[0].Line.Type = 0x7F;
            Assert.Equal(Language.LineNormalOpen2EOL, zone.Line);
            Assert.Equal((byte)LineType.EOL_2_NO, proxy.Configuration.Zones[0].Line.Type);

            // With true as the third argument the zone is an extender zone, which offers no fire
            // type and only the normally closed line.
            var extender = new ZoneViewModel(proxy, 2, true);
            Assert.DoesNotContain(Language.ZoneFire, extender.Types);
            Assert.Equal(new[] { Language.LineNormalClose }, extender.Lines);
        }

        [Fact]
        public async System.Threading.Tasks.Task PcnPage_PrioritiesAreUniqueAndSwitchTheirChannels()
        {
            var proxy = NewProxy();
            // The delegate supplies the text that ReadImei puts into Imei.
            var pcn = new PcnViewModel(proxy, () => "356938035643809");
            var c = proxy.Configuration;

            // After Wi-Fi is chosen first, bit 0 of GSMSettings is clear for SIM 1 and set for SIM
            // 2, and Wi-Fi is enabled.
            pcn.FirstChannelPriority = Language.Pcn_Wifi;
            Assert.Equal(new byte[] { 2, 1, 3 }, c.ChannelPrior);          // Wi-Fi left the third place
            Assert.Equal(1, c.Wifi.Enable);
            Assert.Equal(0, c.Sims[0].GSMSettings & 1);
            Assert.Equal(1, c.Sims[1].GSMSettings & 1);
            // A channel that already holds a place is left out of the other places' choice lists.
            Assert.DoesNotContain(Language.Pcn_Wifi, pcn.SecondChannelTypesList);

            pcn.SecondChannelPriority = Language.Pcn_Dummy;
            Assert.Equal(new byte[] { 2, 3, 3 }, c.ChannelPrior);          // "none" clears the following places
            // The second place becomes 3, the value that already fills the third place. The
            // channel that held value 1 there is SIM 2, and its bit 0 is cleared.
            Assert.Equal(0, c.Sims[1].GSMSettings & 1);

            pcn.WorkMode = "SIA DC-09";
            pcn.SiaAccount = "1A2B";
            pcn.AlternativeTesting = true;
            await pcn.ReadImei();
            Assert.Equal((byte)PcnWorkMode.SIA_DC_09, c.WorkMode);
            // SIA_acct is a char array, and the first four chars hold the account text.
            Assert.Equal("1A2B", new string(c.SIA_acct, 0, 4));
            Assert.Equal(1, c.AltTestingModeEnable);
            Assert.Equal("356938035643809", pcn.Imei);
            Assert.True(pcn.IsChangedFirstChannelPriority);
        }

        [Fact]
        public void PcnRules_SiaKeyMustBe32HexDigits_AndGprsTestMayNotOutlastVoice()
        {
            var proxy = NewProxy();
            var pcn = new PcnViewModel(proxy, null);

            // 32 hex digits fill the 16-byte key, and the last pair, FF, lands in SIA_key[15].
            pcn.SiaKey = "00112233445566778899AABBCCDDEEFF";
            Assert.Equal(0xFF, proxy.Configuration.SIA_key[15]);
            Assert.Null(pcn["SiaKey"]);
            // Four digits are too short, so the message appears and the key keeps its earlier
            // bytes.
            pcn.SiaKey = "0011";
            Assert.Equal(Language.InvalidCharacters, pcn["SiaKey"]);
            Assert.Equal(0x11, proxy.Configuration.SIA_key[1]);           // a wrong key is not written
            // An empty key is accepted and sets all 16 bytes to zero.
            pcn.SiaKey = "";
            Assert.True(proxy.Configuration.SIA_key.All(b => b == 0));

            // The GPRS period is written even while it conflicts with the voice period: 30 is
            // stored as 1800 in Sims[1].GPRS.TestTimeout, 60 times the page value, and the
            // conflict is only reported.
            pcn.VoiceTestPeriod = 10;
            pcn.GprsTestPeriod = 30;
            Assert.Equal(1800u, proxy.Configuration.Sims[1].GPRS.TestTimeout);
            Assert.Equal(Language.PeriodTestingVoiceGreaterGPRS, pcn["GprsTestPeriod"]);
            // Raising the voice period clears the GPRS message, so the check compares both current
            // values when it is read.
            pcn.VoiceTestPeriod = 60;
            Assert.Null(pcn["GprsTestPeriod"]);
        }

        [Fact]
        public void ChannelPages_WriteSimGprsVoiceWifiAndSmsSettings()
        {
            var proxy = NewProxy();
            var c = proxy.Configuration;

            // SIM page 1 writes Sims[1], and roaming is bit 1 (value 2) of GSMSettings.
            new SimViewModel(proxy, 1).Roaming = true;
            var gprs = new GprsViewModel(proxy, 0) { APN = "internet", FirstIP = "10.0.0.1" };
            new VoiceViewModel(proxy, 1) { FirstPCNOrlan = "0445551234" };
            new WifiViewModel(proxy, 1) { WifiAPN = "office" };
            // Recipient index 2 writes Phone_numbers[2] and enable bit 2 (value 4) of
            // PhoneEnableBits.
            var sms = new SmssViewModel(proxy).SmsRecipients[2];
            sms.PhoneNumber = "+380671234567";
            sms.Enabled = true;

            Assert.Equal(2, c.Sims[1].GSMSettings & 2);
            Assert.Equal("internet", c.Sims[0].GPRS.Apn.Name);
            Assert.Equal("10.0.0.1", gprs.FirstIP);
            Assert.Equal("0445551234", new VoiceViewModel(proxy, 1).FirstPCNOrlan);
            Assert.Equal("office", c.Wifi.APN);
            Assert.Equal("+380671234567", c.SmsConfig.Phone_numbers[2].NumberForDial);
            Assert.Equal(4, c.SmsConfig.PhoneEnableBits & 4);

            new SimViewModel(proxy, 0).Enabled = false;                    // a switched-off channel leaves the priorities
            Assert.Equal(new byte[] { 3, 1, 2 }, c.ChannelPrior);
            var wifi = new WifiViewModel(proxy, 1);
            // Switching Wi-Fi off while it holds a place takes value 2 out of the priorities.
            // Switching it off again, once it holds no place, clears Wi-Fi Enable.
            wifi.Enabled = false;
            Assert.Equal(new byte[] { 3, 1, 3 }, c.ChannelPrior);
            wifi.Enabled = false;                                           // no longer in the priorities
            Assert.Equal(0, c.Wifi.Enable);
        }

        [Fact]
        public void VoicePage_KeepsTheLoadedDtmfMode()
        {
            var proxy = NewProxy();
            // The DTMF mode is seeded at bit 3 and up of WorkSettings, next to bit 0, so the test
            // can check that building the page neither rewrites it nor flags it.
            proxy.Configuration.Sims[1].Voice.WorkSettings = (byte)((byte)DtmfSendTypeEnum.ModemSend << 3 | 1);

            // This overload also takes an operator list, and an empty one is passed.
            var voice = new VoiceViewModel(proxy, 1, new System.Collections.ObjectModel.ObservableCollection<Configurator.CommonViewModel.OperatorViewModel>());

            Assert.Equal(Language.DTMFModem, voice.DTMFType);
            Assert.Equal((byte)((byte)DtmfSendTypeEnum.ModemSend << 3 | 1), proxy.Configuration.Sims[1].Voice.WorkSettings);
            Assert.False(voice.IsChangedDTMFType);
        }

        [Fact]
        public void OtherPages_WriteOutputsRemoteUpdateSmsTextsAndAdditionalSettings()
        {
            var proxy = NewProxy();
            var c = proxy.Configuration;

            var outs = new OutsViewModel(proxy);
            outs.Outs[1].Type = Language.OutPcnControl;
            outs.Outs[1].TextOut = "Ворота";
            // Pages built only through an initializer write their values as the setters run;
            // nothing keeps the object afterwards.
            new FtpSettingsViewModel(proxy) { Port = 2121 };
            new TextsSmsViewModel(proxy).LstTextsSms[0].TextSmsMessage = "Норма";
            // The master password text is stored as its four ASCII bytes packed into one uint,
            // which is what the BitConverter expression in the assert computes.
            var additional = new AdditionalViewModel(proxy) { MasterPassword = "7788", SntpIp = "pool.ntp.org", MonthStartSelect = Language.March };

            Assert.Equal((byte)OutType.PcnControl, c.Outs[1].Type);
            Assert.Equal("Ворота", outs.Outs[1].TextOut);
            Assert.Equal(2121, c.Ftp.Port);
            Assert.Equal("Норма", new TextsSmsViewModel(proxy).LstTextsSms[0].TextSmsMessage);
            Assert.Equal(System.BitConverter.ToUInt32(System.Text.Encoding.ASCII.GetBytes("7788"), 0), c.MasterPassword);
            Assert.Equal("pool.ntp.org", additional.SntpIp);
            Assert.Equal((byte)MonthEnum.March, c.DstStart.Month);
            Assert.True(additional.IsChangedMasterPassword);
        }
    }
}
