/*
 * Checks the Lun11Mod3 settings pages against the configuration the device packs. Each test takes
 * a proxy over the device loaded by Lun11M3DeviceTests and builds one or more page view models on
 * it. It sets properties the way the UI would, then asserts on proxy.Configuration or
 * proxy.AdditionalConfiguration. Rejected input is checked two ways: the view model's string
 * indexer returns a Language message, and the stored value stays as it was. Where a test needs an
 * as-read state, it edits the configuration and calls proxy.Clone() before building or editing the
 * view model, then checks the IsChanged flags against that state.
 */
using System.Linq;
using Languages;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod3.ViewModel;
using Xunit;

namespace Configurator.Tests.Lun11Mod3
{
    /// <summary>
    /// One short test per settings page (related pages grouped): a setting changed through the page view model
    /// lands in the configuration the device packs; plus the password rules the groups page rests on.
    /// </summary>
    [Collection(Lun11M3DeviceTests.SharedPages)]
    public class Lun11M3PageTests
    {
        /// <summary>
        /// Each test calls this once and asserts only against the proxy it gets back.
        /// </summary>
        private static Lun11M3ConfigurationProxy Proxy()
        {
            return Lun11M3DeviceTests.ProxyOf(Lun11M3DeviceTests.LoadedDevice());
        }

        /// <summary>
        /// The key-reader delegate always returns 0x1234AB, which the ReadKey test expects to see
        /// both as the text "1234AB" and as the stored number. The index selects the group, and the
        /// same index is used in Configuration.Groups and in GroupPasswords.
        /// </summary>
        private static GroupViewModel Group(Lun11M3ConfigurationProxy proxy, int index)
        {
            return new GroupsViewModel(new VariablesGglobal(), proxy, () => 0x1234ABu).Groups[index];
        }

        [Fact]
        public void GroupsPage_WritesDelaysPasswordsKeysAndPhones_IntoItsOwnGroup()
        {
            var proxy = Proxy();
            var group = Group(proxy, 2);

            // Group 2 of the page is checked below at index 2 of both Groups and GroupPasswords.
            group.EntryDelay = 30;
            group.FirePassword = "4321";
            group.Keys[0].ButtonKey = "1A2B";
            group.Keys[1].ForceUserCode = "5555";
            group.UserMobilePhone[0].MobilePhone = "89031112233";

            Assert.Equal(30u, proxy.Configuration.Groups[2].EntryTimeout);
            var passwords = proxy.AdditionalConfiguration.GroupPasswords[2];
            // A password is stored as the uint BitConverter builds from its four ASCII bytes, so
            // the expected value is built the same way here.
            Assert.Equal(System.BitConverter.ToUInt32(System.Text.Encoding.ASCII.GetBytes("4321"), 0), passwords.FirePassword);
            // Key text is read as hexadecimal: "1A2B" becomes 0x1A2B.
            Assert.Equal(0x1A2Bu, passwords.IButtonKeys[0]);
            // Keys[1] is the second user, so its duress code lands at 16 + 1 = 17.
            Assert.Equal(System.BitConverter.ToUInt32(System.Text.Encoding.ASCII.GetBytes("5555"), 0), passwords.UserPasswords[17]);   // duress codes follow the 16 user codes
            // The phone digits are kept as one unsigned 64-bit number.
            Assert.Equal(89031112233ul, passwords.GroupPhoneNumbers[0]);
            // Group 1 still has 0, which shows the key write did not reach a neighbouring group.
            Assert.Equal(0u, proxy.AdditionalConfiguration.GroupPasswords[1].IButtonKeys[0]);
            Assert.True(group.IsChangedEntryDelay && group.Keys[0].IsChangedButtonKey);
            group.FirePassword = string.Empty;   // no password is stored as all ones
            // A cleared fire password becomes 0xFFFFFFFF, not 0.
            Assert.Equal(0xFFFFFFFFu, proxy.AdditionalConfiguration.GroupPasswords[2].FirePassword);
        }

        [Fact]
        public void GroupsPage_UserCodes_AreStoredOnlyWithFourDigits_AndMayNotRepeatTheGroupsPasswords()
        {
            var proxy = Proxy();
            var group = Group(proxy, 0);
            var user = group.Keys[3];

            // "12" is too short: the indexer reports the length error, and the property reads
            // empty because nothing was kept.
            user.UserCode = "12";
            Assert.Equal(Language.IncorrectPasswordLenth, user["UserCode"]);
            Assert.Equal(string.Empty, user.UserCode);

            // Once the group's admin password is "7777", a user code equal to it is refused with
            // PasswordIsUse.
            group.AdminPassword = "7777";
            user.UserCode = "7777";
            Assert.Equal(Language.PasswordIsUse, user["UserCode"]);

            user.UserCode = "2580";
            // A null from the indexer means the field has no error.
            Assert.Null(user["UserCode"]);
            // This test sets no user code for Keys[5], so its duress code is refused.
            group.Keys[5].ForceUserCode = "1111";    // a duress code needs the user's own code
            Assert.Equal(Language.MustBeRegularPasswordOrPair, group.Keys[5]["ForceUserCode"]);
        }

        [Fact]
        public void GroupsPage_ReadKey_StoresTheKeyTheDeviceReads()
        {
            var proxy = Proxy();
            var key = Group(proxy, 1).Keys[2];

            // The command reads the key through the delegate given in Group(). The property
            // changes later, so the test polls with WaitFor instead of asserting at once.
            key.ReadKey.Command.Execute(null);

            Assert.True(Lun11M3DeviceTests.WaitFor(() => key.ButtonKey == "1234AB"));
            // The read key is stored at group 1, slot 2, matching Keys[2] of Group(proxy, 1).
            Assert.Equal(0x1234ABu, proxy.AdditionalConfiguration.GroupPasswords[1].IButtonKeys[2]);
        }

        [Fact]
        public void SchedulePage_WritesTheArmTimeOfTheSelectedGroupAndDay_InMinutes()
        {
            var proxy = Proxy();
            // SelectIndTab picks the schedule row being edited (here 3). Each GroupStage entry is
            // one column of timeArm.
            var page = new StageGroupsViewModel(new VariablesGglobal(), proxy) { SelectIndTab = 3 };

            page.GroupStage[1].ArmTime = "18:30";
            page.GroupStage[2].ArmTime = "25:99";    // not a time: nothing written

            // "18:30" is stored as 18 × 60 + 30 = 1110 minutes.
            Assert.Equal(18 * 60 + 30, proxy.Configuration.GroupSchedule[3].timeArm[1]);
            Assert.Equal(0, proxy.Configuration.GroupSchedule[3].timeArm[2]);
            // Row 0 in the same column keeps 0, so only the selected row was written.
            Assert.Equal(0, proxy.Configuration.GroupSchedule[0].timeArm[1]);
            Assert.True(page.GroupStage[1].IsChangedArmTime);
        }

        [Fact]
        public void ExtendersAndZonesPages_EnableAnExtender_AndPutAZoneIntoAGroup()
        {
            var proxy = Proxy();
            // Extenders[1] maps to bit 1 (0x0002) of EnableExtender.
            new ExtendersViewModel(proxy).Extenders[1].Enabled = true;
            var zone = new ZonesViewModel(proxy).Zones[3];

            // The page shows groups starting at 1, so setting 5 stores 4.
            zone.Group = 5;

            Assert.Equal(0x0002, proxy.Configuration.EnableExtender & 0x0002);
            Assert.Equal(4, proxy.Configuration.Zones[3].Group);   // stored zero based
        }

        [Fact]
        public void ZonesPage_AGrifZonesPushTimeBeyondEighteenHours_IsNotStored()
        {
            var proxy = Proxy();
            // Zone 2 is put in group 0, and group 0 gets type 4, before the page is built. The
            // test name treats this setup as a grif zone.
            proxy.Configuration.Zones[2].Group = 0;
            proxy.Configuration.Groups[0].GroupType = 4;
            var zone = (OwnZoneViewModel)new ZonesViewModel(proxy).Zones[2];

            // "10:00:00" is stored as 10 × 3600 = 36000 seconds.
            zone.TimeToPush = "10:00:00";
            // 19 hours is past the limit in the test name, so 36000 stays.
            zone.TimeToPush = "19:00:00";

            Assert.Equal(36000, proxy.Configuration.GrifZoneSettings[2].TimeToPush);
        }

        [Fact]
        public void KeyboardsAndBusPages_EnableKeyboardsAndALind()
        {
            var proxy = Proxy();
            // A count of "2" enables keyboards 0 and 1, so EnableKeyboard becomes 0x0003.
            new KeyboardsViewModel(proxy).KeyboardsCount = "2";
            var lind = new LindsViewModel(proxy).Linds[0];
            lind.Enabled = true;

            Assert.Equal(0x0003, proxy.Configuration.EnableKeyboard);
            // The lind's bit in EnableTAN sits at its Number.
            Assert.NotEqual(0u, proxy.Configuration.EnableTAN & (1u << lind.Number));
        }

        [Fact]
        public void ConnectionPages_GprsVoiceLanTk17_WriteTheirSims_AndTheirFields()
        {
            var proxy = Proxy();
            // Index 1 is the second SIM, and the second SIM's block is the only one expected to
            // change.
            new GprsViewModel(proxy, 1).APN = "internet.example";
            new VoiceViewModel(proxy, 1).FirstPCNOrlan = "1234";
            new LanComViewModel(proxy).SelfIP = "192.168.10.20";
            var tk17 = new TK17ViewModel(proxy);
            tk17.FirstPCNOrlan = "84951234567";
            tk17.Enabled = true;

            Assert.Equal("internet.example", proxy.Configuration.Sims[1].GPRS.Apn.Name);
            Assert.NotEqual("internet.example", proxy.Configuration.Sims[0].GPRS.Apn.Name);
            Assert.Equal("1234;", proxy.Configuration.Sims[1].Voice.FirstPCNOrlan);   // the panel reads numbers up to the ";"
            // The dotted address text is stored as four bytes.
            Assert.Equal(new byte[] { 192, 168, 10, 20 }, proxy.Configuration.Lancom.IPAddres);
            Assert.Equal("84951234567", proxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial);
            Assert.Equal(1, proxy.Configuration.Tk17Configuration.enabled);
            // Enabling TK17 also sets bit 0x2000 of EnableMON, besides its own enabled field.
            Assert.Equal(0x2000u, proxy.Configuration.EnableMON & 0x2000u);
        }

        [Fact]
        public void PcnPage_PutsAChannelOnOnePriorityOnly_AndReadsTheImei()
        {
            var proxy = Proxy();
            // The IMEI delegate returns a fixed string, and ReadImeiCommand copies it into Imei.
            var page = new NewPcnViewModel(proxy, () => "356938035643809");

            page.FirstChannelPriority = Language.Pcn_SIM2;
            // Picking the same channel for the second priority moves it there and does not copy
            // it.
            page.SecondChannelPriority = Language.Pcn_SIM2;
            page.ReadImeiCommand.Execute(null);

            Assert.Equal(1, proxy.Configuration.ChannelPrior[1]);
            Assert.Equal(4, proxy.Configuration.ChannelPrior[0]);   // its former place is left empty
            Assert.Equal("356938035643809", page.Imei);
        }

        [Fact]
        public void SimAndSmsPages_SwitchASimOff_AndWriteARecipientsEvents()
        {
            var proxy = Proxy();
            proxy.Configuration.Sims[1].GSMSettings = 0x01;   // SIM 2 in use when read
            // Clone makes SIM 2 being on the as-read state, so switching it off counts as a
            // change.
            proxy.Clone();
            var sim = new SimViewModel(proxy, 1);
            var recipient = new SmssViewModel(proxy).SmsRecipients[2];

            sim.Enabled = false;
            recipient.Enabled = true;
            // Recipient 2 maps to bit 2 (0x04) of PhoneEnableBits. Ticking one of its events gives
            // FilterSet[2] a nonzero value.
            recipient.Smss[1].SmsType = true;

            Assert.Equal(0, proxy.Configuration.Sims[1].GSMSettings & 0x01);
            Assert.True(sim.IsChangedEnabled);
            Assert.Equal(0x04, proxy.Configuration.SmsConfig.PhoneEnableBits & 0x04);
            Assert.NotEqual(0u, proxy.Configuration.SmsConfig.FilterSet[2]);
        }

        [Fact]
        public void DozorAndSirensPages_WriteTheirOwnCameraAndTimeouts()
        {
            var proxy = Proxy();
            new DozorCameraViewModel(proxy, 2).TimerDoPhoto = 9;
            var sirens = new SirensViewModel(proxy);
            sirens.FireTimeout = 180;
            // Siren 0 in group 3 sets bit 0 of the SirenMask of group index 2.
            sirens.Sirens[0].Group3 = true;

            Assert.Equal(9, proxy.Configuration.DozorConf[2].timer_do_photo);
            Assert.Equal(0, proxy.Configuration.DozorConf[0].timer_do_photo);
            Assert.Equal(180, proxy.Configuration.SirenTimeouts.Fire);
            Assert.Equal(1, proxy.Configuration.Groups[2].SirenMask & 1);
            Assert.True(sirens.IsChangedFireTimeout);
        }

        [Fact]
        public void FireOutputsMrvFtpAdditionalPages_WriteTheirFields()
        {
            var proxy = Proxy();
            new FireViewModel(proxy).WaitTimeout = 12;
            // Group2 of output 1 maps to bit 1 (0x0002) of that output's GroupMask.
            new OutsViewModel(proxy).Outs[1].Group2 = true;
            new MRV8ViewModel(proxy).Enabled = true;
            new FtpSettingsViewModel(proxy).ServerName = "update.example";
            new AdditionalViewModel(proxy).MasterPassword = "9876";

            Assert.Equal(12, proxy.Configuration.FireConfig.WaitTimeout);
            Assert.Equal(0x0002, proxy.Configuration.Outs[1].GroupMask & 0x0002);
            Assert.Equal(0x4000u, proxy.Configuration.EnableMON & 0x4000u);
            Assert.Equal("update.example", proxy.Configuration.Ftp.ServerName);
            // A new page reads "9876" back from the stored number, so the text survives storage.
            Assert.Equal("9876", new AdditionalViewModel(proxy).MasterPassword);
        }

        [Fact]
        public void RadioPages_TestTimeoutAndCounts_EnableTheFirstDevices()
        {
            var proxy = Proxy();
            // The timeout is entered in minutes and stored in seconds: 30 becomes 1800.
            new WirelessSystemViewModel(proxy, () => string.Empty).TestTimeoutWrlsConnect = 30;
            // 20 zones fill all 16 bits of word 0 (0xFFFF) and 4 bits of word 1 (0x000F). Word 2
            // stays 0.
            new WirelesZonesViewModel(proxy).WirelesZonesCount = "20";
            // With 3 sirens the mask has its low three bits clear and every higher bit set
            // (0xFFF8).
            new WirelesSirensViewModel(proxy) { WirelesSirensCount = "3" };
            // With 2 outputs, bits 0 and 1 of the disabled mask are clear and bit 2 is set.
            new WirelessOutputsViewModel(proxy).WirelesOutputsCount = "2";

            Assert.Equal(30u * 60, proxy.Configuration.TestTimeoutWrlsConnect);
            Assert.Equal(new ushort[] { 0xFFFF, 0x000F, 0 }, proxy.Configuration.EnableWirelesZones);
            Assert.Equal(0xFFF8, proxy.Configuration.WirelessSirens.enabledMask);
            Assert.Equal(0, proxy.Configuration.WirelessOutDisabledMask & 0x0003);
            Assert.NotEqual(0, proxy.Configuration.WirelessOutDisabledMask & 0x0004);
        }

        [Fact]
        public void RadioZonesPage_ClearsTheGroupsOfTheRadioZonesOnly()
        {
            var proxy = Proxy();
            proxy.Configuration.Groups[2].ZonesMask[4] |= 1u;          // keyboard zone 129 in group 3
            // Word 5, bit 23 is zone 5 × 32 + 23 + 1 = 184. Word 4, bit 0 is zone 4 × 32 + 1 =
            // 129.
            proxy.Configuration.Groups[2].ZonesMask[5] |= 1u << 23;    // radio zone 40 (zone 184) in group 3

            // Setting the count rewrites the group zone masks, and the asserts check that only
            // radio zones are affected.
            new WirelesZonesViewModel(proxy).WirelesZonesCount = "20";

            Assert.Equal(1u, proxy.Configuration.Groups[2].ZonesMask[4] & 1u);
            Assert.Equal(0u, proxy.Configuration.Groups[2].ZonesMask[5] & (1u << 23));   // beyond the 20 radio zones in use
        }

        [Fact]
        public void CsdPage_SwitchingCsdOn_SwitchesVoiceOff_AndKeepsItsOtherSettings()
        {
            var proxy = Proxy();
            proxy.Configuration.Sims[0].Voice.WorkSettings = 0x03;   // voice on, roaming allowed

            new CsdViewModel(proxy, 0).Enabled = true;

            // 0x03 becomes 0x02: bit 0 is cleared and bit 1 is kept.
            Assert.Equal(0x02, (int)proxy.Configuration.Sims[0].Voice.WorkSettings);
            Assert.Equal(0x01, proxy.Configuration.Sims[0].CSD.WorkSettings & 0x01);
        }

        [Fact]
        public void AdditionalPage_MasterPassword_ShorterThanFourCharacters_OrCleared()
        {
            var proxy = Proxy();
            var page = new AdditionalViewModel(proxy);

            // "12" is stored from its two ASCII bytes 0x31 and 0x32 as 0x3231.
            page.MasterPassword = "12";
            Assert.Equal(0x3231u, proxy.Configuration.MasterPassword);
            page.MasterPassword = string.Empty;
            // Unlike a group fire password, a cleared master password is stored as 0.
            Assert.Equal(0u, proxy.Configuration.MasterPassword);
            Assert.Equal(string.Empty, page.MasterPassword);
        }

        [Fact]
        public void GroupsPage_CodesWithALetter_AreNotStored()
        {
            var proxy = Proxy();
            var user = Group(proxy, 0).Keys[6];

            // Neither code is kept. The indexer names the digits-only rule for the user code.
            user.UserCode = "12a4";
            user.ForceUserCode = "98b6";

            Assert.Equal(Language.InvalidCharactersOnlyNumbers, user["UserCode"]);
            Assert.Equal(string.Empty, user.UserCode);
            Assert.Equal(string.Empty, user.ForceUserCode);
        }

        [Fact]
        public void RadioIdFields_TextThatIsNoId_IsNotStored()
        {
            var proxy = Proxy();
            // Valid IDs are stored first, so the invalid text below can be checked against them.
            var zone = new WirelesZoneViewModel(proxy, 0) { WirelesZoneID = "00A1B2C3" };
            var siren = new WirelesSirenViewModel(proxy, 0) { WirelesSirenId = "00C3B2A1" };

            // "12G4" and "XYZ" are not hexadecimal, so the stored IDs must not change.
            zone.WirelesZoneID = "12G4";
            siren.WirelesSirenId = "XYZ";

            Assert.Equal(0x00A1B2C3u, proxy.Configuration.WirelessZones[0].SensorId);
            Assert.Equal(0x00C3B2A1u, proxy.Configuration.WirelessSirens.wid[0]);
        }

        [Fact]
        public void RadioOutputsPage_CrowReceiver_ShowsTheOriginalIdAsRead_AndChecksTheLastOutput()
        {
            var proxy = Proxy();
            // Receiver type 7 is set before the output view models are built.
            proxy.Configuration.WirelessZonesRecieverType = 7;
            var output = new WirelessOutputViewModel(proxy, 0);
            var last = new WirelessOutputViewModel(proxy, 15);

            output.WirelessOutputId = "12345601";
            last.WirelessOutputId = "65432101";
            // Clone makes the valid IDs the as-read state. The rejected "12G" then leaves the
            // shown ID unchanged and IsChanged false.
            proxy.Clone();
            output.WirelessOutputId = "12G";   // not a number: nothing stored

            Assert.Equal("12345601", output.WirelessOutputId);
            Assert.False(output.IsChangedWirelessOutputId);
            // The last output's ID differs from the first one's, so its indexer reports no error.
            Assert.Null(last["WirelessOutputId"]);
        }
    }
}
