/*
 * These tests build LUN-19 configuration pages over a fresh proxy and check what the pages write
 * into the configuration and what their string indexers return as validation messages. Some tests
 * edit `Conf` directly before building a page, so the page starts from that state. Others edit it
 * afterwards, so the next indexer read sees the change. PCN channel priorities are stored one byte
 * per slot, with 3 meaning an empty slot.
 */
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Enum;
using NorbeRex.Lun19.Model;
using NorbeRex.Lun19.ViewModel;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Lun19
{
    /// <summary>
    /// Rules the LUN-19 pages rest on: channel priorities and test periods of the PCN page, password uniqueness
    /// of the users page, clamps and empty-id values of the zones and radio pages.
    /// </summary>
    [Collection("Lun19 pages")]
    public class Lun19RuleTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts from its own
        /// default configuration.
        /// </summary>
        private readonly Lun19ConfigurationProxy _proxy = new Lun19ConfigurationProxy();
        private Lun19Configuration Conf => _proxy.Configuration;

        [Fact]
        public void PcnPriorities_AChannelStandsOnce_NoneClearsTheFollowing_ListsOfferOnlyFreeChannels()
        {
            var page = new PCNViewModel(_proxy, null);
            page.FirstChannelPriority = L.Pcn_SIM1;
            page.SecondChannelPriority = L.Pcn_SIM2;
            page.ThirdChannelPriority = L.Pcn_LanWifi;

            // SIM2 and LAN/Wi-Fi are held by the second and third slots, so the first slot is
            // offered only Dummy and its own SIM1.
            Assert.Equal(new[] { L.Pcn_Dummy, L.Pcn_SIM1 }, page.FirstChannelTypesList);

            page.ThirdChannelPriority = L.Pcn_SIM1;
            // SIM1 moves from the first slot to the third: the first slot is emptied to 3, the
            // third gets 0 (SIM1) in place of LAN/Wi-Fi, and the second keeps 1 (SIM2).
            Assert.Equal(new byte[] { 3, 1, 0, 3 }, Conf.ArcConfiguration.ChannelPriority);

            // Choosing Dummy empties this slot and every slot after it, giving {3,3,3,3}. A
            // cleared first slot then reads back as Dummy.
            page.SecondChannelPriority = L.Pcn_Dummy;
            Assert.Equal(new byte[] { 3, 3, 3, 3 }, Conf.ArcConfiguration.ChannelPriority);
            Assert.Equal(L.Pcn_Dummy, page.FirstChannelPriority);
        }

        [Fact]
        public void PcnPriorities_LoadedFromTheDevice_AreNormalisedBeforeThePageShowsThem()
        {
            // the default configuration holds zeros: SIM1 in every priority
            Assert.Equal(new byte[] { 0, 0, 0, 0 }, Conf.ArcConfiguration.ChannelPriority);
            // Building the page normalises the stored bytes. The zeros repeat SIM1, so only the
            // first is kept and the rest become 3.
            new PCNViewModel(_proxy, null);
            Assert.Equal(new byte[] { 0, 3, 3, 3 }, Conf.ArcConfiguration.ChannelPriority);

            var loaded = new byte[] { 2, 9, 1, 0 };
            // The array is normalised in place. 9 is not a channel, so it and every slot after it
            // become 3, even though 1 and 0 follow it.
            PCNViewModel.NormalizeChannelPriority(loaded);
            Assert.Equal(new byte[] { 2, 3, 3, 3 }, loaded);
        }

        [Fact]
        public void PcnTestPeriodsAndObjectNumber_AreValidated()
        {
            var page = new PCNViewModel(_proxy, null) { GprsTestPeriod = 30, VoiceTestPeriod = 10 };
            // A voice period shorter than the GPRS period is an error. Setting both to 30 shows
            // that equal periods pass.
            Assert.Equal(L.PeriodTestingVoiceGreaterGPRS, page["VoiceTestPeriod"]);
            page.VoiceTestPeriod = 30;
            Assert.Null(page["GprsTestPeriod"]);

            // "12a" (a non-digit) and "12345" (five characters) are refused, and "12" stays. The
            // id is stored as ASCII in four bytes, zero-padded.
            page.PanelId = "12";
            page.PanelId = "12a";
            page.PanelId = "12345";
            Assert.Equal("12", page.PanelId);
            Assert.Equal(new byte[] { (byte)'1', (byte)'2', 0, 0 }, Conf.ArcConfiguration.PanelId);
        }

        [Fact]
        public void UsersPage_APasswordTakenByAnotherUserIsRejected()
        {
            var users = new UsersConfigViewModel(new VariablesGglobal(), _proxy).Users;
            users[0].Password = "1111";
            users[1].DuressPassword = "2222";
            users[5].Password = "2222";
            users[6].Password = "3333";
            users[6].DuressPassword = "3333";

            // "2222" is already user 1's duress password, so user 5 gets PasswordIsUse. User 0's
            // unique password passes.
            Assert.Equal(L.PasswordIsUse, users[5]["Password"]);
            Assert.Equal("22222", users[5].ResultValidationErr);
            Assert.Null(users[0]["Password"]);
            // A duress password equal to the same user's own password is also rejected.
            Assert.Equal(L.PasswordIsUse, users[6]["DuressPassword"]);
            users[7].Password = "12";
            Assert.Equal(L.IncorrectPasswordLenth, users[7]["Password"]);
        }

        [Fact]
        public void ZoneAndRadioPages_ClampAnErasedGroupAndKeepEmptyIdsErased()
        {
            // Zone 32 is index 31. Its erased group 0xFF is stored back as 2 and shown as 3.
            Conf.Zones[31].Group = 0xFF;
            var zone = new ZoneViewModel(_proxy, 32);
            Assert.Equal(3, zone.Group);
            Assert.Equal(2, Conf.Zones[31].Group);

            // An empty id is stored as uint.MaxValue and reads back as an empty string.
            zone.RadioId = "";
            Assert.Equal(uint.MaxValue, Conf.Zones[31].RadioID);
            Assert.Equal(string.Empty, zone.RadioId);

            var sirens = new WirelesSirensViewModel(_proxy) { WirelesSirensCount = "1" };
            sirens.WirelesSirens[0].WirelesSirenId = "";
            Assert.Equal(uint.MaxValue, Conf.WirelessSirens.wid[0]);
            // A siren slot past the count of one also holds uint.MaxValue.
            Assert.Equal(uint.MaxValue, Conf.WirelessSirens.wid[15]);
        }

        [Fact]
        public void AdditionalPage_APasswordShorterThanFourCharactersOrAClearedOneIsStored()
        {
            var page = new CommonConfigViewModel(_proxy);
            page.MasterPassword = "12";
            page.AdminPassword = "";

            // A two-character password is stored as its ASCII bytes plus two zero bytes, read as
            // one uint. A cleared password is stored as 0.
            Assert.Equal(System.BitConverter.ToUInt32(new[] { (byte)'1', (byte)'2', (byte)0, (byte)0 }, 0), Conf.CommonConfiguration.MasterPass);
            Assert.Equal(0u, Conf.CommonConfiguration.AdminPass);
        }

        [Fact]
        public void RadioPage_AnUnsetNetworkAndAGlassSensorsDefaultGainShowNoChange()
        {
            Conf.crowWrlsSensors[0].settings = 0x20A5; // a glass sensor's default settings: gain bits 5, no PIR gain
            // The settings are edited before Clone and before the page is built, and the page is
            // expected to show them as unchanged.
            _proxy.Clone();
            var radio = new RadioViewModel(_proxy);

            Assert.False(radio.IsChangedFrequencyLetter); // network 0 of a fresh configuration
            Assert.False(radio.IsChangedPirGain);
        }

        [Fact]
        public void CrowZoneAndRieltaSiren_AnIdBeyondThirtyTwoBitsIsARangeError()
        {
            Conf.Radio.WirelessZonesRecieverType = (byte)WirelesRecieverTypeEnum.Crow;
            // Eleven digits exceed 4294967295. The text is kept as typed, but the indexer reports
            // a range error.
            var zone = new ZoneViewModel(_proxy, 3) { NewRadioId = "99999999999" };
            Assert.Equal("99999999999", zone.NewRadioId);
            Assert.Equal(L.EnterNumberRange, zone["NewRadioId"]);

            Conf.Radio.WirelessZonesRecieverType = (byte)WirelesRecieverTypeEnum.RieltaRk;
            var siren = new WirelesSirenViewModel(_proxy, 0) { NewWirelesSirenId = "99999999999" };
            Assert.Equal("99999999999", siren.NewWirelesSirenId);
            Assert.Equal(L.EnterNumberRange, siren["NewWirelesSirenId"]);
        }

        [Fact]
        public void RieltaRadioOutput_ALoadedHexIdShowsNoChange_AndIsCheckedAgainstTheOtherOutputs()
        {
            Conf.Radio.WirelessZonesRecieverType = (byte)WirelesRecieverTypeEnum.RieltaRk;
            Conf.WrlsOuts[0].wid = 0xABCDEF00;
            _proxy.Clone();
            var output = new WirelessOutputsViewModel(_proxy) { WirelesOutputsCount = "1" }.WirelesOutputs[0];

            // A Rielta output id is shown as eight upper-case hex digits.
            Assert.Equal("ABCDEF00", output.WirelessOutputId);
            Assert.False(output.IsChangedWirelessOutputId);
            Assert.Null(output["WirelessOutputId"]);
            // After another output gets an id that differs only in its lowest byte, the same
            // indexer read reports DevIdExists.
            Conf.WrlsOuts[1].wid = 0xABCDEF01;
            Assert.Equal(L.DevIdExists, output["WirelessOutputId"]);
        }

        [Fact]
        public void RadioZone_AKeyFobChosenAsTerminalIsSetUnusedNotTheZoneItServes()
        {
            Conf.Radio.WirelessZonesRecieverType = (byte)WirelesRecieverTypeEnum.Crow;
            Conf.Zones[4].ZoneType = (byte)ZoneType.Alarm;
            Conf.Zones[6].ZoneType = (byte)ZoneType.Keychain;

            // Zone 5 chooses terminal zone 7. The key-fob zone 7 (index 6) becomes Unused, zone 5
            // stays Alarm, and 6, the zero-based terminal, is stored in its sensor record.
            new WirelesZoneViewModel(_proxy, 5).TerminalZoneNumber = "7";

            Assert.Equal((byte)ZoneType.Unused, Conf.Zones[6].ZoneType);
            Assert.Equal((byte)ZoneType.Alarm, Conf.Zones[4].ZoneType);
            Assert.Equal(6, Conf.WLSSensorConfig[4].TerminalZoneNumber);
        }
    }
}
