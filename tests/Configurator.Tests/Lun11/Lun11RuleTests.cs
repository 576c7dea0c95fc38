/*
 * Drives LUN-11 view models over one Lun11ConfigurationProxy and checks two things: what their
 * setters write into the raw Lun11Configuration, and which option lists their getters offer. Each
 * test builds a page or row view model on the proxy, sets properties as the UI would, and asserts
 * on bytes, masks and arrays. View models over the same proxy see each other's writes because they
 * all work on that one configuration. Zone and group numbers start at 1 while the arrays start at
 * 0, so zone 3 lands in Zones[2] and group 7 in Groups[6]. Zone n owns bit (n - 1) % 32 of
 * ZonesMask[(n - 1) / 32].
 */
using System;
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Lun11
{
    /// <summary>
    /// The rules the LUN-11 pages rest on: zone type coding, masks, clamps, extender arithmetic, channel interlocks.
    /// </summary>
    [Collection("Lun11 pages")]
    public class Lun11RuleTests
    {
        /// <summary>
        /// xUnit constructs the class anew for each test, so every test starts from the proxy's
        /// default configuration. Tests that need other starting values write them into Conf before
        /// building a view model.
        /// </summary>
        private readonly Lun11ConfigurationProxy _proxy = new Lun11ConfigurationProxy();
        private Lun11Configuration Conf => _proxy.Configuration;

        [Fact]
        public void ZoneTypes_FireOnlyOnExtenderZonesAndNothingButUnusedForKeyboardsOfAFireGroup()
        {
            // Group 5 becomes a fire group and keyboard zone 129 (index 128) joins it, so that
            // keyboard zone may only be unused. Keyboard zone 130, outside the group, still lacks
            // the fire type. Zone 8 is the last panel zone and zone 9 the first extender zone,
            // which is where the fire type starts.
            Conf.Groups[4].GroupType = (byte)GroupType.FireSup;
            Conf.Zones[128].Group = 4;

            Assert.DoesNotContain(L.ZoneFire, new ZoneViewModel(_proxy, 8).Types);
            Assert.Contains(L.ZoneFire, new ZoneViewModel(_proxy, 9).Types);
            Assert.Equal(new[] { L.NotUsed }, new KeyBoardsZoneViewModel(_proxy, 129).Types);
            Assert.DoesNotContain(L.ZoneFire, new KeyBoardsZoneViewModel(_proxy, 130).Types);
        }

        [Fact]
        public void ZoneType_SubTypesUseBit40AndTheSilentBitSurvivesTypeChanges()
        {
            // Silent is set before the sub-type so the test can see the silent bit carried across
            // the type change.
            var zone = new ZoneViewModel(_proxy, 3, true) { Type = L.ZoneAlarm, Silent = true };

            zone.Type = L.ThroughPassageOrAlarm;
            // 0x40 marks the sub-type on top of the stored Delayed type, and 0x10 is the silent
            // bit kept from before. Choosing plain Delayed below drops only 0x40.
            Assert.Equal(0x40 | 0x10 | (byte)ZoneType.Delayed, Conf.Zones[2].ZoneType);
            Assert.Equal(L.ThroughPassageOrAlarm, zone.Type);

            zone.Type = L.ZoneDelayed;
            Assert.Equal(0x10 | (byte)ZoneType.Delayed, Conf.Zones[2].ZoneType);
            // Zone 4, built without the third constructor argument, does not list the sub-type at
            // all.
            Assert.DoesNotContain(L.ThroughPassageOrAlarm, new ZoneViewModel(_proxy, 4).Types);
        }

        [Fact]
        public void ZoneType_TwentyFourHourTurnsSilentOnAndLeavingItTurnsSilentOff()
        {
            var zone = new ZoneViewModel(_proxy, 2) { Type = L.ZoneAlarm };
            Assert.False(zone.Silent);

            // Choosing the 24-hour type forces Silent on, and moving to another type turns it off
            // again, so the flag does not stay set on the zone.
            zone.Type = L.Zone24Hour;
            Assert.True(zone.Silent);
            zone.Type = L.ZoneDelayed;
            Assert.False(zone.Silent);
        }

        [Fact]
        public void ZoneGroup_ZoneSitsInTheMaskOfItsGroupOnlyAndUnusedZonesInNone()
        {
            // Type is set before Group in the initializer. Zone 5 owns bit 4 of ZonesMask[0], so
            // moving it from group 2 to group 7 must clear that bit in Groups[1] and set it in
            // Groups[6].
            var zone = new ZoneViewModel(_proxy, 5) { Type = L.ZoneAlarm, Group = 2 };
            zone.Group = 7;

            Assert.Equal(0u, Conf.Groups[1].ZonesMask[0] & (1u << 4));
            Assert.Equal(1u << 4, Conf.Groups[6].ZonesMask[0] & (1u << 4));

            // Making the zone unused takes its bit out of every group's mask, not just the one it
            // was in.
            zone.Type = L.NotUsed;
            foreach (var group in Conf.Groups)
                Assert.Equal(0u, group.ZonesMask[0] & (1u << 4));
        }

        [Fact]
        public void ZoneGroup_CorruptedGroupIsClampedToTheLastGroupAndBadInputIsIgnored()
        {
            // A group byte of 200 is outside the 16 groups. Building the view model shows group 16
            // and writes the clamped index 15 back, so the repair happens on construction.
            Conf.Zones[0].Group = 200;
            var zone = new ZoneViewModel(_proxy, 1);

            Assert.Equal(16, zone.Group);
            Assert.Equal(15, Conf.Zones[0].Group);

            // Groups 0 and 17 fall outside 1..16 and are dropped, leaving the stored index at 15.
            zone.Group = 0;
            zone.Group = 17;
            Assert.Equal(15, Conf.Zones[0].Group);
        }

        [Fact]
        public void ExtenderMask_ExtenderBelongsToExactlyTheGroupsOfItsZones()
        {
            // ExtendersCount is a string, as typed on the page. With 2 extenders the zone list
            // reaches zone 28, and extender 2 owns bit 1 of each group's ExtendersMask.
            var zones = new ZonesViewModel(_proxy) { ExtendersCount = "2" };

            zones.Zones[18].Group = 5;   // zone 19: first zone of extender 2
            Assert.Equal(1 << 1, Conf.Groups[4].ExtendersMask & (1 << 1));

            // Indices 18..27 are zones 19..28, all ten zones of extender 2. Once none of them is
            // in group 5, group 5 loses the extender's bit and group 6 gains it.
            for (int i = 18; i < 28; i++)
                zones.Zones[i].Group = 6;
            Assert.Equal(0, Conf.Groups[4].ExtendersMask & (1 << 1));
            Assert.Equal(1 << 1, Conf.Groups[5].ExtendersMask & (1 << 1));
        }

        [Fact]
        public void FireZone_GetsAFireLineAndLeavingFireRestoresAGuardLine()
        {
            // A fire zone gets the two-EOL normally-open line, and the plain EOL line is no longer
            // offered.
            var zone = new ZoneViewModel(_proxy, 12) { Type = L.ZoneFire };
            Assert.Equal((byte)LineType.NormalOpen2EOL, Conf.Zones[11].Line.Type);
            Assert.DoesNotContain(L.LineEOL, zone.Lines);

            zone.Type = L.ZoneAlarm;
            Assert.Equal((byte)LineType.EOLNormalOpen, Conf.Zones[11].Line.Type);
            // Leaving fire resets the line to EOL normally-open with exactly these three levels,
            // and the fire zone's line type drops out of the offered lines.
            Assert.Equal(new ushort[] { 0, 2400, 2665 }, Conf.Zones[11].Line.Level);
            Assert.DoesNotContain(L.LineNormalOpen2EOL, zone.Lines);
        }

        [Fact]
        public void Clone_SnapshotsEveryPageAndLaterEditsShowAsChanges()
        {
            // Clone stores a snapshot that GetOriginalLunConfigurationProxy returns, so the value
            // written before cloning must appear in it.
            Conf.SirenTimeouts.Fire = 30;
            _proxy.Clone();
            var original = (Lun11ConfigurationProxy)_proxy.GetOriginalLunConfigurationProxy();
            Assert.Equal(30, original.Configuration.SirenTimeouts.Fire);

            // IsChangedFireTimeout compares the live value with the snapshot on each read. A later
            // Clone therefore makes the same view model report no change without being rebuilt.
            var sirens = new SirensViewModel(_proxy) { FireTimeout = 45 };
            Assert.True(sirens.IsChangedFireTimeout);
            _proxy.Clone();
            Assert.False(sirens.IsChangedFireTimeout);
        }

        [Fact]
        public void Groups_LeavingAndOrReleasesItsDependentGroups()
        {
            // The second constructor argument is null here. Enabling master group 4 on an AND
            // group marks group 4 as depended on, and turning the group back to usual must clear
            // both the master mask and that mark.
            var page = new GroupsViewModel(_proxy, null);
            page.Groups[0].Type = L.GroupLogicAnd;
            page.Groups[0].MasterGroups[3].Enabled = true;

            page.Groups[0].Type = L.GroupLogicUsual;

            Assert.Equal(0, Conf.Groups[0].MasterGroupMask);
            Assert.Equal((byte)GroupDependedValue.None, Conf.Groups[3].GroupDepended);
        }

        [Fact]
        public void Channels_VoiceAndCsdExcludeEachOtherAndADisabledSimOrLanComLeavesThePriorities()
        {
            // An empty operator list is enough for the channel view models. Enabling CSD on SIM 1
            // switches voice off, and enabling voice switches CSD off, each read back through the
            // other view model.
            var none = new ObservableCollection<OperatorViewModel>();
            var voice = new VoiceViewModel(_proxy, 0, none) { Enabled = true };
            var csd = new CSDViewModel(_proxy, 0, none) { Enabled = true };
            Assert.False(voice.Enabled);
            voice.Enabled = true;
            Assert.False(csd.Enabled);

            // SIM 2 and LanCom are chosen as the first two priorities. Disabling each of them
            // replaces its slot with Dummy, and disabling SIM 2 also clears bit 0 of its GPRS
            // WorkSettings.
            var pcn = new PCNViewModel(_proxy) { FirstChannelPriority = L.Pcn_SIM2, SecondChannelPriority = L.Pcn_LanCom };
            new SimViewModel(_proxy, 1).Enabled = false;
            new LanComViewModel(_proxy, 1, none).Enabled = false;

            Assert.Equal((byte)ChannelTypesEnum.Dummy, Conf.ChannelPrior[0]);
            Assert.Equal((byte)ChannelTypesEnum.Dummy, Conf.ChannelPrior[1]);
            Assert.Equal(0, Conf.Sims[1].GPRS.WorkSettings & 1);
        }

        [Fact]
        public void PcnValidation_GprsTestPeriodLongerThanVoiceOrCsdIsAnError()
        {
            // The string indexer returns the validation message for a property name. A GPRS period
            // of 10, longer than voice and CSD periods of 5, flags both shorter ones.
            var pcn = new PCNViewModel(_proxy) { VoiceTestPeriod = 5, CsdTestPeriod = 5, GprsTestPeriod = 10 };

            Assert.Equal(L.PeriodTestingVoiceGreaterGPRS, pcn["VoiceTestPeriod"]);
            Assert.Equal(L.PeriodTestingCSDGreaterGPRS, pcn["CsdTestPeriod"]);
            // The chained assignment sets both periods to 20, which leaves no message on the GPRS
            // period.
            pcn.VoiceTestPeriod = pcn.CsdTestPeriod = 20;
            Assert.Null(pcn["GprsTestPeriod"]);
        }

        [Fact]
        public void Output_ZoneRepeaterTakesAZoneAndDropsItsGroups()
        {
            // Outs[1] first takes a group-based type with group 5 ticked. Switching to the zone
            // repeater type must clear GroupMask and disable the group check, and zone 12 is
            // stored as 11.
            var output = new OutsViewModel(_proxy).Outs[1];
            output.Type = L.OutArmed;
            output.Group5 = true;

            output.Type = L.OutZone;
            output.ZoneNumber = "12";

            Assert.True(output.IsZoneRepeater);
            Assert.False(output.IsGroupCheckEnabled);
            Assert.Equal(0, Conf.Outs[1].GroupMask);
            Assert.Equal(11, Conf.Outs[1].Zone);
        }
    

        [Fact]
        public void Passwords_ShorterThanFourCharactersAreStoredZeroPaddedAndReadBack()
        {
            var group = new GroupsViewModel(_proxy, null).Groups[0];
            var additional = new AdditionalViewModel(_proxy);

            // Group passwords go to AdditionalConfiguration.GroupPasswords, while the master
            // password goes to Conf.MasterPassword.
            group.AdminPassword = "12";
            group.FirePassword = "7";
            additional.MasterPassword = "345";

            // "12" is stored as four bytes, the two ASCII digits followed by two zeros, read as an
            // integer in BitConverter's byte order. Reading it back strips the zero padding.
            Assert.Equal(BitConverter.ToInt32(new byte[] { (byte)'1', (byte)'2', 0, 0 }, 0),
                _proxy.AdditionalConfiguration.GroupPasswords[0].AdminPassword);
            Assert.Equal("12", group.AdminPassword);
            Assert.Equal("7", group.FirePassword);
            Assert.Equal(BitConverter.ToUInt32(new byte[] { (byte)'3', (byte)'4', (byte)'5', 0 }, 0), Conf.MasterPassword);
            Assert.Equal("345", additional.MasterPassword);
        }

        [Fact]
        public void Voice_OpeningThePageKeepsTheStoredDtmfModeAndCsdKeepsTheVoiceFlags()
        {
            var none = new ObservableCollection<OperatorViewModel>();
            // Bits 0 and 1 are set and the DTMF mode sits from bit 3 up. Building the voice page
            // must read that mode rather than overwrite it.
            Conf.Sims[0].Voice.WorkSettings = 0x01 | 0x02 | ((byte)DTMFSendTypeEnum.AutoSend << 3);

            var voice = new VoiceViewModel(_proxy, 0, none);
            Assert.Equal(L.DTMFAuto, voice.DTMFType);

            // Enabling CSD clears only bit 0 of the voice settings, keeping bit 1 and the DTMF
            // mode.
            new CSDViewModel(_proxy, 0, none).Enabled = true;
            Assert.Equal(0x02 | ((byte)DTMFSendTypeEnum.AutoSend << 3), Conf.Sims[0].Voice.WorkSettings);
        }

        [Fact]
        public void Extenders_CountIsReadAfreshForEachConfiguration()
        {
            // A page over another proxy sets 3 extenders. A page over this test's proxy must still
            // show only the 8 panel zones and no change, so the count comes from each
            // configuration.
            new ZonesViewModel(new Lun11ConfigurationProxy()).ExtendersCount = "3";

            var page = new ZonesViewModel(_proxy);

            Assert.Equal(8, page.Zones.Count);
            Assert.False(page.IsChangedExtendersCount);
        }

        [Fact]
        public void Linds_LoweringTheCountTakesTheRemovedLindsOutOfTheTanAndTheGroups()
        {
            // Three linds are enabled, the third in group 5. Cutting the count to 1 keeps only bit
            // 0 of EnableLind, leaves EnableTAN with bit 8 alone, and clears the removed lind's
            // bit from group 5's LindsMask.
            var page = new LindsViewModel(_proxy) { LindsCount = "3" };
            page.Linds[2].Group = "5";

            page.LindsCount = "1";

            Assert.Equal(1u, Conf.EnableLind);
            Assert.Equal(1u << 8, Conf.EnableTAN);
            Assert.Equal(0u, Conf.Groups[4].LindsMask);
        }

        [Fact]
        public void RadioZones_AnUnusedZoneStaysOutOfEveryGroupWhenThePageUpdates()
        {
            // Radio zone 1 is zone 145, so its bit is bit 144 % 32 = 16 of ZonesMask[144 / 32] =
            // ZonesMask[4].
            var page = new WirelesZonesViewModel(_proxy) { ReciverType = L.WirelesReciver_ViSonic, WirelesZonesCount = "1" };
            var zone = page.WirelesZones[0];
            zone.Group = 3;
            zone.Type = L.NotUsed;

            // Calling Update() on the now unused zone must not put it back into group 3's mask.
            zone.Update();

            Assert.Equal(0u, Conf.Groups[2].ZonesMask[144 / 32] & (1u << (144 % 32)));
        }
    }
}
