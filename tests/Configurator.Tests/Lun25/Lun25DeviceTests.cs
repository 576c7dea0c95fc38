/*
 * Exercises the LUN-25 device view model end to end: packing a configuration into flash images
 * with Configurations(), loading images back with LoadFromConfigurationDto, and reading keys and
 * the IMEI from a connected panel. Page view models are built over the proxy taken from a device,
 * so edits made through them appear in that device's images. The image buffers are compared after
 * XML serialisation of the proxy, and against the shipped default file. The load tests write
 * out-of-range raw values into one device, pack it and load the images into another, then assert
 * the repaired fields. The last test connects a panel through UsbDeviceMonitorTests.Connect and
 * drives the device's page commands through its Monitor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.Model;
using Configurator.Tests.UsbDevice;
using NorbeRex.Lun25.Model;
using NorbeRex.Lun25.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using Stubs.StandInPanel;
using Xunit;

namespace Configurator.Tests.Lun25
{
    /// <summary>
    /// LUN-25 jobs through the device view model (it constructs without WPF): pack to flash images, load them back,
    /// the repairs made while loading, the default file and a new configuration for a connected panel.
    /// </summary>
    public class Lun25DeviceTests
    {
        /// <summary>
        /// Casts the device's Configuration to the LUN-25 proxy. An explicit cast like this throws
        /// InvalidCastException if the device holds any other proxy type.
        /// </summary>
        internal static Lun25ConfigurationProxy ProxyOf(Lun25DeviceViewModel vm)
        {
            return (Lun25ConfigurationProxy)vm.Configuration;
        }

        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsImagesAndAnXlfFile_AsTheShippedDefault()
        {
            // Three page edits, to the FTP server, panel id and a user code, mark fields that must
            // survive packing, loading and XML serialisation.
            var device = new Lun25DeviceViewModel(new Lun25ConfigurationProxy(), new LocalConnectedDevice(null));
            var proxy = ProxyOf(device);
            new FtpSettingsViewModel(proxy).ServerName = "ftp.example";
            new PCNViewModel(proxy, null).PanelId = "1234";
            new GroupsViewModel(new VariablesGglobal(), proxy, null).Groups[1].Keys[2].UserCode = "5678";
            // ToList makes the image sequence be enumerated once, so the same packed images are
            // loaded below.
            var images = device.Configurations().ToList();

            var loaded = new Lun25DeviceViewModel(new Lun25ConfigurationProxy(), new LocalConnectedDevice(null));
            loaded.LoadFromConfigurationDto(images);
            // The serializer type is the proxy itself, so the .xlf text holds the whole proxy, and
            // the same serializer reads the shipped default.
            var serializer = new XmlSerializer(typeof(Lun25ConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, loaded.Configuration);
            // an .xlf opens by deserialising the proxy and creating the device with (proxy, device) again
            var opened = (Lun25DeviceViewModel)Activator.CreateInstance(typeof(Lun25DeviceViewModel),
                serializer.Deserialize(new StringReader(xlf.ToString())), new LocalConnectedDevice(null));
            Lun25ConfigurationProxy shipped;
            // The default file is read from the Defaults folder under the test output directory,
            // named by the device's DefaultFileName.
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName)))
                shipped = (Lun25ConfigurationProxy)serializer.Deserialize(file);

            // Image buffers packed from the loaded device and from the reopened one must match
            // byte for byte, so the XML round trip loses nothing that packing writes.
            Assert.Equal(loaded.Configurations().Select(i => i.Buffer), opened.Configurations().Select(i => i.Buffer));
            Assert.Equal("ftp.example", new FtpSettingsViewModel(ProxyOf(opened)).ServerName);
            Assert.Equal("1234", new PCNViewModel(ProxyOf(opened), null).PanelId);
            Assert.Equal("5678", new GroupsViewModel(new VariablesGglobal(), ProxyOf(opened), null).Groups[1].Keys[2].UserCode);
            // A new proxy and the shipped default must pack to identical images, so the file
            // matches the built-in defaults.
            Assert.Equal(new Lun25DeviceViewModel(new Lun25ConfigurationProxy(), new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer),
                new Lun25DeviceViewModel(shipped, new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer));
        }

        [Fact]
        public void Loading_RepairsErasedAndOutOfRangeValues()
        {
            // The source device is edited at the raw model level to produce bad images. Only the
            // loading device's repairs are under test.
            var sourceDevice = new Lun25DeviceViewModel();
            var c = ProxyOf(sourceDevice).Configuration;
            c.GroupSchedule[0].timeArm[3] = 1440;          // 24:00 - past the last minute of a day
            c.GroupSchedule[1].timeDisarm[6] = 0xFFFF;
            c.GroupSchedule[1].timeArm[0] = 1439;          // 23:59 stays
            // 0xFF in these byte fields and 0xFFFF in the ushort fields are all-ones values. The
            // asserts below give the value each one is loaded as.
            c.Zones[1].Group = 0xFF;
            c.KeyboardZones[0].ZoneType = 0xFF;
            c.KeyboardZones[1].Line.Type = 0xFF;
            c.KeyboardZones[1].Line.Level = new ushort[] { 0xFFFF, 0xFFFF, 0xFFFF };
            c.SntpPort = 0xFFFF;
            c.GroupEmbeddedLind = 0xFF;
            c.DisableSurGardTime = 0xFF;
            // Res00 is set to 0 and expected back as 0xFF, so loading rewrites this field too, not
            // only all-ones values.
            c.Res00 = 0;

            var loaded = new Lun25DeviceViewModel();
            loaded.LoadFromConfigurationDto(sourceDevice.Configurations());
            var r = ProxyOf(loaded).Configuration;

            // 1440 is one past the last minute of a day (1439), so it loads as 18*60 = 1080. The
            // erased disarm time loads as 8*60+30 = 510, and 1439 is kept.
            Assert.Equal(18 * 60, r.GroupSchedule[0].timeArm[3]);
            Assert.Equal(8 * 60 + 30, r.GroupSchedule[1].timeDisarm[6]);
            Assert.Equal(1439, r.GroupSchedule[1].timeArm[0]);
            Assert.Equal(0, r.Zones[1].Group);
            Assert.Equal(13, r.KeyboardZones[0].ZoneType);
            Assert.Equal(0, r.KeyboardZones[1].Line.Type);
            // An erased keyboard zone line loads as type 0 with these three levels and a debounce
            // of 350.
            Assert.Equal(new ushort[] { 0, 1846, 64694 }, r.KeyboardZones[1].Line.Level);
            Assert.Equal(350, r.KeyboardZones[1].Line.DebounceValue);
            // 123 is the standard SNTP/NTP port.
            Assert.Equal(123, r.SntpPort);
            Assert.Equal(0, r.GroupEmbeddedLind);
            Assert.Equal(1, r.DisableSurGardTime);
            Assert.Equal(0xFF, r.Res00);
        }

        [Fact]
        public void Loading_KeepsTheCurrentRadioOutputsWhenMoreThanTwelveAreBlank()
        {
            var target = new Lun25DeviceViewModel();
            // The target's own output 2 carries wid 77 so the test can tell whether it was
            // overwritten.
            ProxyOf(target).Configuration.WrlsOuts[2].wid = 77;
            var sourceDevice = new Lun25DeviceViewModel();
            var source = ProxyOf(sourceDevice);
            // Thirteen outputs are marked blank with type 0xFF. The next asserts show that with
            // more than twelve blank, the target keeps its outputs and sets
            // WirelessOutDisabledMask to 0xFFFF.
            for (int i = 0; i < 13; i++) source.Configuration.WrlsOuts[i].type = 0xFF;

            target.LoadFromConfigurationDto(sourceDevice.Configurations());
            Assert.Equal(77u, ProxyOf(target).Configuration.WrlsOuts[2].wid);
            Assert.Equal(0xFFFF, ProxyOf(target).Configuration.WirelessOutDisabledMask);

            // 12 blank outputs or fewer are taken as read
            source.Configuration.WrlsOuts[0].type = 1;
            source.Configuration.WrlsOuts[2].wid = 5;
            target.LoadFromConfigurationDto(sourceDevice.Configurations());
            Assert.Equal(5u, ProxyOf(target).Configuration.WrlsOuts[2].wid);
        }

        [Fact]
        public void LoadFromConfigurationDto_Throws_WhenAnImageIsMissing()
        {
            // Take(1) keeps only the first packed image, and loading from an incomplete set throws
            // ArgumentException.
            var images = new Lun25DeviceViewModel().Configurations().Take(1).ToList();
            Assert.Throws<ArgumentException>(() => new Lun25DeviceViewModel().LoadFromConfigurationDto(images));
        }

        [Fact]
        public void LoadFromKeysConfigurationDto_ReadsTheKeyTableIntoGroupPasswords()
        {
            var sourceDevice = new Lun25DeviceViewModel();
            var source = ProxyOf(sourceDevice);
            source.AdditionalConfiguration.GroupPass[1].IButtonKeys[12] = 0xA1B2C3D4;
            source.AdditionalConfiguration.KeyboardPass[0].AdminPassword = 4321;
            var device = new Lun25DeviceViewModel();

            // Keys are loaded from the full image set into ConfigurationGroupPasswords, which the
            // asserts cast to the LUN-25 additional configuration.
            device.LoadFromKeysConfigurationDto(sourceDevice.Configurations());

            var keys = (AdditionalLun25Configuration)device.ConfigurationGroupPasswords;
            Assert.Equal(0xA1B2C3D4u, keys.GroupPass[1].IButtonKeys[12]);
            Assert.Equal(4321, keys.KeyboardPass[0].AdminPassword);
        }

        [Fact]
        public void ReadKeyAndImei_GoThroughTheMonitorOfTheDevice()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun25);
            // Key and IMEI are set on the connected panel, so reading them proves the values came
            // over the monitor and not from the configuration.
            panel.Key = 0x00C0FFEE;
            panel.Imei = "356938035643809";
            // The using block disposes the monitor after the asserts.
            using (var monitor = UsbDeviceMonitorTests.Connect(panel, new List<string>()))
            {
                var device = new Lun25DeviceViewModel { Monitor = monitor };
                // Categories[0] holds the groups page and Categories[5] the PCN page, so these
                // indexes depend on the device's category order.
                var groups = (GroupsViewModel)device.Categories[0].CategoryViewModel;
                var pcn = (PCNViewModel)device.Categories[5].CategoryViewModel;

                groups.Groups[0].Keys[4].ReadKey.Command.Execute(null);

                var keys = ProxyOf(device).AdditionalConfiguration.GroupPass[0].IButtonKeys;
                // The key may not be stored yet when Execute returns, so the test polls up to 100
                // times at 50 ms, about 5 seconds, before asserting.
                for (int i = 0; i < 100 && keys[4] != 0x00C0FFEEu; i++) System.Threading.Thread.Sleep(50);
                pcn.ReadImeiCommand.Execute(null);
                Assert.Equal(0x00C0FFEEu, keys[4]);
                Assert.Equal("356938035643809", pcn.Imei);
            }
        }
    }
}
