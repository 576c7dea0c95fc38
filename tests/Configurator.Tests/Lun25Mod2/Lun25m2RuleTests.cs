/*
 * Checks rules that page view model setters apply while writing into the proxy. One change can
 * rewrite other records: user group masks, the paired zone's line, other channel priorities, a
 * SIM's channels, and radio sensor and siren IDs. Some input is refused and leaves the stored
 * value. Each test starts from NewProxy, sets one or two properties, and asserts the raw fields or
 * the error text the page's indexer returns.
 */
using System.Linq;
using Languages;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;
using NorbeRex.Lun25Mod2.ViewModel;
using Xunit;

namespace Configurator.Tests.Lun25Mod2
{
    /// <summary>
    /// Rules the LUN-25 mod 2 pages rest on: group/user masks, zone type flags and line pairing,
    /// channel priorities, SIM switch-off, key codes, radio receiver change, schedule input.
    /// </summary>
    public class Lun25m2RuleTests
    {
        private static Lun25m2ConfigurationProxy NewProxy()
        {
            var proxy = Lun25m2DeviceTests.ProxyOf(new Lun25m2DeviceViewModel());
            proxy.Clone();
            return proxy;
        }

        [Fact]
        public void Groups_SwitchingAGroupOffDropsItFromTheUsers_ButTheLastGroupStaysOn()
        {
            var proxy = NewProxy();
            var groups = new GroupsViewModel(proxy).Groups;
            groups[0].Enabled = true;
            groups[1].Enabled = true;
            proxy.AdditionalConfiguration.GroupPass.strUser[9].group_mask = 0x3;

            // Turning group 2 off clears bit 1 in user 9's mask, so 0x3 becomes 0x1.
            groups[1].Enabled = false;
            Assert.Equal(0x1, proxy.AdditionalConfiguration.GroupPass.strUser[9].group_mask);

            // Group 1 is now the only enabled group, so turning it off is refused and the getter
            // still reads true.
            groups[0].Enabled = false;
            Assert.True(groups[0].Enabled);
        }

        [Fact]
        public void Zones_TypeFlagsKeepTheTypeNibble_AndAFireZoneIsNeverSilent()
        {
            var proxy = NewProxy();
            var zone = new ZoneViewModel(new VariablesGglobal(), proxy, 4, false);

            zone.Type = Language.ThroughPassageOrAlarm;
            zone.Silent = true;
            // The through-passage type is stored as Delayed plus flag 0x40, Silent adds 0x10, and
            // the getter still reads the combined type back.
            Assert.Equal((byte)ZoneType.Delayed | 0x40 | 0x10, proxy.Configuration.Zones[3].ZoneType);
            Assert.Equal(Language.ThroughPassageOrAlarm, zone.Type);

            // Choosing fire turns Silent off and clears the 0x40 flag, which the 0x4F mask checks
            // along with the type nibble.
            zone.Type = Language.ZoneFire;
            Assert.Equal(Language.ZoneFire, zone.Type);
            Assert.False(zone.Silent);
            Assert.Equal((byte)ZoneType.Fire, proxy.Configuration.Zones[3].ZoneType & 0x4F);
        }

        [Fact]
        public void Zones_DoubledLineOnAPanelZoneGivesItsPairTheSingleLine()
        {
            var proxy = NewProxy();
            var zone = new ZoneViewModel(new VariablesGglobal(), proxy, 2, false);

            // A doubled line on zone 2, Zones[1], sets its pair at Zones[6] to a single normally
            // closed line.
            zone.Line = Language.LineNormalCloseDouble;
            Assert.Equal(Language.LineNormalCloseDouble, zone.Line);
            Assert.Equal((byte)LineType.Doubled_NC, proxy.Configuration.Zones[1].Line.Type);
            Assert.Equal((byte)LineType.NormalClose, proxy.Configuration.Zones[6].Line.Type);

            // Switching zone 2 to an end-of-line type writes its three levels and sets the pair to
            // normally open.
            zone.Line = Language.LineEOLNormalClose;
            Assert.Equal(Language.LineEOLNormalClose, zone.Line);
            Assert.Equal(new ushort[] { 2433, 3219, 3545 }, proxy.Configuration.Zones[1].Line.Level);
            Assert.Equal((byte)LineType.NormalOpen, proxy.Configuration.Zones[6].Line.Type);
        }

        [Fact]
        public void Pcn_AChannelStandsInOnePriorityOnly()
        {
            var proxy = NewProxy();
            var pcn = new PCNViewModel(proxy, null);
            pcn.FirstChannelPriority = Language.Pcn_SIM1;

            // Moving SIM1 into the third slot leaves the first slot as Dummy, and the first slot
            // now differs from the original.
            pcn.ThirdChannelPriority = Language.Pcn_SIM1;

            Assert.Equal(Language.Pcn_Dummy, pcn.FirstChannelPriority);
            Assert.Equal((byte)ChannelTypesEnum.Dummy, proxy.Configuration.ChannelPrior[0]);
            Assert.Equal((byte)ChannelTypesEnum.Sim1, proxy.Configuration.ChannelPrior[2]);
            Assert.True(pcn.IsChangedFirstChannelPriority);
        }

        [Fact]
        public void Sim_SwitchedOffClosesItsChannelsAndItsPriority()
        {
            var proxy = NewProxy();
            var c = proxy.Configuration;
            // Slot 0 holds 1 and slot 1 holds 0. Switching SIM index 1 off turns the 1 into 4, the
            // value of the empty slots, and leaves the 0.
            c.ChannelPrior = new byte[] { 1, 0, 4, 4, 4 };
            c.Sims[1].GSMSettings = 0x01;
            c.Sims[1].GPRS.WorkSettings = 0x03;
            c.Sims[1].Voice.WorkSettings = 0x01;

            // Bit 0 is cleared in GSMSettings, in the voice settings and in the GPRS settings,
            // where only bit 0 goes, so 0x03 becomes 0x02.
            new SimViewModel(proxy, 1).Enabled = false;

            Assert.Equal(0, c.Sims[1].GSMSettings & 1);
            Assert.Equal(0x02, c.Sims[1].GPRS.WorkSettings);
            Assert.Equal(0, c.Sims[1].Voice.WorkSettings & 1);
            Assert.Equal(new byte[] { 4, 0, 4, 4, 4 }, c.ChannelPrior);
        }

        [Fact]
        public void KeyCodes_AreStoredOnlyWithFourDigits_AndAnEmptyCodeErasesIt()
        {
            var proxy = NewProxy();
            var user = new KeysPasswordsViewModel(new VariablesGglobal(), proxy, () => 0u).LstKeysPass[0];
            user.UserCode = "5678";

            // A three-digit code is refused and the stored code stays.
            user.UserCode = "123";
            Assert.Equal("5678", user.UserCode);

            // An empty code erases the entry as uint.MaxValue, all ones.
            user.UserCode = string.Empty;
            Assert.Equal(uint.MaxValue, proxy.AdditionalConfiguration.GroupPass.strUser[0].pass);
        }

        [Fact]
        public void RadioReceiverChange_ResetsSensorIdsAndSirens_AndTakesTheSensorLossTimeOfTheReceiver()
        {
            var proxy = NewProxy();
            var c = proxy.Configuration;
            c.EnableWirelesZones[0] = 0x0001;   // one radio zone in use
            c.WirelessZones[0].SensorId = 1234;
            c.WirelessZones[1].SensorId = 5678;
            c.WirelessSirens.wid[3] = 77;
            var system = new WirelessSystemViewModel(proxy, null);

            // The receiver change resets to uint.MaxValue the sensor ID of each zone enabled in
            // EnableWirelesZones, here zone 0 only. It also sets every siren ID to uint.MaxValue
            // and enabledMask to 0xFFFF.
            system.ReciverType = Language.WirelesReciver_ViSonic;

            Assert.Equal(1, c.WirelessZonesRecieverType);
            Assert.Equal(uint.MaxValue, c.WirelessZones[0].SensorId);
            Assert.Equal(5678u, c.WirelessZones[1].SensorId);
            Assert.All(c.WirelessSirens.wid, w => Assert.Equal(uint.MaxValue, w));
            Assert.Equal(0xFFFF, c.WirelessSirens.enabledMask);
            // The sensor-loss time comes from the receiver: 70 minutes here and 10 after the next
            // change, stored in seconds.
            Assert.Equal(70u * 60, c.TestTimeoutWrlsConnect);

            system.ReciverType = Language.WirelesReciver_Crow;
            Assert.Equal(10u * 60, c.TestTimeoutWrlsConnect);
            // The second change also writes 0x2010 into every settings word of that sensor array.
            Assert.All(c.crowWrlsSensors, s => Assert.Equal(0x2010u, s.settings));
        }

        [Fact]
        public void RadioZoneList_ClearsGroupBitsOfTheRadioZonesOnly()
        {
            var proxy = NewProxy();
            proxy.Configuration.Groups[0].ZonesMask[0] = (1u << 19) | (1u << 23);   // wired zone 20, radio zone 24

            // Update clears bit 23 for radio zone 24 and keeps bit 19 for wired zone 20.
            new WirelesZonesViewModel(proxy).Update();

            Assert.Equal(1u << 19, proxy.Configuration.Groups[0].ZonesMask[0]);
        }

        [Fact]
        public void RadioReceiverChange_KeepsTheNetworkNumber_AndAChannelWithoutALetterCompares()
        {
            var proxy = NewProxy();
            var system = new WirelessSystemViewModel(proxy, null);
            Assert.False(system.IsChangedFrequencyLetter);   // channel 0 of a new configuration has no letter
            proxy.Configuration.Rielta_network = 3;

            // The network number set above survives receiver changes made from both the system
            // page and the zones page.
            system.ReciverType = Language.WirelesReciver_ViSonic;
            new WirelesZonesViewModel(proxy).ReciverType = Language.WirelesReciver_Astra;

            Assert.Equal(3, proxy.Configuration.Rielta_network);
        }

        [Fact]
        public void RadioIds_ANumberPastTheIdRangeIsARangeError_AndTheLastOutputIsCheckedAgainstTheOutputs()
        {
            var proxy = NewProxy();
            proxy.Configuration.WirelessZonesRecieverType = (byte)RecieverType.LunAir;
            var zone = new WirelesZoneGroupViewModel(proxy, 0);

            // Eleven digits are past the ID range for this receiver, and the page's indexer by
            // property name returns the range error text.
            zone.NewWirelesZoneID = "99999999999";
            Assert.Equal(Language.EnterNumberRange, zone["NewWirelesZoneID"]);

            // The receiver type is changed on the configuration before the siren page is created,
            // so the siren ID is checked under that receiver.
            proxy.Configuration.WirelessZonesRecieverType = (byte)WirelesRecieverTypeEnum.Crow;
            var siren = new WirelesSirenViewModel(proxy, 0);
            siren.NewWirelesSirenId = "99999999999";
            Assert.Equal(Language.EnterNumberRange, siren["NewWirelesSirenId"]);

            var last = new WirelessOutputViewModel(proxy, 15);
            last.WirelessOutputId = "ABCDEF0F";
            Assert.Null(last["WirelessOutputId"]);
            new WirelessOutputViewModel(proxy, 2).WirelessOutputId = "ABCDEF02";
            // Once output 2 has an ID, reading the last output's error again gives DevIdExists.
            Assert.Equal(Language.DevIdExists, last["WirelessOutputId"]);
        }

        [Fact]
        public void Passwords_AShortOrEmptyMasterOrGroupPasswordIsStored()
        {
            var proxy = NewProxy();
            var additional = new AdditionalViewModel(proxy);
            var group = new GroupsViewModel(proxy).Groups[0];

            additional.MasterPassword = "12";
            group.AdminPassword = "7";
            group.FirePassword = "123";

            // Short passwords are packed from their character codes with the first character in
            // the lowest byte: '1' and '2' are 0x31 and 0x32, so "12" gives 0x3231.
            Assert.Equal(0x3231u, proxy.Configuration.MasterPassword);
            Assert.Equal(0x37u, proxy.AdditionalConfiguration.GroupPass.AdminPassword[0]);
            Assert.Equal(0x333231u, proxy.AdditionalConfiguration.GroupPass.FirePassword[0]);
            additional.MasterPassword = string.Empty;
            // An empty master password stores 0, not the all-ones value an empty user code gives.
            Assert.Equal(0u, proxy.Configuration.MasterPassword);
        }

        [Fact]
        public void Schedule_AnInvalidTimeLeavesTheStoredMinutes()
        {
            var proxy = NewProxy();
            var day = new StageViewModel(new VariablesGglobal(), proxy, 1);
            day.ArmTime = "21:15";

            // "25:70" is refused, so timeArm[0], day 1 of group 0, keeps 21 × 60 + 15 = 1275.
            day.ArmTime = "25:70";

            Assert.Equal(21 * 60 + 15, proxy.Configuration.GroupSchedule[0].timeArm[0]);
        }
    }
}
