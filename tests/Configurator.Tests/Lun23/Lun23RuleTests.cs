/*
 * Checks the LUN-23 zone, channel priority, password and voice pages by setting values through the
 * view models and reading the raw fields back from the shared configuration. Each test drives one
 * view model (ZonesViewModel, PCNViewModel, SimViewModel, GroupsViewModel, AdditionalViewModel or
 * VoiceViewModel) over the single _proxy. It then asserts on Conf, so every check reads the stored
 * bytes and masks rather than the view model's own copy. Several tests also read a view model
 * property back, to show that the stored encoding round-trips to the same label or string.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using NorbeRex.Lun23.Extensions;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Enums;
using NorbeRex.Lun23.ViewModel;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Lun23
{
    /// <summary>
    /// Rules the LUN-23 pages rest on: zone type and line lookup in ZonesViewModel, LineType/GroupType member names,
    /// channel priorities (ChannelPrior length), passwords and the voice DTMF mode.
    /// </summary>
    [Collection("Lun23 pages")]
    public class Lun23RuleTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for every test, so each test starts from
        /// a fresh proxy, and Conf always reads that proxy's current configuration.
        /// </summary>
        private readonly Lun23ConfigurationProxy _proxy = new Lun23ConfigurationProxy();
        private Lun23Configuration Conf => _proxy.Configuration;

        [Fact]
        public void ZoneType_OrAlarmChoicesStoreTheBaseTypeWithTheSilentAlarmFlag()
        {
            var zone = new ZonesViewModel(_proxy).Zones[0];

            zone.Type = L.ThroughPassageOrAlarm;
            // The 0x1F mask keeps only the five low bits, so this expects the Delayed type value
            // with the 0x10 bit set, while the Type getter still returns the combined "through
            // passage or alarm" label.
            Assert.Equal((byte)ZoneType.Delayed | 0x10, Conf.Zones[0].ZoneType & 0x1F);
            Assert.Equal(L.ThroughPassageOrAlarm, zone.Type);

            zone.Type = L.ZoneAlarm;
            // Choosing plain alarm afterwards must leave the 0x10 bit clear, so the flag is
            // rewritten on every type change and not only set.
            Assert.Equal((byte)ZoneType.Alarm, Conf.Zones[0].ZoneType & 0x1F);

            zone.Type = L.Zone24Hour;
            // Silent follows the type: Zone24Hour turns it on and going back to ZoneAlarm turns it
            // off.
            Assert.True(zone.Silent);
            zone.Type = L.ZoneAlarm;
            Assert.False(zone.Silent);
        }

        [Fact]
        public void ZoneLine_LabelsMapOntoTheDeviceLineTypesAndLevels()
        {
            var zone = new ZonesViewModel(_proxy).Zones[2];

            // A non-fire zone offers these four labels. The next asserts trace three of them to
            // stored line type bytes 0x02, 0x05 and 0x06.
            Assert.Equal(new[] { L.LineNormalOpen, L.LineEOL, L.LineEOLNormalClose, L.LineEOLNormalOpenClose }, zone.Lines);
            zone.Line = L.LineEOL;
            Assert.Equal(0x02, Conf.Zones[2].Line.Type);
            zone.Line = L.LineEOLNormalClose;
            Assert.Equal(0x05, Conf.Zones[2].Line.Type);
            zone.Line = L.LineEOLNormalOpenClose;
            Assert.Equal(0x06, Conf.Zones[2].Line.Type);

            zone.Type = L.ZoneFire;   // a fire zone gets the first fire line and its levels
            Assert.Equal(new[] { L.LineNormalOpen2EOL, L.LineNormalClose2EOL }, zone.Lines);
            Assert.Equal((byte)LineType.EOL_2_NO, Conf.Zones[2].Line.Type);
            // The fire line also carries three expected levels. Leaving fire keeps the upper two
            // levels and zeroes the first.
            Assert.Equal(new ushort[] { 1392, 2369, 2631 }, Conf.Zones[2].Line.Level);

            zone.Type = L.ZoneAlarm;  // and leaving fire falls back to EOL normal open/close
            Assert.Equal((byte)LineType.EOL_NO_NC, Conf.Zones[2].Line.Type);
            Assert.Equal(new ushort[] { 0, 2369, 2631 }, Conf.Zones[2].Line.Level);
        }

        [Fact]
        public void ZoneGroup_MovesTheZoneBitBetweenGroupMasksAndNotUsedClearsIt()
        {
            var zone = new ZonesViewModel(_proxy).Zones[4];
            zone.Type = L.ZoneAlarm;

            // Zone index 4 owns bit 4, value 16, of the first mask word. Group numbers are
            // one-based, so Group 1 writes Groups[0] and Group 2 writes Groups[1].
            const uint bit = 1u << 4;
            zone.Group = 1;
            Assert.Equal(bit, Conf.Groups[0].ZonesMask[0] & bit);
            zone.Group = 2;
            // Changing the group moves the bit: it must be gone from the old group's mask, not
            // copied to both.
            Assert.Equal(0u, Conf.Groups[0].ZonesMask[0] & bit);
            Assert.Equal(bit, Conf.Groups[1].ZonesMask[0] & bit);

            zone.Type = L.NotUsed;
            // Making the zone NotUsed clears its bit from both group masks at once.
            Assert.Equal(0u, (Conf.Groups[0].ZonesMask[0] | Conf.Groups[1].ZonesMask[0]) & bit);
        }

        [Fact]
        public void ArmReadyBypass_IsClearedWhenTheZoneIsNoLongerDelayedOrPassage()
        {
            var zone = new ZonesViewModel(_proxy).Zones[3];
            zone.Type = L.ZonePassage;
            zone.ArmReadyBypass = true;
            // Zone index 3 maps to bit 3, so a mask holding only this zone equals 8.
            Assert.Equal(1u << 3, Conf.ArmReadyBypassZoneMask);

            zone.Type = L.ZoneAlarm;

            // Changing the type away from passage clears both the view model flag and the stored
            // mask bit.
            Assert.False(zone.IsArmReadyBypass);
            Assert.Equal(0u, Conf.ArmReadyBypassZoneMask);
        }

        [Fact]
        public void ZoneSnapshot_IsTakenOnceAfterLoadingSoLaterPagesShowTheChange()
        {
            // Clone is called before the first ZonesViewModel is built. The second view model over
            // the same proxy must then report zone 2's type as changed against that earlier state.
            _proxy.Clone();
            var zone = new ZonesViewModel(_proxy).Zones[1];
            zone.Type = L.ZoneDelayed;

            var reopened = new ZonesViewModel(_proxy).Zones[1];   // CloneZone again: zone 2 is no longer new

            Assert.True(reopened.IsChangedType);
        }

        [Fact]
        public void ChannelPriority_AChannelStandsInOnePriorityAndDummyClearsTheRest()
        {
            var pcn = new PCNViewModel(_proxy, null);

            pcn.FirstChannelPriority = L.Pcn_SIM1;
            pcn.SecondChannelPriority = L.Pcn_SIM2;
            pcn.ThirdChannelPriority = L.Pcn_SIM1;          // SIM1 moves from the first priority to the third
            // Trace: first=SIM1 then second=SIM2 gives {0,1,…}. Setting third=SIM1 moves SIM1 out
            // of the first slot, which becomes 2, the value the Dummy step below also writes. The
            // result is {2,1,0}.
            Assert.Equal(new byte[] { 2, 1, 0 }, Conf.ChannelPrior);
            // A channel already held by another priority is left out of this priority's choice
            // list.
            Assert.DoesNotContain(L.Pcn_SIM2, pcn.FirstChannelTypesList);

            pcn.SecondChannelPriority = L.Pcn_Dummy;        // "none" clears this and the following priorities
            // Setting the second priority to Dummy also clears the third, so all three slots hold
            // 2.
            Assert.Equal(new byte[] { 2, 2, 2 }, Conf.ChannelPrior);
            // With no SIM in any priority, bit 0 of each SIM's GSMSettings is cleared.
            Assert.Equal(0, Conf.Sims[0].GSMSettings & 1);  // no SIM left in the priorities: both are off
            Assert.Equal(0, Conf.Sims[1].GSMSettings & 1);
            // The GPRS period error appears when GPRS is 10 and voice is 5, and goes away (null)
            // when GPRS is 5 and voice is 10.
            Assert.Equal(L.PeriodTestingVoiceGreaterGPRS, SetTests(pcn, gprs: 10, voice: 5));
            Assert.Null(SetTests(pcn, gprs: 5, voice: 10));
        }

        /// <summary>
        /// Sets both periods and returns the view model's string indexer for "GprsTestPeriod", the
        /// per-property message the page shows. Null means that property has no message.
        /// </summary>
        private static string SetTests(PCNViewModel pcn, uint gprs, uint voice)
        {
            pcn.GprsTestPeriod = gprs;
            pcn.VoiceTestPeriod = voice;
            return pcn["GprsTestPeriod"];
        }

        [Fact]
        public void SimOff_TakesTheSimOutOfTheChannelPriorities()
        {
            var pcn = new PCNViewModel(_proxy, null)
            {
                FirstChannelPriority = L.Pcn_SIM2,
                SecondChannelPriority = L.Pcn_SIM1,
                ThirdChannelPriority = L.Pcn_Dummy
            };
            var sim2 = new SimViewModel(_proxy, 1);
            // GPRS is enabled first, so the assert on WorkSettings bit 0 below shows that
            // switching the SIM off cleared it.
            new GprsViewModel(_proxy, 1).Enabled = true;

            // SIM index 1 is SIM2, which held the first priority here.
            sim2.Enabled = false;

            // SIM2 is replaced by Dummy in the first slot, SIM1 (stored as 0) keeps the second,
            // and the third stays Dummy.
            Assert.Equal(new byte[] { (byte)ChannelTypesEnum.Dummy, 0, (byte)ChannelTypesEnum.Dummy }, Conf.ChannelPrior);
            Assert.Equal(0, Conf.Sims[1].GPRS.WorkSettings & 1);
            Assert.Equal(L.Pcn_Dummy, pcn.FirstChannelPriority);
        }
    

        [Fact]
        public void Passwords_ShorterThanFourCharactersAreStoredZeroPaddedAndReadBack()
        {
            // Groups[1] stores its passwords in KeyboardPass[1], so the group index and the
            // password table index match.
            var group = new GroupsViewModel(new VariablesGglobal(), _proxy, null).Groups[1];
            var additional = new AdditionalViewModel(_proxy);

            group.AdminPassword = "12";
            group.FirePassword = "7";
            additional.MasterPassword = "345";

            // "12" is stored as its ASCII bytes followed by zero padding to four bytes and read as
            // one integer. On a little-endian machine this is 0x3231.
            Assert.Equal(BitConverter.ToInt32(new byte[] { (byte)'1', (byte)'2', 0, 0 }, 0),
                _proxy.AdditionalConfiguration.KeyboardPass[1].AdminPassword);
            Assert.Equal("12", group.AdminPassword);
            Assert.Equal("7", group.FirePassword);
            // The master password follows the same rule, so "345" gives bytes '3','4','5',0, which
            // is 0x353433 as a little-endian unsigned integer.
            Assert.Equal(BitConverter.ToUInt32(new byte[] { (byte)'3', (byte)'4', (byte)'5', 0 }, 0), Conf.MasterPassword);
            Assert.Equal("345", additional.MasterPassword);
        }

        [Fact]
        public void Voice_OpeningThePageKeepsTheStoredDtmfMode()
        {
            // Bit 0 is set and the DTMF mode occupies the bits from bit 3 upward, so the page must
            // decode ModemSend from there.
            Conf.Sims[0].Voice.WorkSettings = 0x01 | ((byte)DTMFSendTypeEnum.ModemSend << 3);

            var voice = new VoiceViewModel(_proxy, 0, new ObservableCollection<OperatorViewModel>());

            Assert.Equal(L.DTMFModem, voice.DTMFType);
            // Building the page must not rewrite WorkSettings: the stored byte equals exactly what
            // was written before construction.
            Assert.Equal(0x01 | ((byte)DTMFSendTypeEnum.ModemSend << 3), Conf.Sims[0].Voice.WorkSettings);
        }
    }
}
