/*
 * Checks the settings pages of the device with three own zones against a proxy from a fresh
 * device. Each property set is followed by asserts on the raw fields it writes, and validation
 * messages are read through the page indexer by property name. The central page's panel type and
 * fire mode drive fields used by other pages, such as zone numbers, line levels, output types and
 * dial timing, so several tests read them back through a second page on the same proxy. Rejected
 * input gives a message and, in the cases checked, leaves the stored field unchanged.
 */
using System.Linq;
using Languages;
using NorbeRex.Lun29C.Model;
using NorbeRex.Lun29C.Model.Enums;
using NorbeRex.Lun29C.ViewModel;
using Xunit;

namespace Configurator.Tests.Lun29C
{
    /// <summary>
    /// LUN-29C settings pages: each writes its part into the configuration proxy;
    /// then the rules the pages rest on.
    /// </summary>
    public class Lun29CPageTests
    {
        /// <summary>
        /// This is the panel type text used by the fire-mode tests.
        /// </summary>
        private const string PhoneLine = "Any by wired Phone-line";

        private static Lun29CConfigurationProxy NewProxy()
        {
            return Lun29CDeviceTests.ProxyOf(new Lun29CDeviceViewModel());
        }

        [Fact]
        public void CentralPage_FireModeOnThePhoneLineTakesTheOwnZones_AndABusPanelEndsIt()
        {
            var proxy = NewProxy();
            var c = proxy.Configuration;
            var central = new CentralViewModel(proxy, null);

            // The type is set first and the mode second; the pair sets jumpers 32, panel PGM
            // numbers 0,1, dial wait 7, dial mode 1 and own zone numbers 0,1,2.
            central.TypeCentral = PhoneLine;
            central.Mode9с = Language.Fire;
            Assert.Equal(32, c.SJumpers);
            Assert.Equal(new byte[] { 0, 1 }, c.mainNumPM);
            Assert.Equal(7, c.DialWaitDialing);
            Assert.Equal(1, c.DialMode);
            Assert.Equal(new byte[] { 0, 1, 2 }, c.mainNumZone);
            var zones = new ZonesViewModel(proxy);
            Assert.Equal("1", zones.NumberGroupZones);                      // fire mode: group 1
            Assert.Equal(Language.LineNormalOpen2EOL, zones.LstZonesFireLun9C[1].FireLine);
            // In fire mode the second zone gets the 2-EOL open levels 1487, 2189, 2891.
            Assert.Equal(new ushort[] { 1487, 2189, 2891 }, c.Zones[1].Line.Level);

            // An output type and a panel PGM entry are seeded so the switch to a bus panel can be
            // seen clearing them.
            c.Outs[0].Type = 3;
            c.PSpgmOn[4] = 9;
            central.TypeCentral = "Spectra Paradox (internal bus)";
            Assert.Equal(2, c.SJumpers);
            Assert.Equal(new byte[] { 5, 6 }, c.mainNumPM);
            Assert.Equal(8, c.DialWaitDialing);
            Assert.Equal(0, c.DialMode);
            // The own zones move to 253, 254, 255, and zone 3 falls back to levels 0, 3700, 64694,
            // which is 0xFCB6, the same levels the other device's page gives a normally closed
            // line.
            Assert.Equal(new byte[] { 253, 254, 255 }, c.mainNumZone);
            Assert.Equal(new ushort[] { 0, 3700, 64694 }, c.Zones[2].Line.Level);
            Assert.Equal(0, c.Outs[0].Type);                               // "armed" output needs the phone line
            Assert.Equal(0, c.PSpgmOn[4]);
            Assert.True(central.IsChangedTypeCentral);
        }

        [Fact]
        public void CentralRules_InstallerCodeIsStoredAsDigitNibbles_EspritNeedsALongDialWait_AlarmButtonsAreInverted()
        {
            var proxy = NewProxy();
            var c = proxy.Configuration;
            var central = new CentralViewModel(proxy, null);

            // The installer code uses digit nibbles, lowest first: "1234" is stored as 0xFFFF4321,
            // with the unused nibbles at F.
            central.InstCode = "1234";
            Assert.Null(central["InstCode"]);
            Assert.Equal(0xFFFF4321u, c.installerCode);
            central.InstCode = "12a4";
            Assert.Equal(Language.InvalidCharactersAllowedNum, central["InstCode"]);
            Assert.Equal(0xFFFF4321u, c.installerCode);                    // a wrong code is not written
            // The valid code clears the error. A second page refreshed with Update decodes
            // 0xFFFF4321 back to "1234".
            central.InstCode = "1234";
            Assert.True(central.IsChangedInstCode);
            var reopened = new CentralViewModel(proxy, null);
            reopened.Update();
            Assert.Equal("1234", reopened.InstCode);

            // With this panel type the dial wait must be 8 to 15, so 7 gets the range message,
            // while the value left from before passes.
            central.TypeCentral = "Paradox Esprit 738";
            Assert.Null(central["WaitingDialing"]);
            central.WaitingDialing = 7;
            Assert.Equal(string.Format(Language.ValidRange, 8, 15), central["WaitingDialing"]);

            // Button 1 reads true, and setting it false stores 0x01, so the stored bit is the
            // inverse of the page value.
            Assert.True(central.AlrmBtn1);
            central.AlrmBtn1 = false;
            Assert.Equal(0x01, c.alarmButtons[0]);
            Assert.True(central.IsChangedAlrmBtn1);
        }

        [Fact]
        public void CentralRules_InstallerCodeWithASignOrSpacesIsNotWritten()
        {
            var proxy = NewProxy();
            var central = new CentralViewModel(proxy, null);
            central.InstCode = "1234";
            Assert.Null(central["InstCode"]);

            // After a valid "1234", a leading plus and a leading space are both rejected, and the
            // stored code stays at 0xFFFF4321.
            central.InstCode = "+123";
            Assert.Equal(Language.InvalidCharactersAllowedNum, central["InstCode"]);
            central.InstCode = " 123";
            Assert.Equal(Language.InvalidCharactersAllowedNum, central["InstCode"]);
            Assert.Equal(0xFFFF4321u, proxy.Configuration.installerCode);
        }

        [Fact]
        public void ZonesPage_HasThreeOwnAndThreeFireZones_AndTheFireLineGoesToTheFirstTwo()
        {
            var proxy = NewProxy();
            var c = proxy.Configuration;
            var zones = new ZonesViewModel(proxy);
            Assert.Equal(3, zones.Zones.Count);
            Assert.Equal(3, zones.LstZonesFireLun9C.Count);

            // The line chosen for the first fire zone is written to both Zones[0] and Zones[1],
            // and the second fire zone shows it too.
            zones.LstZonesFireLun9C[0].FireLine = Language.LineNormalClose2EOL;
            zones.Zones[2].Type = Language.ZoneDelayed;
            zones.Zones[2].TextSms = "Гараж";
            zones.MyGroupSmsTxt = "Дача";

            Assert.Equal((byte)LineType.NormalClose2EOL, c.Zones[0].Line.Type);
            Assert.Equal((byte)LineType.NormalClose2EOL, c.Zones[1].Line.Type);
            Assert.Equal(Language.LineNormalClose2EOL, zones.LstZonesFireLun9C[1].FireLine);
            Assert.Equal(Language.LineNormalClose2EOL, zones.Zones[0].Line);   // reading the zone page keeps the fire line
            Assert.Equal((byte)LineType.NormalClose2EOL, c.Zones[0].Line.Type);
            Assert.Equal(Language.LineNormalOpen, zones.LstZonesFireLun9C[2].FireLine);   // the third has no choice
            Assert.Equal((byte)ZoneType.Delayed, c.Zones[2].ZoneType);
            Assert.Equal("Гараж", new ZoneViewModel(proxy, 3, false).TextSms);
            Assert.Equal("Дача", new ZonesViewModel(proxy).MyGroupSmsTxt);
            Assert.Equal("16", zones.NumberGroupZones);                     // intrusion mode: group 16
        }

        [Fact]
        public void PasswordsPage_StoresUserCodesAsDigitNibbles_AndRejectsLetters()
        {
            var proxy = NewProxy();
            var users = new PasswordsViewModel(proxy).GroupUserPass;

            // User codes use the same nibble storage as the installer code.
            users[0].UserPass = "1234";
            Assert.Null(users[0]["UserPass"]);
            users[1].UserPass = "12a4";
            Assert.Equal(Language.InvalidCharactersAllowedNum, users[1]["UserPass"]);

            Assert.Equal(0xFFFF4321u, proxy.AdditionalConfiguration.KeyboardPass.UserPasswords[0]);
            Assert.Equal(0xFFFFFFFFu, proxy.AdditionalConfiguration.KeyboardPass.UserPasswords[1]);
        }

        [Fact]
        public void PasswordsPage_UserCodeWithASignOrSpacesIsRejected()
        {
            var proxy = NewProxy();
            var users = new PasswordsViewModel(proxy).GroupUserPass;

            // A sign or a space makes the code invalid, and both slots keep their erased
            // 0xFFFFFFFF.
            users[0].UserPass = "+123";
            users[1].UserPass = "123 ";

            Assert.Equal(Language.InvalidCharactersAllowedNum, users[0]["UserPass"]);
            Assert.Equal(Language.InvalidCharactersAllowedNum, users[1]["UserPass"]);
            Assert.Equal(0xFFFFFFFFu, proxy.AdditionalConfiguration.KeyboardPass.UserPasswords[0]);
            Assert.Equal(0xFFFFFFFFu, proxy.AdditionalConfiguration.KeyboardPass.UserPasswords[1]);
        }

        [Fact]
        public void AdditionalPage_MasterPasswordShorterThanFourCharactersOrClearedIsStored()
        {
            var proxy = NewProxy();
            var additional = new AdditionalViewModel(proxy);

            // "12" is stored as its ASCII bytes 0x31 then 0x32 in the low bytes, which reads as
            // 0x3231.
            additional.MasterPassword = "12";
            var shortPassword = proxy.Configuration.MasterPassword;
            // Clearing the password stores 0, and the page shows an empty string.
            additional.MasterPassword = string.Empty;

            Assert.Equal(0x3231u, shortPassword);
            Assert.Equal(0u, proxy.Configuration.MasterPassword);
            Assert.Equal(string.Empty, additional.MasterPassword);
        }

        [Fact]
        public void ChannelPages_WritePcnSimGprsWifiAndSmsSettings()
        {
            var proxy = NewProxy();
            var c = proxy.Configuration;

            var pcn = new PcnViewModel(proxy, () => "356938035643809");
            // Choosing Wi-Fi first puts value 2 in ChannelPrior[0] and enables Wi-Fi.
            pcn.FirstChannelPriority = Language.Pcn_Wifi;
            new SimViewModel(proxy, 1).Roaming = true;
            new GprsViewModel(proxy, 0) { APN = "internet", FirstIP = "10.0.0.1" };
            // SelfIP is parsed into four address bytes, while FirstIP accepts a host name and
            // reads back as the same text.
            var wifi = new WifiViewModel(proxy, 1) { WifiAPN = "office", SelfIP = "192.168.1.10", FirstIP = "pcn.example" };
            var sms = new SmssViewModel(proxy).SmsRecipients[2];
            sms.PhoneNumber = "+380671234567";
            sms.Enabled = true;

            Assert.Equal(2, c.ChannelPrior[0]);
            Assert.Equal(1, c.Wifi.Enable);
            Assert.Equal(2, c.Sims[1].GSMSettings & 2);
            Assert.Equal("internet", c.Sims[0].GPRS.Apn.Name);
            Assert.Equal("10.0.0.1", new GprsViewModel(proxy, 0).FirstIP);
            Assert.Equal("office", c.Wifi.APN);
            Assert.Equal(new byte[] { 192, 168, 1, 10 }, c.Wifi.IPAddres);
            Assert.Equal("pcn.example", new WifiViewModel(proxy, 1).FirstIP);
            Assert.Equal("+380671234567", c.SmsConfig.Phone_numbers[2].NumberForDial);
            Assert.Equal(4, c.SmsConfig.PhoneEnableBits & 4);
        }

        [Fact]
        public void WifiRule_SwitchingOffLeavesThePriorities_EvenWhenItHoldsNone()
        {
            var proxy = NewProxy();
            var c = proxy.Configuration;
            // Wi-Fi is enabled in the initializer and then switched off twice.
            var wifi = new WifiViewModel(proxy, 1) { Enabled = true };

            // The first switch-off takes value 2 out of the places, which leaves 0,1,3.
            wifi.Enabled = false;
            Assert.Equal(new byte[] { 0, 1, 3 }, c.ChannelPrior);
            wifi.Enabled = false;                                           // no longer in the three places
            Assert.Equal(0, c.Wifi.Enable);
        }

        [Fact]
        public void OtherPages_WriteOutputsRemoteUpdateSmsTextsAndAdditionalSettings()
        {
            var proxy = NewProxy();
            var c = proxy.Configuration;

            var outs = new OutsViewModel(proxy);
            // This device has two outputs.
            Assert.Equal(2, outs.Outs.Count);
            // The pulse type stores output type 4 and pulse length 1 in PmOnTout[1]; setting
            // NotUsed later clears that length to 0.
            outs.Outs[1].Type = Language.OutArmingDisarmingPulse;
            // The exit delay of output 1 goes to PmOnDelayTout[0].
            outs.Outs[0].ExitDelayOuts = 30;
            new FtpSettingsViewModel(proxy) { Port = 2121 };
            new TextsSmsViewModel(proxy).LstTextsSms[0].TextSmsMessage = "Норма";
            var additional = new AdditionalViewModel(proxy) { MasterPassword = "7788", SntpIp = "pool.ntp.org", MonthStartSelect = Language.March };

            Assert.Equal(4, c.Outs[1].Type);
            Assert.Equal(1, c.PmOnTout[1]);                                 // a pulse output gets its pulse length
            Assert.Equal(30, c.PmOnDelayTout[0]);
            outs.Outs[1].Type = Language.NotUsed;
            Assert.Equal(0, c.PmOnTout[1]);
            Assert.Equal(2121, c.Ftp.Port);
            Assert.Equal("Норма", new TextsSmsViewModel(proxy).LstTextsSms[0].TextSmsMessage);
            Assert.Equal(System.BitConverter.ToUInt32(System.Text.Encoding.ASCII.GetBytes("7788"), 0), c.MasterPassword);
            Assert.Equal("pool.ntp.org", additional.SntpIp);
            Assert.Equal((byte)MonthEnum.March, c.DstStart.Month);
            Assert.True(additional.IsChangedMasterPassword);
        }
    }
}
