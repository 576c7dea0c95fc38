/*
 * Exercises the LUN-11 mod 5 device view model the same way as the mod 3 tests: Configurations
 * packs the proxy into images, and LoadFromConfigurationDto parses them into a fresh device whose
 * proxy the facts then inspect. Mod 5 carries a second users block, UserPassTowConfig, that the
 * round trip must keep, and the load accepts a list holding only the main and first users images.
 * The load repairs erased auto-arm timeouts, radio sensor entries and other fields, and raises an
 * auto-arm alarm timeout that equals its delay to one above it. The SharedPages collection keeps
 * xUnit from running these facts in parallel with others of the same collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.Model;
using NorbeRex.Lun11Mod5.Helpers;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;

namespace Configurator.Tests.Lun11Mod5
{
    /// <summary>
    /// LUN-11 mod 5 jobs through the device view model: pack to flash images, load them back,
    /// the .xlf file (XML of the proxy), the page tree and the repairs made while loading.
    /// </summary>
    [Collection(Lun11m5DeviceTests.SharedPages)]
    public class Lun11m5DeviceTests
    {
        /// <summary> The mod 5 pages share static lists (zone and line types) that they extend as they open: one at a time. </summary>
        internal const string SharedPages = "LUN-11 mod 5 pages";

        /// <summary>
        /// Casts the device's configuration to the mod 5 proxy; another proxy type would throw
        /// InvalidCastException.
        /// </summary>
        internal static Lun11m5ConfigurationProxy ProxyOf(Lun11m5DeviceViewModel vm)
        {
            return (Lun11m5ConfigurationProxy)vm.Configuration;
        }

        /// <summary> A device as the program loads it: its own images read back once (originals set). </summary>
        internal static Lun11m5DeviceViewModel LoadedDevice()
        {
            var device = new Lun11m5DeviceViewModel();
            // Packing and reloading into the same device sets its originals, so IsChanged flags
            // start false.
            device.LoadFromConfigurationDto(device.Configurations().ToList());
            return device;
        }

        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsImagesAndAnXlfFile_AsTheShippedDefault()
        {
            var device = new Lun11m5DeviceViewModel(new Lun11m5ConfigurationProxy(), new LocalConnectedDevice(null));
            var proxy = ProxyOf(device);
            new SirensViewModel(proxy).SecureTimeout = 240;
            // Mod 5 builds a group page directly from the proxy and a group index, here group 3.
            new GroupViewModel(proxy, 3).AdminPassword = "1357";
            new FtpSettingsViewModel(proxy).ServerName = "ftp.example";
            proxy.UserPassTowConfig.strUser[10].pass = 4242;   // a user of the second block

            var loaded = new Lun11m5DeviceViewModel(new Lun11m5ConfigurationProxy(), new LocalConnectedDevice(null));
            // Loading a second device from the packed images makes every later assertion depend on
            // packing and parsing.
            loaded.LoadFromConfigurationDto(device.Configurations().ToList());
            var serializer = new XmlSerializer(typeof(Lun11m5ConfigurationProxy));
            var xlf = new StringWriter();
            // The proxy is serialised as an .xlf stores it, then reopened through the two-argument
            // constructor via Activator.
            serializer.Serialize(xlf, loaded.Configuration);
            // an .xlf opens by deserialising the proxy and creating the device with (proxy, device) again
            var opened = (Lun11m5DeviceViewModel)Activator.CreateInstance(typeof(Lun11m5DeviceViewModel),
                serializer.Deserialize(new StringReader(xlf.ToString())), new LocalConnectedDevice(null));
            Lun11m5ConfigurationProxy shipped;
            // The shipped default is read from Defaults under the base directory, named by
            // DefaultFileName.
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName)))
                shipped = (Lun11m5ConfigurationProxy)serializer.Deserialize(file);

            // Images from the loaded device and the reopened one must match buffer for buffer.
            Assert.Equal(loaded.Configurations().Select(i => i.Buffer), opened.Configurations().Select(i => i.Buffer));
            var loadedProxy = ProxyOf(opened);
            Assert.Equal(240, new SirensViewModel(loadedProxy).SecureTimeout);
            var group = new GroupViewModel(loadedProxy, 3);
            Assert.Equal("1357", group.AdminPassword);
            // The flag is read on the device loaded from images, not on the XML-opened one.
            Assert.False(new GroupViewModel(ProxyOf(loaded), 3).IsChangedAdminPassword);   // what was read is the original
            Assert.Equal("ftp.example", loadedProxy.Configuration.Ftp.ServerName);
            Assert.Equal(4242u, loadedProxy.UserPassTowConfig.strUser[10].pass);
            // A new proxy and the shipped file must pack to identical images.
            Assert.Equal(new Lun11m5DeviceViewModel(new Lun11m5ConfigurationProxy(), new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer),
                new Lun11m5DeviceViewModel(shipped, new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer));
        }

        [Fact]
        public void NewConfiguration_BindsNoCrowCameraToARadioZone()
        {
            // StateMode bits 1-6: the radio zone a camera is bound to, 63 = none
            Assert.All(new Lun11m5ConfigurationProxy().Configuration.CrowVideoConfig,
                c => Assert.Equal(63u, CameraEventSettingsHelper.getBitfield(c.StateMode, 1, 6)));
        }

        [Fact]
        public void PageTree_TheRadioPagesFollowTheReceiverChosen()
        {
            var device = LoadedDevice();
            // Index 5 of Categories is the radio system page here, one later than on mod 3.
            var pages = device.Categories;

            // Crow receiver: radio zones and sirens on, radio outputs off (the page tells the device in the background)
            var radio = (WirelessSystemViewModel)pages[5].CategoryViewModel;
            radio.ReciverType = Languages.Language.WirelesReciver_Crow;
            Assert.Equal(Languages.Language.WirelesReciver_Crow, radio.ReciverType);   // as the view reads it back
            Assert.True(WaitFor(() => pages[5].ChildCategories[0].IsEnabled && !pages[5].ChildCategories[2].IsEnabled));
            Assert.True(pages[5].ChildCategories[1].IsEnabled);
            var c = ProxyOf(device).Configuration;
            Assert.Equal(7, c.WirelessZonesRecieverType);
            // Choosing this receiver also resets related settings: test timeout 10 × 60 = 600, all
            // 16 outputs disabled (0xFFFF), and every sensor's settings set to 0x2010.
            Assert.Equal(10u * 60, c.TestTimeoutWrlsConnect);
            Assert.Equal(0xFFFF, c.WirelessOutDisabledMask);
            Assert.All(c.crowWrlsSensors, s => Assert.Equal(0x2010u, s.settings));

            radio.ReciverType = Languages.Language.WirelesZones_Unused;
            Assert.Equal(Languages.Language.WirelesZones_Unused, radio.ReciverType);
            Assert.True(WaitFor(() => !pages[5].ChildCategories[0].IsEnabled));
        }

        /// <summary>
        /// Same polling as in the mod 3 tests: up to 100 checks 20 ms apart, then one final check
        /// whose result is returned.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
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
            // All 16 auto-arm entries, every schedule day and all 48 radio sensor entries are
            // blanked, so the repair must reach each index.
            for (int i = 0; i < 16; i++) { c.autoArmDelay[i] = 0xFFFF; c.autoArmAlarmTout[i] = 0xFFFF; }
            foreach (var g in c.GroupSchedule)
                for (int d = 0; d < 7; d++) { g.timeArm[d] = 0xFFFF; g.timeDisarm[d] = 0xFFFF; }
            c.alarms_amount = 0xFFFF;
            c.SntpPort = 0xFFFF;
            c.crowWirelessSensorsExtSettingsEnable = 0xFF;
            for (int i = 0; i < 48; i++) { c.crowWrlsSensors[i].type = 0xFF; c.crowWrlsSensors[i].settings = 0xFFFFFFFF; }
            for (int i = 0; i < 13; i++) { c.WrlsOuts[i].OnDelayTout = 0xFFFF; c.WrlsOuts[i].OnTout = 0xFFFF; }
            // Only two reserved bytes exist here; they are zero before packing, and both are
            // expected back as 0xFF.
            c.Res01 = 0; c.Res02 = 0;

            var loaded = new Lun11m5DeviceViewModel();
            var kept = ProxyOf(loaded).Configuration.WrlsOuts;
            loaded.LoadFromConfigurationDto(source.Configurations().ToList());

            var l = ProxyOf(loaded).Configuration;
            // Erased auto-arm values come back as timeout 1200 and delay 1199, keeping the delay
            // below the timeout.
            Assert.All(l.autoArmAlarmTout, t => Assert.Equal(1200, t));
            Assert.All(l.autoArmDelay, t => Assert.Equal(1199, t));
            Assert.Equal(20, l.alarms_amount);
            Assert.All(l.GroupSchedule, g => Assert.All(g.timeArm, t => Assert.Equal(1080, t)));
            Assert.All(l.GroupSchedule, g => Assert.All(g.timeDisarm, t => Assert.Equal(510, t)));
            Assert.Equal(123, l.SntpPort);
            Assert.Equal(0, l.crowWirelessSensorsExtSettingsEnable);
            // An erased sensor is reset to type 0 and settings 0x2010, the same settings that
            // choosing the receiver writes.
            Assert.All(l.crowWrlsSensors, s => { Assert.Equal(0, s.type); Assert.Equal(0x2010u, s.settings); });
            // more than 12 blank radio outputs: the outputs held before the load stay and all outputs are disabled
            Assert.Same(kept, l.WrlsOuts);
            Assert.Equal(0xFFFF, l.WirelessOutDisabledMask);
            Assert.Equal(0xFF, l.Res01);
            Assert.Equal(0xFF, l.Res02);
        }

        [Fact]
        public void Loading_KeepsTheRadioOutputsRead_WhenAtMostTwelveAreBlank()
        {
            var source = LoadedDevice();
            var c = ProxyOf(source).Configuration;
            // Exactly twelve blank outputs: the outputs read are kept, so output 15's OnTout 77
            // and the mask 0x00F0 survive.
            for (int i = 0; i < 12; i++) { c.WrlsOuts[i].OnDelayTout = 0xFFFF; c.WrlsOuts[i].OnTout = 0xFFFF; }
            c.WrlsOuts[15].OnTout = 77;
            c.WirelessOutDisabledMask = 0x00F0;

            var loaded = new Lun11m5DeviceViewModel();
            loaded.LoadFromConfigurationDto(source.Configurations().ToList());

            var l = ProxyOf(loaded).Configuration;
            Assert.Equal(77, l.WrlsOuts[15].OnTout);
            Assert.Equal(0x00F0, l.WirelessOutDisabledMask);
        }

        [Fact]
        public void Loading_ClampsAutoArmDelay_BelowItsAlarmTimeout_AndKeepsValidValues()
        {
            var source = LoadedDevice();
            var c = ProxyOf(source).Configuration;
            // Delay equal to timeout: the load raises the timeout by one to 301 and leaves the
            // delay at 300.
            c.autoArmDelay[0] = 300; c.autoArmAlarmTout[0] = 300;    // delay must stay below the timeout
            // A delay of 100 below a timeout of 600 needs no change.
            c.autoArmDelay[1] = 100; c.autoArmAlarmTout[1] = 600;    // valid
            c.GroupSchedule[2].timeArm[3] = 1439;                    // last minute of the day is valid
            c.SntpPort = 1123;
            c.alarms_amount = 200;

            var loaded = new Lun11m5DeviceViewModel();
            loaded.LoadFromConfigurationDto(source.Configurations().ToList());

            var l = ProxyOf(loaded).Configuration;
            Assert.Equal(301, l.autoArmAlarmTout[0]);
            Assert.Equal(300, l.autoArmDelay[0]);
            Assert.Equal(600, l.autoArmAlarmTout[1]);
            Assert.Equal(1439, l.GroupSchedule[2].timeArm[3]);
            Assert.Equal(1123, l.SntpPort);
            Assert.Equal(200, l.alarms_amount);
        }

        [Fact]
        public void Loading_NeedsTheMainAndTheUsersImage()
        {
            var device = new Lun11m5DeviceViewModel();
            // Take(1) leaves out the users image.
            var main = device.Configurations().Take(1).ToList();

            // Without it, the load throws ArgumentException.
            Assert.Throws<ArgumentException>(() => device.LoadFromConfigurationDto(main));
        }

        [Fact]
        public void ReadingFromAnOlderFirmware_WithoutTheSecondUsersBlock_KeepsTheLoadedSettings()
        {
            var source = LoadedDevice();
            new FtpSettingsViewModel(ProxyOf(source)).Port = 2121;
            // Take(2) keeps the main and first users images and drops the second users block, as
            // the test name says an older firmware returns.
            var twoImages = source.Configurations().Take(2).ToList();

            var loaded = new Lun11m5DeviceViewModel();
            loaded.LoadFromConfigurationDto(twoImages);

            // The load succeeds, and the FTP port set before packing comes through.
            Assert.Equal(2121, ProxyOf(loaded).Configuration.Ftp.Port);
        }

        [Fact]
        public void KeysImage_FillsTheGroupPasswords()
        {
            var source = LoadedDevice();
            ProxyOf(source).AdditionalConfiguration.GroupPass.FirePassword[5] = 0x31323334;
            ProxyOf(source).AdditionalConfiguration.GroupPass.strUser[7].key = 0xABCDEF;

            var loaded = new Lun11m5DeviceViewModel();
            // The keys load takes the whole image list and fills ConfigurationGroupPasswords.
            loaded.LoadFromKeysConfigurationDto(source.Configurations().ToList());

            var passwords = (GroupPasswords)loaded.ConfigurationGroupPasswords;
            // In mod 5, FirePassword is an array and keys sit in strUser entries of one GroupPass
            // object, rather than in a list of per-group entries.
            Assert.Equal(0x31323334u, passwords.FirePassword[5]);
            Assert.Equal(0xABCDEFu, passwords.strUser[7].key);
        }
    }
}
