/*
 * Exercises the LUN-11 mod 3 device view model. Configurations packs the proxy into flash images,
 * and LoadFromConfigurationDto or LoadFromKeysConfigurationDto parse such a list into a fresh
 * device. Most facts edit a source built by LoadedDevice, load its images into a new device and
 * assert on the resulting proxy, including the repairs made to erased values. The round trip fact
 * also passes the proxy through XmlSerializer as an .xlf does and compares it with the shipped
 * default file. Membership in the SharedPages collection keeps xUnit from running these facts in
 * parallel with the page tests, which use ProxyOf, LoadedDevice and WaitFor from here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.Model;
using NorbeRex.Lun11Mod3.Helpers;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod3.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;

namespace Configurator.Tests.Lun11Mod3
{
    /// <summary>
    /// LUN-11 mod 3 jobs through the device view model: pack to flash images, load them back,
    /// the .xlf file (XML of the proxy), the page tree, the keys image and the repairs made while loading.
    /// </summary>
    [Collection(Lun11M3DeviceTests.SharedPages)]
    public class Lun11M3DeviceTests
    {
        /// <summary> The mod 3 pages share static lists (zone and line types) that they extend as they open: one at a time. </summary>
        internal const string SharedPages = "LUN-11 mod 3 pages";

        /// <summary>
        /// Casts the device's configuration to the mod 3 proxy; a device holding another proxy type
        /// would throw InvalidCastException here.
        /// </summary>
        internal static Lun11M3ConfigurationProxy ProxyOf(Lun11M3DeviceViewModel vm)
        {
            return (Lun11M3ConfigurationProxy)vm.Configuration;
        }

        /// <summary> A device as the program loads it: its own images read back once (originals set). </summary>
        internal static Lun11M3DeviceViewModel LoadedDevice()
        {
            var device = new Lun11M3DeviceViewModel();
            // Packing and reloading into the same device makes the loaded values its originals, so
            // IsChanged flags start false.
            device.LoadFromConfigurationDto(device.Configurations().ToList());
            return device;
        }

        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsImagesAndAnXlfFile_AsTheShippedDefault()
        {
            var device = new Lun11M3DeviceViewModel(new Lun11M3ConfigurationProxy(), new LocalConnectedDevice(null));
            var proxy = ProxyOf(device);
            new SirensViewModel(proxy).SecureTimeout = 240;
            // The third argument is what ReadKey calls for a key's value; no key is read here, so
            // it returns 0.
            var group = new GroupsViewModel(new VariablesGglobal(), proxy, () => 0u).Groups[2];
            group.AdminPassword = "1357";
            group.Keys[4].UserCode = "2468";
            group.UserMobilePhone[6].MobilePhone = "79161234567";
            new FtpSettingsViewModel(proxy).ServerName = "ftp.example";
            new DozorCameraViewModel(proxy, 3).TimerDoPhoto = 6;

            var loaded = new Lun11M3DeviceViewModel(new Lun11M3ConfigurationProxy(), new LocalConnectedDevice(null));
            // A second device is loaded from the packed images, so every value asserted later must
            // survive packing and parsing.
            loaded.LoadFromConfigurationDto(device.Configurations().ToList());
            var serializer = new XmlSerializer(typeof(Lun11M3ConfigurationProxy));
            var xlf = new StringWriter();
            // An .xlf holds the proxy, not the images; serialising the loaded proxy checks that
            // XmlSerializer keeps what packing needs.
            serializer.Serialize(xlf, loaded.Configuration);
            // an .xlf opens by deserialising the proxy and creating the device with (proxy, device) again
            var opened = (Lun11M3DeviceViewModel)Activator.CreateInstance(typeof(Lun11M3DeviceViewModel),
                serializer.Deserialize(new StringReader(xlf.ToString())), new LocalConnectedDevice(null));
            Lun11M3ConfigurationProxy shipped;
            // The default file is read from a Defaults folder under the test base directory, named
            // by DefaultFileName; File.OpenRead throws if the build did not copy it there.
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName)))
                shipped = (Lun11M3ConfigurationProxy)serializer.Deserialize(file);

            // Images from the loaded device and from the XML-opened one must match buffer for
            // buffer, so any field the XML drops shows up as a byte difference.
            Assert.Equal(loaded.Configurations().Select(i => i.Buffer), opened.Configurations().Select(i => i.Buffer));
            var loadedProxy = ProxyOf(opened);
            Assert.Equal(240, new SirensViewModel(loadedProxy).SecureTimeout);
            var loadedGroup = new GroupsViewModel(new VariablesGglobal(), loadedProxy, () => 0u).Groups[2];
            Assert.Equal("1357", loadedGroup.AdminPassword);
            Assert.False(loadedGroup.IsChangedAdminPassword);   // what was read is the original
            Assert.Equal("2468", loadedGroup.Keys[4].UserCode);
            Assert.Equal("79161234567", loadedGroup.UserMobilePhone[6].MobilePhone);
            Assert.Equal("ftp.example", loadedProxy.Configuration.Ftp.ServerName);
            Assert.Equal(6, loadedProxy.Configuration.DozorConf[3].timer_do_photo);
            // A new proxy and the shipped default must pack to identical images, so a default
            // changed in code but not in the file, or the reverse, fails here.
            Assert.Equal(new Lun11M3DeviceViewModel(new Lun11M3ConfigurationProxy(), new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer),
                new Lun11M3DeviceViewModel(shipped, new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer));
        }

        /// <summary>
        /// Checks a proxy that was never loaded, so the 63 comes from construction, not from a load
        /// repair.
        /// </summary>
        [Fact]
        public void NewConfiguration_BindsNoCrowCameraToARadioZone()
        {
            // StateMode bits 1-6: the radio zone a camera is bound to, 63 = none
            Assert.All(new Lun11M3ConfigurationProxy().Configuration.CrowVideoConfiguration,
                c => Assert.Equal(63u, CameraEventSettingsHelper.getBitfield(c.StateMode, 1, 6)));
        }

        [Fact]
        public void PageTree_TheRadioPagesFollowTheReceiverChosen()
        {
            // Index 4 of Categories is the radio system page; its children 0, 1 and 2 are the
            // zone, siren and output pages.
            var device = LoadedDevice();
            var pages = device.Categories;

            // Crow receiver: radio zones and sirens on, radio outputs off (the page tells the device in the background)
            var radio = (WirelessSystemViewModel)pages[4].CategoryViewModel;
            // The receiver is set through the language string the view shows; the setter maps it
            // to the stored receiver type 7 checked below.
            radio.ReciverType = Languages.Language.WirelesReciver_Crow;
            Assert.Equal(Languages.Language.WirelesReciver_Crow, radio.ReciverType);   // as the view reads it back
            Assert.True(WaitFor(() => pages[4].ChildCategories[0].IsEnabled && !pages[4].ChildCategories[2].IsEnabled));
            Assert.True(pages[4].ChildCategories[1].IsEnabled);
            Assert.Equal(7, ProxyOf(device).Configuration.WirelessZonesRecieverType);

            radio.ReciverType = Languages.Language.WirelesZones_Unused;
            Assert.Equal(Languages.Language.WirelesZones_Unused, radio.ReciverType);
            Assert.True(WaitFor(() => !pages[4].ChildCategories[0].IsEnabled));
        }

        /// <summary>
        /// Checks the condition, sleeping 20 ms between checks up to 100 times (about 2 s), then
        /// returns one last check, so a condition that never holds gives false instead of hanging
        /// the test.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                System.Threading.Thread.Sleep(20);
            return condition();
        }

        [Fact]
        public void Loading_RepairsTheSettingsAnErasedPanelReadsAs0xFF()
        {
            var source = LoadedDevice();
            var c = ProxyOf(source).Configuration;
            // Fields are set to all ones, which is what erased flash reads as, before packing; the
            // new device must repair them on load.
            for (int i = 0; i < 5; i++) c.SmsConfig.FilterSet[i] = 0xFFFFFFFF;
            c.SmsConfig.PhoneEnableBits = 0xFF;
            c.SmsConfig.SmsTestTout = 0xFFFFFFFF;
            c.SmsConfig.lowerLimitBalance = 0xFFFFFFFF;
            c.SmsConfig.CallToOwnerBits = 0xFF;
            c.SmsConfig.CallOnlyOnAlarmBits = 0xFF;
            for (int i = 0; i < 36; i++) { c.PmOnDelayTout[i] = 0xFFFF; c.PmOnTout[i] = 0xFFFF; }
            c.ZoneNextAlarmDelay = 0xFF;
            c.alarms_amount = 0xFFFF;
            foreach (var g in c.GroupSchedule)
                for (int d = 0; d < 7; d++) { g.timeArm[d] = 0xFFFF; g.timeDisarm[d] = 0xFFFF; }
            c.SntpPort = 0xFFFF;
            c.crowWirelessSensorsExtSettingsEnable = 0xFF;
            // Thirteen outputs are blanked, one more than the twelve the load tolerates; the next
            // test blanks exactly twelve.
            for (int i = 0; i < 13; i++) { c.WrlsOuts[i].OnDelayTout = 0xFFFF; c.WrlsOuts[i].OnTout = 0xFFFF; }
            // The reserved bytes go the other way: zero here, expected back as 0xFF after the
            // load.
            c.Res01 = 0; c.Res02 = 0; c.Res03 = 0; c.Res04 = 0;

            var loaded = new Lun11M3DeviceViewModel();
            // The new device's own WrlsOuts array is captured before loading, so Assert.Same can
            // show that the load kept it.
            var kept = ProxyOf(loaded).Configuration.WrlsOuts;
            loaded.LoadFromConfigurationDto(source.Configurations().ToList());

            var l = ProxyOf(loaded).Configuration;
            Assert.All(l.SmsConfig.FilterSet, f => Assert.Equal(0u, f));
            Assert.Equal(0, l.SmsConfig.PhoneEnableBits);
            // 86340 is both the repair for an erased timeout and, in the next test, a value kept
            // as read.
            Assert.Equal(86340u, l.SmsConfig.SmsTestTout);
            Assert.Equal(0u, l.SmsConfig.lowerLimitBalance);
            Assert.Equal(0, l.SmsConfig.CallToOwnerBits);
            Assert.Equal(0, l.SmsConfig.CallOnlyOnAlarmBits);
            Assert.All(l.PmOnDelayTout, t => Assert.Equal(0, t));
            Assert.All(l.PmOnTout, t => Assert.Equal(0, t));
            Assert.Equal(0, l.ZoneNextAlarmDelay);
            Assert.Equal(20, l.alarms_amount);
            Assert.All(l.GroupSchedule, g => Assert.All(g.timeArm, t => Assert.Equal(1080, t)));
            Assert.All(l.GroupSchedule, g => Assert.All(g.timeDisarm, t => Assert.Equal(510, t)));
            Assert.Equal(123, l.SntpPort);
            Assert.Equal(0, l.crowWirelessSensorsExtSettingsEnable);
            // more than 12 blank radio outputs: the outputs held before the load stay and all outputs are disabled
            Assert.Same(kept, l.WrlsOuts);
            Assert.Equal(0xFFFF, l.WirelessOutDisabledMask);
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, new[] { l.Res01, l.Res02, l.Res03, l.Res04 });
        }

        [Fact]
        public void Loading_KeepsValidValues_AtTheEdgesOfTheirRanges()
        {
            var source = LoadedDevice();
            var c = ProxyOf(source).Configuration;
            c.SmsConfig.SmsTestTout = 86340;
            // 0x7FFFFFFF is kept, while 0xFFFFFFFF in the previous test is cleared to 0.
            c.SmsConfig.FilterSet[1] = 0x7FFFFFFF;
            c.PmOnDelayTout[3] = 600;
            c.ZoneNextAlarmDelay = 250;
            c.alarms_amount = 200;
            c.GroupSchedule[2].timeArm[3] = 1439;
            c.SntpPort = 1123;
            // Twelve blank outputs, one fewer than before: output 15 keeps OnTout 77 and the mask
            // stays 0x00F0 rather than becoming 0xFFFF.
            for (int i = 0; i < 12; i++) { c.WrlsOuts[i].OnDelayTout = 0xFFFF; c.WrlsOuts[i].OnTout = 0xFFFF; }
            c.WrlsOuts[15].OnTout = 77;
            c.WirelessOutDisabledMask = 0x00F0;

            var loaded = new Lun11M3DeviceViewModel();
            loaded.LoadFromConfigurationDto(source.Configurations().ToList());

            var l = ProxyOf(loaded).Configuration;
            Assert.Equal(86340u, l.SmsConfig.SmsTestTout);
            Assert.Equal(0x7FFFFFFFu, l.SmsConfig.FilterSet[1]);
            Assert.Equal(600, l.PmOnDelayTout[3]);
            Assert.Equal(250, l.ZoneNextAlarmDelay);
            Assert.Equal(200, l.alarms_amount);
            Assert.Equal(1439, l.GroupSchedule[2].timeArm[3]);
            Assert.Equal(1123, l.SntpPort);
            Assert.Equal(77, l.WrlsOuts[15].OnTout);   // at most twelve blank outputs: the outputs read stay
            Assert.Equal(0x00F0, l.WirelessOutDisabledMask);
        }

        [Fact]
        public void Loading_DropsThePcnDomainNames_OnlyWhenTheirPlaceInTheImageIsErased()
        {
            var source = LoadedDevice();
            // The IP is a fixed 32-character array: the name is padded with NUL characters and
            // trimmed of them when read back.
            ProxyOf(source).Configuration.GsmSockets[1].PCNDomainName[0].IP = "pcn.example".PadRight(32, '\0').ToCharArray();
            var images = source.Configurations().ToList();

            var kept = new Lun11M3DeviceViewModel();
            kept.LoadFromConfigurationDto(images);
            Assert.Equal("pcn.example", new string(ProxyOf(kept).Configuration.GsmSockets[1].PCNDomainName[0].IP).TrimEnd('\0'));

            // the sockets start at 0x159E: three erased bytes there mean the panel never held domain names
            images[0].Buffer[0x159E] = images[0].Buffer[0x159F] = images[0].Buffer[0x15A0] = 0xFF;
            // The same list, with those three bytes overwritten in the main image, loads into
            // another fresh device.
            var dropped = new Lun11M3DeviceViewModel();
            dropped.LoadFromConfigurationDto(images);
            // Every domain name of every socket comes back null, not only the one set above.
            Assert.All(ProxyOf(dropped).Configuration.GsmSockets, s => Assert.All(s.PCNDomainName, d => Assert.Null(d.IP)));
        }

        [Fact]
        public void Loading_NeedsTheMainAndTheAdditionalImage()
        {
            var device = new Lun11M3DeviceViewModel();
            // Take(1) keeps only the main image, dropping the additional one that Configurations
            // also returns.
            var main = device.Configurations().Take(1).ToList();

            Assert.Throws<ArgumentException>(() => device.LoadFromConfigurationDto(main));
        }

        [Fact]
        public void KeysImage_FillsTheGroupPasswords_FromTheAdditionalImage()
        {
            var source = LoadedDevice();
            ProxyOf(source).AdditionalConfiguration.GroupPasswords[0].FirePassword = 0x31323334;
            ProxyOf(source).AdditionalConfiguration.GroupPasswords[0].IButtonKeys[7] = 0xABCDEF;

            var loaded = new Lun11M3DeviceViewModel();
            // The keys load takes the whole image list; group 0's fire password and key 7 come
            // from the additional configuration.
            loaded.LoadFromKeysConfigurationDto(source.Configurations().ToList());

            // The passwords are exposed through ConfigurationGroupPasswords and must be cast to
            // GroupPasswords.
            var passwords = (GroupPasswords)loaded.ConfigurationGroupPasswords;
            Assert.Equal(0x31323334u, passwords.FirePassword);
            Assert.Equal(0xABCDEFu, passwords.IButtonKeys[7]);
        }
    }
}
