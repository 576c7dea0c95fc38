/*
 * Checks each LUN-TK settings page by setting its properties and reading the raw configuration
 * fields they write: channel priorities and test periods, SIM, GPRS and voice settings, SMS
 * recipients and texts, FTP and the additional settings. Every page comes from a fresh device view
 * model through the Page path helper, so each test starts from the default configuration. The rule
 * tests read the page's string indexer, which gives a property's validation message or null, and
 * check that rejected input leaves the stored value as it was.
 */
using System;
using System.Linq;
using System.Text;
using Languages;
using NorbeRex.LunTK.Model;
using NorbeRex.LunTK.Model.Enums;
using NorbeRex.LunTK.ViewModel;
using Xunit;
using static Configurator.Tests.LunTK.LunTKDeviceTests;

namespace Configurator.Tests.LunTK
{
    /// <summary>
    /// LUN-TK settings pages (taken from the device's category tree): each writes its part
    /// into the configuration; then the rules the pages rest on.
    /// </summary>
    public class LunTKPageTests
    {
        [Fact]
        public async System.Threading.Tasks.Task PcnPage_WritesPrioritiesWorkModePanelAndTestPeriods()
        {
            var device = new LunTKDeviceViewModel();
            var pcn = Page<PcnViewModel>(device, 0);
            var c = ProxyOf(device).Configuration;

            // ChannelPrior gets 1 for SIM2 and 0 for SIM1, while the third place, left untouched,
            // holds 2.
            pcn.FirstChannelPriority = Language.Pcn_SIM2;
            pcn.SecondChannelPriority = Language.Pcn_SIM1;
            pcn.WorkMode = pcn.WorkModeList[1];
            pcn.PanelId = "00FF";
            // Test periods are entered in minutes and stored in seconds: 90 gives 5400 for both
            // channels and 60 gives 3600.
            pcn.TestPeriodNotActiveSim = 90;
            pcn.VoiceTestPeriod = 60;
            pcn.LockedVoiceDisable = true;

            Assert.Equal(new byte[] { 1, 0, 2 }, c.ChannelPrior.Take(3));
            // A SIM that has a place in the priorities gets bit 0 of its GSMSettings set.
            Assert.Equal(1, c.Sims[0].GSMSettings & 1);
            Assert.Equal(1, c.Sims[1].GSMSettings & 1);
            Assert.Equal((byte)PcnWorkMode.TcpSurGard, c.CommunicatorMode);
            // The panel number is kept as six ASCII bytes, so "00FF" is padded with two NULs.
            Assert.Equal(Encoding.ASCII.GetBytes("00FF\0\0"), c.PanelId);
            Assert.Equal(5400u, c.ChannelTout[0]);
            Assert.Equal(5400u, c.ChannelTout[1]);
            Assert.Equal(3600u, c.Sims[1].Voice.TestTimeout);
            Assert.Equal(1, c.locked_voice_disable);
            Assert.True(pcn.IsChangedFirstChannelPriority);

            // This constructor takes a delegate that supplies the IMEI, and ReadImei puts its
            // result on the Imei property.
            var imei = new PcnViewModel(ProxyOf(device), () => "356938035643809");
            await imei.ReadImei();
            Assert.Equal("356938035643809", imei.Imei);
        }

        [Fact]
        public void PcnRules_PrioritiesAreUnique_DummyClearsTheRest_AndPanelIdIsUpToSixHexDigits()
        {
            var device = new LunTKDeviceViewModel();
            var pcn = Page<PcnViewModel>(device, 0);
            var c = ProxyOf(device).Configuration;

            pcn.FirstChannelPriority = Language.Pcn_SIM1;
            pcn.SecondChannelPriority = Language.Pcn_SIM2;
            pcn.ThirdChannelPriority = Language.Pcn_SIM1;                   // SIM1 leaves the first place
            // Choosing SIM1 for third clears it from first, which falls back to 2, and SIM2,
            // already chosen for second, is left out of the first place's list.
            Assert.Equal(new byte[] { 2, 1, 0 }, c.ChannelPrior.Take(3));
            Assert.DoesNotContain(Language.Pcn_SIM2, pcn.FirstChannelTypesList);
            pcn.SecondChannelPriority = Language.Pcn_Dummy;                 // "none" clears the following places
            // Once Dummy takes second place, third is reset to 2 as well, and since neither SIM is
            // used any more both lose bit 0 of GSMSettings.
            Assert.Equal(new byte[] { 2, 2, 2 }, c.ChannelPrior.Take(3));
            Assert.Equal(0, c.Sims[0].GSMSettings & 1);
            Assert.Equal(0, c.Sims[1].GSMSettings & 1);

            pcn.PanelId = "12AB";
            pcn.PanelId = "12345G7";
            // "12345G7" has seven characters and a non-hex letter, so the indexer reports it and
            // the stored bytes keep "12AB".
            Assert.Equal(Language.InvalidCharacters, pcn["PanelId"]);
            Assert.Equal(Encoding.ASCII.GetBytes("12AB\0\0"), c.PanelId);   // a wrong number is not written
            pcn.VoiceTestPeriod = 10;
            pcn.GprsTestPeriod = 30;
            // A GPRS test period of 30 against a voice period of 10 is flagged on the GPRS
            // property.
            Assert.Equal(Language.PeriodTestingVoiceGreaterGPRS, pcn["GprsTestPeriod"]);
        }

        [Fact]
        public void ChannelPages_WriteSimGprsAndVoiceSettings_AndASwitchedOffSimLeavesThePriorities()
        {
            var device = new LunTKDeviceViewModel();
            var c = ProxyOf(device).Configuration;
            // Path 0, 1 is the SIM2 page, 0, 0, 0 is SIM1's GPRS page and 0, 1, 1 is SIM2's voice
            // page.
            var sim2 = Page<SimViewModel>(device, 0, 1);
            var gprs = Page<GprsViewModel>(device, 0, 0, 0);
            var voice = Page<VoiceViewModel>(device, 0, 1, 1);

            sim2.Roaming = true;
            sim2.Balance = "*111#";
            gprs.Enabled = true;
            gprs.FirstIP = "10.0.0.1";
            gprs.FirstPort = "5000";
            gprs.NetworkType = true;
            gprs.UpdateApn = "update.apn";
            voice.Enabled = true;
            voice.FirstPCNOrlan = "0445551234";

            // Roaming is bit 1 of GSMSettings, the balance command goes to SIM2's CheckBalansCmd
            // slot, and enabling GPRS sets bit 0 of its WorkSettings.
            Assert.Equal(2, c.Sims[1].GSMSettings & 2);
            Assert.Equal("*111#", c.SmsConfig.CheckBalansCmd[1].NumberForDial);
            Assert.Equal(1, c.Sims[0].GPRS.WorkSettings & 1);
            // NetworkType true shows up on socket 1 as bit 0 and the UDP protocol, while the first
            // address and port go to socket 0.
            Assert.Equal(1, c.Sims[0].Sockets[1].SocketSettings & 1);
            Assert.Equal("10.0.0.1", c.Sims[0].Sockets[0].IP);
            Assert.Equal("5000", c.Sims[0].Sockets[0].Port);
            Assert.Equal("UDP", c.Sims[0].Sockets[1].Protocol);
            Assert.Equal("update.apn", c.GprsUpdates[0].Apn.Name);
            Assert.Equal(1, c.Sims[1].Voice.WorkSettings & 1);
            // The stored number ends with a ';' that the page leaves out when it reads the value
            // back.
            Assert.Equal("0445551234;", c.Sims[1].Voice.FirstPCNOrlan);
            Assert.Equal("0445551234", voice.FirstPCNOrlan);

            var pcn = Page<PcnViewModel>(device, 0);
            pcn.FirstChannelPriority = Language.Pcn_SIM2;
            pcn.SecondChannelPriority = Language.Pcn_SIM1;
            // Switching SIM2 off takes it out of the priorities, so SIM1 moves up to first and
            // second becomes 2, and SIM2's voice channel is disabled too.
            sim2.Enabled = false;
            Assert.Equal(new byte[] { 2, 0 }, c.ChannelPrior.Take(2));
            Assert.Equal(0, c.Sims[1].Voice.WorkSettings & 1);
        }

        [Fact]
        public void SmsPages_WriteRecipientsEventFiltersObjectNameAndOutgoingTexts()
        {
            var device = new LunTKDeviceViewModel();
            var c = ProxyOf(device).Configuration;
            var smss = Page<SmssViewModel>(device, 0, 2);
            var recipient = smss.SmsRecipients[2];

            recipient.PhoneNumber = "+380671234567";
            recipient.Enabled = true;
            recipient.Smss[1].SmsType = true;                               // "alarm sensor" events
            recipient.Call = true;
            smss.ObjectNameSMS = "Склад 7";
            Page<TextsSmsViewModel>(device, 2).LstTextsSms[0].TextSmsMessage = "Норма";

            Assert.Equal("+380671234567", c.SmsConfig.Phone_numbers[2].NumberForDial);
            // Recipient index 2 maps to bit 2 of the enable and call masks, value 4, and event
            // entry 1 sets bit 1, value 2, in that recipient's FilterSet.
            Assert.Equal(4, c.SmsConfig.PhoneEnableBits);
            Assert.Equal(2u, c.SmsConfig.FilterSet[2]);
            Assert.Equal(4, c.SmsConfig.CallToOwnerBits);
            // Texts are stored as big-endian UTF-16: seven characters take 14 bytes and the five
            // of "Норма" take 10.
            Assert.Equal("Склад 7", Encoding.BigEndianUnicode.GetString(c.panelName, 0, 14));
            Assert.Equal("Норма", Encoding.BigEndianUnicode.GetString(c.SmsMessage[0].txt, 0, 10));
            Assert.True(recipient.IsChangedPhoneNumber);

            smss.ObjectNameSMS = new string('x', 21);                       // 20 characters fit in 40 bytes
            Assert.Equal("Склад 7", smss.ObjectNameSMS);
        }

        [Fact]
        public void FtpAndAdditionalPages_WriteRemoteUpdateTimeNotificationsButtonAndZoneTexts()
        {
            var device = new LunTKDeviceViewModel();
            var c = ProxyOf(device).Configuration;
            Page<FtpSettingsViewModel>(device, 1).Port = 2121;
            var additional = Page<AdditionalViewModel>(device, 3);

            additional.MasterPassword = "7788";
            additional.SntpIp = "pool.ntp.org";
            additional.MonthStartSelect = Language.March;
            additional.HourEndSelect = "03:00";
            additional.HoldTime = "2.5";
            additional.KeyNotificationVibro = true;
            additional.EnableExternalButton = true;
            additional.ExternalCid = 145;
            additional.ExternalZoneDescription = "Кнопка у двери";

            Assert.Equal(2121, c.Ftp.Port);
            // The password's four ASCII bytes are read as one UInt32 by BitConverter.
            Assert.Equal(BitConverter.ToUInt32(Encoding.ASCII.GetBytes("7788"), 0), c.MasterPassword);
            Assert.Equal("pool.ntp.org", new string(c.SntpServer, 0, 12));
            Assert.Equal(2, c.DstStart.Month);                              // January is 0, as on LUN-27C
            Assert.Equal(3, c.DstEnd.Hour);
            // Hold time is kept in tenths, so "2.5" is stored as 25.
            Assert.Equal(25, c.TimeButtonToAlarm);
            Assert.Equal(1, c.KeyNotificationVibro);
            Assert.Equal(1, c.EnableExternalButton);
            Assert.Equal(145, c.ExternalCid);
            Assert.Equal("Кнопка у двери", additional.ExternalZoneDescription);
            Assert.True(additional.IsChangedMasterPassword);
        }

        [Fact]
        public void AdditionalRules_ContactIdCodesStayIn100To999_AndLongTextsAreNotWritten()
        {
            var device = new LunTKDeviceViewModel();
            var additional = Page<AdditionalViewModel>(device, 3);

            // 99 is below the allowed range and gets a validation message, while 999 is the upper
            // bound and passes.
            additional.InternalCid = 99;
            additional.ExternalCid = 999;
            Assert.NotNull(additional["InternalCid"]);
            Assert.Null(additional["ExternalCid"]);

            additional.InternalZoneDescription = "Тревожная кнопка";
            // A 21-character description is rejected and the earlier text stays, as with the SMS
            // object name.
            additional.InternalZoneDescription = new string('z', 21);
            Assert.Equal("Тревожная кнопка", additional.InternalZoneDescription);
            additional.HoldTime = "7.0";                                     // not in the list: ignored
            Assert.Equal(string.Empty, additional.HoldTime);
        }
    }
}
