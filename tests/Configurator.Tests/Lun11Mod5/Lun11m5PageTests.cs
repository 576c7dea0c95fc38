/*
 * Checks the Lun11Mod5 settings pages against the configuration the device packs. Every test takes
 * a proxy from Lun11m5DeviceTests and builds page view models over it. It changes properties the
 * way the UI would, then reads the result from Configuration or AdditionalConfiguration. Group
 * passwords live in one GroupPass block, as arrays indexed by group or user, and user codes are
 * edited through a separate KeysPasswordsViewModel. Tests that need an as-read state change the
 * configuration and call proxy.Clone() first, then expect IsChanged to stay false for values that
 * were only loaded. Refused input is checked through the view model's string indexer, and through
 * the stored value or the shown text staying as it was.
 */
using System.Linq;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.ViewModel;
using Xunit;

namespace Configurator.Tests.Lun11Mod5
{
    /// <summary>
    /// One short test per settings page (related pages grouped): a setting changed through the page view model
    /// lands in the configuration the device packs.
    /// </summary>
    [Collection(Lun11m5DeviceTests.SharedPages)]
    public class Lun11m5PageTests
    {
        /// <summary>
        /// Each test calls this once and asserts only against the proxy returned.
        /// </summary>
        private static Lun11m5ConfigurationProxy Proxy()
        {
            return Lun11m5DeviceTests.ProxyOf(Lun11m5DeviceTests.LoadedDevice());
        }

        [Fact]
        public void GroupsPage_WritesDelaysAndPasswords_AndMarksTheChange()
        {
            var proxy = Proxy();
            // The groups page's key-reader delegate returns 0 here. No test in this class executes
            // a key read.
            var group = new GroupsViewModel(proxy, () => 0u).Groups[2];

            group.EntryDelay = 30;
            group.FirePassword = "4321";

            Assert.Equal(30u, proxy.Configuration.Groups[2].EntryTimeout);
            Assert.Equal(System.BitConverter.ToUInt32(System.Text.Encoding.ASCII.GetBytes("4321"), 0),
                proxy.AdditionalConfiguration.GroupPass.FirePassword[2]);
            Assert.True(group.IsChangedEntryDelay);
            group.FirePassword = string.Empty;   // no password is stored as all ones
            // Clearing the password writes 0xFFFFFFFF, not 0.
            Assert.Equal(0xFFFFFFFFu, proxy.AdditionalConfiguration.GroupPass.FirePassword[2]);
        }

        [Fact]
        public void KeysPage_WritesAUsersCode_OnlyWhenItHasFourDigits()
        {
            var proxy = Proxy();
            // LstKeysPass[4] edits strUser[4].
            var user = new KeysPasswordsViewModel(new VariablesGglobal(), proxy, () => 0u).LstKeysPass[4];

            user.UserCode = "1234";
            // The stored value is captured after the valid code, so the too-short code can be
            // compared against it.
            var stored = proxy.AdditionalConfiguration.GroupPass.strUser[4].pass;
            // "12" is refused. Both the stored number and the shown text keep "1234".
            user.UserCode = "12";

            // A value other than 0xFFFFFFFF shows that "1234" was written.
            Assert.NotEqual(0xFFFFFFFFu, stored);
            Assert.Equal(stored, proxy.AdditionalConfiguration.GroupPass.strUser[4].pass);
            Assert.Equal("1234", user.UserCode);
        }

        [Fact]
        public void KeysPage_AfterAGroupIsChosen_AClickOnAKeySelectsThatKey()
        {
            var proxy = Proxy();
            // group_mask 0x0004 is bit 2, the third group. strUser[20] and strUser[30] are users
            // 21 and 31.
            proxy.AdditionalConfiguration.GroupPass.strUser[20].group_mask = 0x0004;   // users 21 and 31 in group 3
            proxy.AdditionalConfiguration.GroupPass.strUser[30].group_mask = 0x0004;
            var page = new KeysPasswordsViewModel(new VariablesGglobal(), proxy, () => 0u);

            // The group is chosen by its display text, leading space included. The list then holds
            // only users in that group, which here is 2 entries.
            page.SelectGroup = " 3";
            // Clicking the second filtered entry makes it the selected item and sets the selected
            // index to 1.
            page.LstKeysPass[1].MouseLeftButtonUpCommand.Execute(null);

            Assert.Equal(2, page.LstKeysPass.Count);
            Assert.Same(page.LstKeysPass[1], page.SelectedListRight);
            Assert.Equal(1, page.ListSelectedIndex);
        }

        [Fact]
        public void KeysPage_CodesWithALetter_AreNotStored()
        {
            var proxy = Proxy();
            var user = new KeysPasswordsViewModel(new VariablesGglobal(), proxy, () => 0u).LstKeysPass[6];

            // Neither code is stored. The indexer reports the digits-only rule for the user code,
            // and both fields read empty.
            user.UserCode = "12a4";
            user.ForceUserCode = "98b6";

            Assert.Equal(Languages.Language.InvalidCharactersOnlyNumbers, user["UserCode"]);
            Assert.Equal(string.Empty, user.UserCode);
            Assert.Equal(string.Empty, user.ForceUserCode);
        }

        [Fact]
        public void ExtendersAndZonesPages_EnableAnExtender_AndPutAZoneIntoAGroup()
        {
            var proxy = Proxy();
            // Extender 1 maps to bit 1 (0x0002) of EnableExtender.
            new ExtendersViewModel(proxy).Extenders[1].Enabled = true;
            var zone = new ZonesViewModel(proxy).Zones[3];

            // The page counts groups from 1, so 5 is stored as 4.
            zone.Group = 5;

            Assert.Equal(0x0002, proxy.Configuration.EnableExtender & 0x0002);
            Assert.Equal(4, proxy.Configuration.Zones[3].Group);   // stored zero based
        }

        [Fact]
        public void ZonesPage_AGroupByteOfAnErasedPanel_ShowsTheLastGroup()
        {
            var proxy = Proxy();
            // 0xFF is written as the zone's group byte before the page is built.
            proxy.Configuration.Zones[2].Group = 0xFF;

            var zone = (OwnZoneViewModel)new ZonesViewModel(proxy).Zones[2];

            // The page shows group 16 for that byte and does not treat the zone as a grif zone.
            Assert.Equal(16, zone.Group);
            Assert.False(zone.GrifZone);
        }

        [Fact]
        public void ZonesPage_AGrifZonesPushTimeBeyondEighteenHours_IsNotStored()
        {
            var proxy = Proxy();
            // Zone 2 is placed in group 0, and group 0 gets type 4, before the page is built.
            proxy.Configuration.Zones[2].Group = 0;
            proxy.Configuration.Groups[0].GroupType = 4;
            var zone = (OwnZoneViewModel)new ZonesViewModel(proxy).Zones[2];

            // "10:00:00" is stored as 10 × 3600 = 36000 seconds.
            zone.TimeToPush = "10:00:00";
            // 19 hours is past the limit in the test name, so 36000 is kept.
            zone.TimeToPush = "19:00:00";

            Assert.Equal(36000, proxy.Configuration.GrifZoneSettings[2].TimeToPush);
        }

        [Fact]
        public void CrowVideoPage_ALoadedCameraKeepsItsSettings()
        {
            var proxy = Proxy();
            // The settings are written before the page exists. Constructing the page must leave
            // them as they are.
            proxy.Configuration.CrowVideoConfig[2].CameraSettings = 0x12345678;

            new CrowVideoViewModel(proxy, 2, 146);

            Assert.Equal(0x12345678u, proxy.Configuration.CrowVideoConfig[2].CameraSettings);
        }

        [Fact]
        public void KeyboardsPage_CountEnablesTheFirstKeyboards_TheirZones_AndTheBusMask()
        {
            var proxy = Proxy();
            var page = new KeyboardsViewModel(proxy);

            // "3" sets bits 0 to 2 (0x0007) in EnableKeyboard and in the upper 16 bits of
            // EnableMON. It also adds one zone per keyboard, numbered from 129.
            page.KeyboardsCount = "3";

            Assert.Equal(0x0007, proxy.Configuration.EnableKeyboard);
            Assert.Equal(0x0007u, (proxy.Configuration.EnableMON >> 16) & 0xFFFF);
            Assert.Equal(3, page.Keyboards.Count);
            Assert.Equal(new[] { 129, 130, 131 }, page.Zones.Select(z => z.Number));
            // Lowering the count to 1 shrinks both masks and the zone list.
            page.KeyboardsCount = "1";
            Assert.Equal(0x0001, proxy.Configuration.EnableKeyboard);
            Assert.Single(page.Zones);
        }

        [Fact]
        public void BusPage_EnablesALindOnTheTanBus()
        {
            var proxy = Proxy();
            var lind = new LindsViewModel(proxy).Linds[0];

            lind.Enabled = true;

            // The enabled lind's bit in EnableTAN sits at its Number.
            Assert.NotEqual(0u, proxy.Configuration.EnableTAN & (1u << lind.Number));
        }

        [Fact]
        public void ConnectionPages_SimGprsVoiceLanTk17_WriteTheirSims_AndTheirFields()
        {
            var proxy = Proxy();
            // Index 1 is the second SIM, and the first SIM's APN must differ.
            new GprsViewModel(proxy, 1).APN = "internet.example";
            new VoiceViewModel(proxy, 1).FirstPCNOrlan = "1234";
            new LanComViewModel(proxy).SelfIP = "192.168.10.20";
            new Tk17ViewModel(proxy).FirstPCNOrlan = "84951234567";

            Assert.Equal("internet.example", proxy.Configuration.Sims[1].GPRS.Apn.Name);
            Assert.NotEqual("internet.example", proxy.Configuration.Sims[0].GPRS.Apn.Name);
            Assert.Equal("1234;", proxy.Configuration.Sims[1].Voice.FirstPCNOrlan);   // the panel reads numbers up to the ";"
            // The dotted address text is stored as four bytes.
            Assert.Equal(new byte[] { 192, 168, 10, 20 }, proxy.Configuration.Lancom.IPAddres);
            Assert.Equal("84951234567", proxy.Configuration.Tk17Config.PcnConfig.uDialNumb[0].NumberForDial);
        }

        [Fact]
        public void VoicePage_KeepsTheDtmfModeRead()
        {
            var proxy = Proxy();
            proxy.Configuration.Sims[1].Voice.WorkSettings = 0x08;   // DTMF sent automatically
            // Clone makes 0x08 the as-read value before the page loads it.
            proxy.Clone();

            // This constructor also takes an operator list, which is empty here.
            var page = new VoiceViewModel(proxy, 1, new System.Collections.ObjectModel.ObservableCollection<global::Configurator.CommonViewModel.OperatorViewModel>());

            // Loading shows the automatic DTMF mode, leaves the stored byte as 0x08 and flags no
            // change.
            Assert.Equal(Languages.Language.DTMFAuto, page.DTMFType);
            Assert.Equal(0x08, proxy.Configuration.Sims[1].Voice.WorkSettings);
            Assert.False(page.IsChangedDTMFType);
        }

        [Fact]
        public void SimPage_SwitchingTheSimOff_StopsItsChannels_AndDropsItFromThePriorities()
        {
            var proxy = Proxy();
            proxy.Configuration.Sims[1].GSMSettings = 0x01;   // SIM 2 in use when read
            // Clone makes SIM 2 being on the as-read state, so switching it off counts as a
            // change.
            proxy.Clone();
            var sim = new SimViewModel(proxy, 1);
            // The GPRS settings and the first priority are set after the page is built. The
            // asserts show the switch-off acts on the values present at that moment.
            proxy.Configuration.Sims[1].GPRS.WorkSettings = 0x03;
            proxy.Configuration.ChannelPrior[0] = 1;   // SIM 2 first

            // GSM bit 0 is cleared and GPRS goes from 0x03 to 0x02. The SIM's first priority slot
            // is replaced by 4, the value this test expects for an emptied slot.
            sim.Enabled = false;

            Assert.Equal(0, proxy.Configuration.Sims[1].GSMSettings & 0x01);
            Assert.Equal(0x02, proxy.Configuration.Sims[1].GPRS.WorkSettings);
            Assert.Equal(4, proxy.Configuration.ChannelPrior[0]);
            Assert.True(sim.IsChangedEnabled);
        }

        [Fact]
        public void SmsPage_WritesTheEventFilterOfARecipient()
        {
            var proxy = Proxy();
            var recipient = new SmssViewModel(proxy).SmsRecipients[2];

            // Recipient 2 maps to bit 2 (0x04) of PhoneEnableBits.
            recipient.Enabled = true;
            // Event 1 of the recipient sets bit 1, so FilterSet[2] becomes 2. The recipient offers
            // 6 events.
            recipient.Smss[1].SmsType = true;

            Assert.Equal(0x04, proxy.Configuration.SmsConfig.PhoneEnableBits & 0x04);
            Assert.Equal(6, recipient.Smss.Count);
            Assert.Equal(2u, proxy.Configuration.SmsConfig.FilterSet[2]);
            Assert.True(recipient.Smss[1].IsChangedSmsType);
        }

        [Fact]
        public void DozorCameraPages_EachWriteTheirOwnCamera()
        {
            var proxy = Proxy();

            new DozorCameraViewModel(proxy, 2).TimerDoPhoto = 9;
            // Two pages on cameras 2 and 3 each write only their own entry, and camera 0 keeps 0.
            new DozorCameraViewModel(proxy, 3).TimerDoPhoto = 4;

            Assert.Equal(9, proxy.Configuration.DozorConfig[2].timer_do_photo);
            Assert.Equal(4, proxy.Configuration.DozorConfig[3].timer_do_photo);
            Assert.Equal(0, proxy.Configuration.DozorConfig[0].timer_do_photo);
        }

        [Fact]
        public void DozorCameraPages_SwitchingTheLastCameraOff_SwitchesDozorOff_WhateverItsResolution()
        {
            var proxy = Proxy();
            var camera = new DozorCameraViewModel(proxy, 1) { Enabled = true };
            // The camera is enabled and given a resolution before being switched off.
            camera.Resolution = Languages.Language.Resolution720x576;

            // The test expects CameraSettings to end at 0x02 after 720x576 was chosen. DozorEnable
            // drops to 0 because no camera remains on.
            camera.Enabled = false;

            Assert.Equal(0x02, proxy.Configuration.DozorConfig[1].CameraSettings);
            Assert.Equal(0, proxy.Configuration.DozorEnable);
        }

        [Fact]
        public void SirensPage_WritesTimeouts_AndTheGroupsOfASiren()
        {
            var proxy = Proxy();
            var page = new SirensViewModel(proxy);

            page.FireTimeout = 180;
            // Group3 of siren 0 sets bit 0 of the SirenMask at group index 2.
            page.Sirens[0].Group3 = true;

            Assert.Equal(180, proxy.Configuration.SirenTimeouts.Fire);
            Assert.Equal(1, proxy.Configuration.Groups[2].SirenMask & 1);
            Assert.True(page.IsChangedFireTimeout);
        }

        [Fact]
        public void FireOutputsMrvFtpAdditionalPages_WriteTheirFields()
        {
            var proxy = Proxy();
            new FireViewModel(proxy).WaitTimeout = 12;
            // Group2 of output 1 maps to bit 1 (0x0002) of that output's GroupMask.
            new OutsViewModel(proxy).Outs[1].Group2 = true;
            new FtpSettingsViewModel(proxy).ServerName = "update.example";
            new AdditionalViewModel(proxy).MasterPassword = "9876";

            Assert.Equal(12, proxy.Configuration.FireConfig.WaitTimeout);
            Assert.Equal(0x0002, proxy.Configuration.Outs[1].GroupMask & 0x0002);
            Assert.Equal("update.example", proxy.Configuration.Ftp.ServerName);
            // A fresh page reads "9876" back from the stored number.
            Assert.Equal("9876", new AdditionalViewModel(proxy).MasterPassword);
        }

        [Fact]
        public void AdditionalPage_TakesAMasterPasswordWhileItIsTyped_AndClearsIt()
        {
            var proxy = Proxy();
            var page = new AdditionalViewModel(proxy);

            // The password is typed in full, then shortened, then cleared. The stored value
            // follows each step and ends at 0.
            page.MasterPassword = "9876";
            page.MasterPassword = "98";
            page.MasterPassword = string.Empty;

            Assert.Equal(0u, proxy.Configuration.MasterPassword);
            Assert.Equal(string.Empty, page.MasterPassword);
        }

        [Fact]
        public void RadioSystemPage_WritesTheReceiverTestTimeoutInSeconds()
        {
            var proxy = Proxy();
            // The timeout is entered in minutes and stored in seconds: 30 becomes 1800.
            new WirelessSystemViewModel(proxy, () => string.Empty).TestTimeoutWrlsConnect = 30;

            Assert.Equal(30u * 60, proxy.Configuration.TestTimeoutWrlsConnect);
        }

        [Fact]
        public void SchedulePage_WritesTheArmTimeOfTheSelectedGroupAndDay_InMinutes()
        {
            var proxy = Proxy();
            var page = new StageGroupsViewModel(new VariablesGglobal(), proxy) { SelectIndTab = 3 };

            page.GroupStage[1].ArmTime = "18:30";
            page.GroupStage[2].ArmTime = "25:99";    // not a time: nothing written

            Assert.Equal(18 * 60 + 30, proxy.Configuration.GroupSchedule[3].timeArm[1]);
            Assert.Equal(0, proxy.Configuration.GroupSchedule[3].timeArm[2]);
            Assert.Equal(0, proxy.Configuration.GroupSchedule[0].timeArm[1]);
            Assert.True(page.GroupStage[1].IsChangedArmTime);
        }

        [Fact]
        public void RadioZonesSirensOutputsPages_CountsEnableTheFirstDevices_AndFreeTheRest()
        {
            var proxy = Proxy();
            // 20 zones fill word 0 (0xFFFF) and 4 bits of word 1 (0x000F).
            new WirelesZonesViewModel(proxy).WirelesZonesCount = "20";
            // 3 sirens leave the low three mask bits clear (0xFFF8) and the page lists 3 sirens.
            // The unused siren 3 gets its ID reset to 0xFFFFFFFF.
            var sirens = new WirelesSirensViewModel(proxy) { WirelesSirensCount = "3" };
            // 2 outputs clear bits 0 and 1 of the disabled mask and leave bit 2 set.
            new WirelessOutputsViewModel(proxy).WirelesOutputsCount = "2";

            Assert.Equal(new ushort[] { 0xFFFF, 0x000F, 0 }, proxy.Configuration.EnableWirelesZones);
            Assert.Equal(0xFFF8, proxy.Configuration.WirelessSirens.enabledMask);
            Assert.Equal(3, sirens.WirelesSirens.Count);
            Assert.Equal(0xFFFFFFFFu, proxy.Configuration.WirelessSirens.wid[3]);
            Assert.Equal(0, proxy.Configuration.WirelessOutDisabledMask & 0x0003);
            Assert.NotEqual(0, proxy.Configuration.WirelessOutDisabledMask & 0x0004);
        }

        [Fact]
        public void RadioOutputsPage_OnCrow_ShowsTheOriginalIdAsRead_AndChecksTheLastOutputAgainstTheOthers()
        {
            var proxy = Proxy();
            proxy.Configuration.WirelessZonesRecieverType = 7;
            // All 16 outputs are built so the last one can be checked against the others.
            var outputs = Enumerable.Range(0, 16).Select(i => new WirelessOutputViewModel(proxy, i)).ToList();
            outputs[3].WirelessOutputId = "12345601";
            // Clone makes output 4's ID the as-read state, so it shows no change afterwards.
            proxy.Clone();

            // The new ID differs from output 4's only in its last two characters, and the test
            // expects the duplicate-device error.
            outputs[15].WirelessOutputId = "12345602";   // the radio device of output 4

            Assert.False(outputs[3].IsChangedWirelessOutputId);
            Assert.Equal(Languages.Language.DevIdExists, outputs[15]["WirelessOutputId"]);
            // An ID that does not share output 4's leading part clears the error.
            outputs[15].WirelessOutputId = "ABCDEF02";
            Assert.Null(outputs[15]["WirelessOutputId"]);
        }

        [Fact]
        public void RadioZonesPage_ClearsTheGroupsOfTheRadioZonesOnly()
        {
            var proxy = Proxy();
            proxy.Configuration.Groups[2].ZonesMask[4] |= 1u;          // keyboard zone 129 in group 3
            // Word 5, bit 23 is zone 5 × 32 + 23 + 1 = 184. Word 4, bit 0 is zone 4 × 32 + 1 =
            // 129.
            proxy.Configuration.Groups[2].ZonesMask[5] |= 1u << 23;    // radio zone 40 (zone 184) in group 3

            // Setting the count rewrites the group zone masks. The asserts check that the keyboard
            // zone keeps its group while the radio zone beyond 20 loses it.
            new WirelesZonesViewModel(proxy).WirelesZonesCount = "20";

            Assert.Equal(1u, proxy.Configuration.Groups[2].ZonesMask[4] & 1u);
            Assert.Equal(0u, proxy.Configuration.Groups[2].ZonesMask[5] & (1u << 23));   // beyond the 20 radio zones in use
        }

        [Fact]
        public void RadioIdFields_TextThatIsNoId_IsNotStored()
        {
            var proxy = Proxy();
            var zone = new WirelesZoneViewModel(proxy, 0) { WirelesZoneID = "00A1B2C3" };
            var siren = new WirelesSirenViewModel(proxy, 0) { WirelesSirenId = "00C3B2A1" };
            // Valid IDs are stored first, so each rejected text below can be checked against them.
            var output = new WirelessOutputViewModel(proxy, 0) { WirelessOutputId = "00B2C3A1" };

            zone.WirelesZoneID = "12G4";
            siren.WirelesSirenId = "XYZ";
            // This 11-digit text is refused, and the output's stored ID stays 0x00B2C3A1.
            output.WirelessOutputId = "12345678901";

            Assert.Equal(0x00A1B2C3u, proxy.Configuration.WirelessZones[0].SensorId);
            Assert.Equal(0x00C3B2A1u, proxy.Configuration.WirelessSirens.wid[0]);
            Assert.Equal(0x00B2C3A1u, proxy.Configuration.WrlsOuts[0].wid);
        }

        [Fact]
        public void DozorPage_SwitchesOn_OnlyWithAConfiguredCamera_AndThenStopsCrowVideo()
        {
            var proxy = Proxy();
            var page = new DozorViewModel(proxy);
            // Crow video entry 5 is given StateMode 0x03 so the change made when Dozor switches on
            // can be seen.
            proxy.Configuration.CrowVideoConfig[5].StateMode = 0x03;

            page.Enabled = true;                        // no camera set up yet
            Assert.Equal(0, proxy.Configuration.DozorEnable);

            // Camera 1 is marked enabled directly in the configuration, so Dozor now has a
            // configured camera.
            proxy.Configuration.DozorConfig[1].CameraSettings = (byte)NorbeRex.Lun11Mod5.Model.Enums.CameraSettings.Enabled;
            // Switching on now sets DozorEnable to 1 and clears bit 0 of the crow video StateMode
            // (0x03 becomes 0x02).
            page.Enabled = true;

            Assert.Equal(1, proxy.Configuration.DozorEnable);
            Assert.Equal(0x02, proxy.Configuration.CrowVideoConfig[5].StateMode);
        }

        [Fact]
        public void Mrv8Page_SwitchesTheModuleInTheMonMask()
        {
            var proxy = Proxy();
            var page = new Mrv8ViewModel(proxy);

            // Enabling sets bit 0x4000 of EnableMON, and disabling clears the same bit.
            page.Enabled = true;

            Assert.Equal(0x4000u, proxy.Configuration.EnableMON & 0x4000u);
            page.Enabled = false;
            Assert.Equal(0u, proxy.Configuration.EnableMON & 0x4000u);
        }
    }
}
