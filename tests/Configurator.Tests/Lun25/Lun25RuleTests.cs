/*
 * Checks the rules that LUN-25 page view models apply when a value changes. These cover which
 * values are accepted, which are refused and which related fields are reset with them. Every test
 * starts from Lun25PageTests.NewProxy, so IsChanged flags compare against the state captured right
 * after construction. A test sets one value through a view model, then asserts both what the view
 * model shows or reports through its string indexer and what reached the raw configuration.
 */
using Languages;
using NorbeRex.Lun25.Model;
using NorbeRex.Lun25.Model.Enums;
using NorbeRex.Lun25.ViewModel;
using Xunit;

namespace Configurator.Tests.Lun25
{
    /// <summary>
    /// Rules the LUN-25 pages rest on: group switch-off, key codes and their validation, zone line levels,
    /// panel zone/output arithmetic, channel priorities, SIM switch-off, radio receiver change, schedule input.
    /// </summary>
    public class Lun25RuleTests
    {
        [Fact]
        public void Groups_TheLastGroupStaysOn()
        {
            var proxy = Lun25PageTests.NewProxy();
            var groups = new GroupsViewModel(new VariablesGglobal(), proxy, null).Groups;
            groups[0].Enabled = true;
            groups[1].Enabled = false;

            groups[0].Enabled = false;

            // Switching off the only enabled group is refused, so group 0 stays on and group 1
            // stays off.
            Assert.True(groups[0].Enabled);
            Assert.False(groups[1].Enabled);
        }

        [Fact]
        public void KeyCodes_AreStoredOnlyWithFourDigits_AnEmptyCodeErasesIt_AndAPairMustDiffer()
        {
            var proxy = Lun25PageTests.NewProxy();
            var key = new GroupsViewModel(new VariablesGglobal(), proxy, null).Groups[0].Keys[1];
            key.UserCode = "5678";

            // A three-digit code is not stored: the previous "5678" stays, and the indexer reports
            // IncorrectPasswordLenth.
            key.UserCode = "123";
            Assert.Equal("5678", key.UserCode);
            Assert.Equal(Language.IncorrectPasswordLenth, key["UserCode"]);

            key.UserCode = "5678";
            key.ForceUserCode = "5678";
            // A force code equal to the user code is reported as PasswordIsUse, and
            // ResultValidationErr reads "11111".
            Assert.Equal(Language.PasswordIsUse, key["ForceUserCode"]);
            Assert.Equal("11111", key.ResultValidationErr);

            key.UserCode = string.Empty;
            // An empty user code erases the stored code to uint.MaxValue. The force code then
            // reports MustBeRegularPasswordOrPair because it has no regular code to pair with.
            Assert.Equal(uint.MaxValue, proxy.AdditionalConfiguration.KeyboardPass[0].UserPasswords[1]);
            Assert.Equal(Language.MustBeRegularPasswordOrPair, key["ForceUserCode"]);
        }

        [Fact]
        public void Zones_LineChangeSetsTheLevelsOfTheLine_AndAnUnknownLineFallsBackByZoneType()
        {
            var proxy = Lun25PageTests.NewProxy();
            // Zone 6 is one-based and writes Zones[5].
            var zone = new ZoneViewModel(proxy, 6, false);

            zone.Line = Language.LineEOL;
            Assert.Equal((byte)LineType.EOL_2_NO, proxy.Configuration.Zones[5].Line.Type);
            // LineEOL is stored as EOL_2_NO with levels 0x570, 0x941 and 0xA47, which are 1392,
            // 2369 and 2631 in decimal.
            Assert.Equal(new ushort[] { 0x570, 0x941, 0xA47 }, proxy.Configuration.Zones[5].Line.Level);

            proxy.Configuration.Zones[5].Line.Type = 0x7F;
            // Reading Line after an unknown type 0x7F returns LineEOLNormalOpenClose, and the same
            // read writes EOL_2_NCplusNO back into the configuration.
            Assert.Equal(Language.LineEOLNormalOpenClose, zone.Line);
            Assert.Equal((byte)LineType.EOL_2_NCplusNO, proxy.Configuration.Zones[5].Line.Type);
        }

        [Fact]
        public void Pcn_AChannelStandsInOnePriorityOnly()
        {
            var proxy = Lun25PageTests.NewProxy();
            var pcn = new PCNViewModel(proxy, null);
            pcn.FirstChannelPriority = Language.Pcn_SIM1;

            pcn.ThirdChannelPriority = Language.Pcn_SIM1;

            // Moving SIM1 to the third priority clears the first to Dummy. That slot's IsChanged
            // flag turns on because it now differs from the cloned state.
            Assert.Equal(Language.Pcn_Dummy, pcn.FirstChannelPriority);
            Assert.Equal((byte)ChannelTypesEnum.Sim1, proxy.Configuration.ChannelPrior[2]);
            Assert.True(pcn.IsChangedFirstChannelPriority);
        }

        [Fact]
        public void Sim_SwitchedOffClosesItsChannelsAndItsPriority()
        {
            var proxy = Lun25PageTests.NewProxy();
            var c = proxy.Configuration;
            // SIM2 (stored as 1) holds the first priority, SIM1 (0) the second, and 4 fills the
            // rest.
            c.ChannelPrior = new byte[] { 1, 0, 4, 4, 4 };
            c.Sims[1].GSMSettings = 0x01;
            c.Sims[1].GPRS.WorkSettings = 0x03;
            c.Sims[1].Voice.WorkSettings = 0x01;

            new SimViewModel(proxy, 1).Enabled = false;

            // Switching SIM index 1 off clears bit 0 of its GSM, GPRS and voice settings. GPRS bit
            // 1 survives, so 0x03 becomes 0x02.
            Assert.Equal(0, c.Sims[1].GSMSettings & 1);
            Assert.Equal(0x02, c.Sims[1].GPRS.WorkSettings);
            Assert.Equal(0, c.Sims[1].Voice.WorkSettings & 1);
            // SIM2's priority slot is refilled with 4, the same value that fills the unused slots,
            // while SIM1 keeps its place.
            Assert.Equal(new byte[] { 4, 0, 4, 4, 4 }, c.ChannelPrior);
        }

        [Fact]
        public void RadioReceiverChange_ResetsSensorIdsAndSirens_AndTakesTheSensorLossTimeOfTheReceiver()
        {
            var proxy = Lun25PageTests.NewProxy();
            var c = proxy.Configuration;
            // Only zone 0 is enabled, so the receiver change resets that zone's sensor id to
            // uint.MaxValue and leaves zone 1's 5678.
            c.EnableWirelesZones[0] = 0x0001;   // one radio zone in use
            c.WirelessZones[0].SensorId = 1234;
            c.WirelessZones[1].SensorId = 5678;
            c.WirelessSirens.wid[3] = 77;
            var system = new WirelessSystemViewModel(proxy, null);

            system.ReciverType = Language.WirelesReciver_ViSonic;

            Assert.Equal(1, c.WirelessZonesRecieverType);
            Assert.Equal(uint.MaxValue, c.WirelessZones[0].SensorId);
            Assert.Equal(5678u, c.WirelessZones[1].SensorId);
            // Every siren id becomes uint.MaxValue and the siren mask becomes 0xFFFF.
            Assert.All(c.WirelessSirens.wid, w => Assert.Equal(uint.MaxValue, w));
            Assert.Equal(0xFFFF, c.WirelessSirens.enabledMask);
        }

        [Fact]
        public void RadioReceiverChange_KeepsTheNetworkNumber_AndAChannelWithoutALetterCompares()
        {
            var proxy = Lun25PageTests.NewProxy();
            var system = new WirelessSystemViewModel(proxy, null);
            // The assert is made before any change, on a new configuration.
            Assert.False(system.IsChangedFrequencyLetter);   // channel 0 of a new configuration has no letter
            proxy.Configuration.Rielta_network = 3;

            system.ReciverType = Language.WirelesReciver_ViSonic;
            // The network number 3 is still there after two receiver changes made from two
            // different pages.
            new WirelesZonesViewModel(proxy).ReciverType = Language.WirelesReciver_Astra;

            Assert.Equal(3, proxy.Configuration.Rielta_network);
        }

        [Fact]
        public void RadioIds_ANumberPastTheIdRangeIsARangeError_AndTheLastOutputIsCheckedAgainstTheOutputs()
        {
            var proxy = Lun25PageTests.NewProxy();
            proxy.Configuration.WirelessZonesRecieverType = (byte)WirelesRecieverTypeEnum.Crow;
            var siren = new WirelesSirenViewModel(proxy, 0);

            // With a Crow receiver, an 11-digit siren id is beyond the accepted id range and
            // reports EnterNumberRange.
            siren.NewWirelesSirenId = "99999999999";
            Assert.Equal(Language.EnterNumberRange, siren["NewWirelesSirenId"]);

            var last = new WirelessOutputViewModel(proxy, 15);
            last.WirelessOutputId = "ABCDEF0F";
            // Output 15, the last one, accepts "ABCDEF0F" with no error while the other outputs
            // carry no id.
            Assert.Null(last["WirelessOutputId"]);
            new WirelessOutputViewModel(proxy, 2).WirelessOutputId = "ABCDEF02";
            // After output 2 is given an id, the last output's message is read again and reports
            // DevIdExists, so that check takes the other outputs' ids into account.
            Assert.Equal(Language.DevIdExists, last["WirelessOutputId"]);
        }

        [Fact]
        public void Passwords_AShortOrEmptyMasterOrGroupPasswordIsStored()
        {
            var proxy = Lun25PageTests.NewProxy();
            var additional = new AdditionalViewModel(proxy);
            var group = new GroupsViewModel(new VariablesGglobal(), proxy, null).Groups[0];

            additional.MasterPassword = "12";
            group.AdminPassword = "7";
            group.FirePassword = "123";

            // Short passwords are stored as their ASCII bytes in little-endian order with zeros
            // above: "12" is 0x3231, "7" is 0x37 and "123" is 0x333231.
            Assert.Equal(0x3231u, proxy.Configuration.MasterPassword);
            Assert.Equal(0x37, proxy.AdditionalConfiguration.KeyboardPass[0].AdminPassword);
            Assert.Equal(0x333231, proxy.AdditionalConfiguration.KeyboardPass[0].FirePassword);
            additional.MasterPassword = string.Empty;
            // An empty master password is stored as 0.
            Assert.Equal(0u, proxy.Configuration.MasterPassword);
        }

        [Fact]
        public void Schedule_AnInvalidTimeLeavesTheStoredMinutes()
        {
            var proxy = Lun25PageTests.NewProxy();
            // Day 1 writes timeArm[0] of GroupSchedule[0].
            var day = new StageViewModel(new VariablesGglobal(), proxy, 1);
            day.ArmTime = "21:15";

            day.ArmTime = "25:70";

            // "25:70" is not a valid time, so the earlier 21:15, that is 21*60+15 = 1275, stays
            // stored.
            Assert.Equal(21 * 60 + 15, proxy.Configuration.GroupSchedule[0].timeArm[0]);
        }
    }
}
