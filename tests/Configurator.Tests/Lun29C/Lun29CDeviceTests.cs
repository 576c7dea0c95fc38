/*
 * Runs the device view model's whole-configuration jobs. It packs a proxy into image buffers with
 * Configurations(), loads them into a fresh device and sends the proxy through XmlSerializer and
 * back. Loading is checked for the repairs it makes to erased or out-of-range fields, for refusing
 * a single image, and for the keys load, which takes the user passwords but leaves main-block
 * fields such as SJumpers. The last test works on the page tree and shows which pages a panel
 * choice disables once OnChangedCentral runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.Model;
using Languages;
using NorbeRex.Lun29C.Model;
using NorbeRex.Lun29C.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;

namespace Configurator.Tests.Lun29C
{
    /// <summary>
    /// LUN-29C jobs through the device view model (it constructs without WPF): pack to flash images,
    /// load them back, the shipped default .xlf and the fix-ups made while loading.
    /// </summary>
    public class Lun29CDeviceTests
    {
        /// <summary>
        /// Casts to the concrete proxy so tests can reach raw fields; the page tests use it as
        /// well.
        /// </summary>
        internal static Lun29CConfigurationProxy ProxyOf(Lun29CDeviceViewModel vm)
        {
            return (Lun29CConfigurationProxy)vm.Configuration;
        }

        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsImagesAndAnXlfFile_AsTheShippedDefault()
        {
            var device = new Lun29CDeviceViewModel();
            var proxy = ProxyOf(device);
            // The central page gets null as its second argument, and these edits work without it.
            new CentralViewModel(proxy, null) { TypeCentral = "Any by wired Phone-line", Mode9с = Language.Fire };
            new OutViewModel(proxy, 1) { ExitTimeOuts = 120 };
            new FtpSettingsViewModel(proxy) { ServerName = "ftp.example" };
            var images = device.Configurations().ToList();

            var loaded = new Lun29CDeviceViewModel();
            loaded.LoadFromConfigurationDto(images);
            var serializer = new XmlSerializer(typeof(Lun29CConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, loaded.Configuration);
            var opened = new Lun29CDeviceViewModel((Lun29CConfigurationProxy)serializer.Deserialize(new StringReader(xlf.ToString())),
                new LocalConnectedDevice(null));
            Lun29CConfigurationProxy shipped;
            using (var reader = File.OpenText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName)))
                shipped = (Lun29CConfigurationProxy)serializer.Deserialize(reader);

            Assert.Equal(images.Select(i => i.Buffer), opened.Configurations().Select(i => i.Buffer));
            var central = new CentralViewModel(ProxyOf(loaded), null);
            Assert.Equal(Language.Fire, central.Mode9с);
            Assert.False(central.IsChangedTypeCentral);                     // the loaded image is the original
            // The zone numbers 0,1,2 come from the phone-line fire mode and survive the trip
            // through images and .xlf text.
            Assert.Equal(new byte[] { 0, 1, 2 }, ProxyOf(opened).Configuration.mainNumZone);
            Assert.Equal(120, new OutViewModel(ProxyOf(opened), 1).ExitTimeOuts);
            Assert.Equal("ftp.example", ProxyOf(opened).Configuration.Ftp.ServerName);
            // A freshly built device and the shipped Defaults file have to pack to the same bytes,
            // so a change to one needs the same change to the other.
            Assert.Equal(new Lun29CDeviceViewModel().Configurations().Select(i => i.Buffer),
                new Lun29CDeviceViewModel(shipped, new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer));
        }

        [Fact]
        public void Loading_RepairsErasedAndOutOfRangeValues_AndRejectsASingleImage()
        {
            var sourceDevice = new Lun29CDeviceViewModel();
            var source = ProxyOf(sourceDevice).Configuration;
            source.mainNumPM = new byte[] { 255, 255 };
            source.mainNumZone = new byte[] { 255, 255, 255 };
            // 601 is above the accepted range and becomes 0, and erased 0xFFFF also becomes 0; 600
            // and 5 are kept.
            source.PmOnDelayTout = new ushort[] { 601, 600 };
            source.PmOnTout = new ushort[] { 0xFFFF, 5 };
            // DialProtocol 0 is raised to 1 on load, and Res00 0 is restored to 0xFF.
            source.DialProtocol = 0;
            source.Res00 = 0;
            var images = sourceDevice.Configurations().ToList();

            var device = new Lun29CDeviceViewModel();
            // The refused single image does not stop the full load on the same device that
            // follows.
            Assert.Throws<ArgumentException>(() => device.LoadFromConfigurationDto(images.Take(1)));
            device.LoadFromConfigurationDto(images);

            var loaded = ProxyOf(device).Configuration;
            Assert.Equal(new byte[] { 8, 9 }, loaded.mainNumPM);
            // All three erased zone bytes are replaced, giving 0xFD, 0xFE, 0xFF.
            Assert.Equal(new byte[] { 0xFD, 0xFE, 0xFF }, loaded.mainNumZone);
            Assert.Equal(new ushort[] { 0, 600 }, loaded.PmOnDelayTout);
            Assert.Equal(new ushort[] { 0, 5 }, loaded.PmOnTout);
            Assert.Equal(1, loaded.DialProtocol);
            Assert.Equal(0xFF, loaded.Res00);
        }

        [Fact]
        public void KeysLoad_TouchesOnlyTheGroupPasswordsBlock_WhichTheDeviceHandsOutAsSuch()
        {
            var device = new Lun29CDeviceViewModel();
            var otherDevice = new Lun29CDeviceViewModel();
            var other = ProxyOf(otherDevice);
            other.AdditionalConfiguration.KeyboardPass.UserPasswords[9] = 0xFFFF9999;
            other.Configuration.SJumpers = 3;

            device.LoadFromKeysConfigurationDto(otherDevice.Configurations());

            // Assert.Same shows the device hands out the proxy's own group-passwords object, so a
            // write through either reference reaches the same data.
            Assert.Same(ProxyOf(device).Lun29CGroupPasswords, device.ConfigurationGroupPasswords);
            Assert.Equal(0xFFFF9999u, ((AdditionalLun29CConfiguration)device.ConfigurationGroupPasswords).KeyboardPass.UserPasswords[9]);
            Assert.Equal(0, ProxyOf(device).Configuration.SJumpers);
        }

        [Fact]
        public void PageTree_APhoneLineFirePanelSwitchesOffTheUnusedPages()
        {
            var device = new Lun29CDeviceViewModel();
            var pages = device.Categories;

            // pages[0] is the central page, and OnChangedCentral is called after the edits to
            // apply the panel choice to the page tree.
            var central = (CentralViewModel)pages[0].CategoryViewModel;
            central.TypeCentral = "Any by wired Phone-line";
            central.Mode9с = Language.Fire;
            central.OnChangedCentral();

            Assert.False(pages[1].IsEnabled);                               // users
            Assert.False(pages[4].IsEnabled);                               // outputs
            Assert.False(pages[6].IsEnabled);                               // SMS texts
            Assert.False(pages[3].ChildCategories[3].IsEnabled);           // SMS/calls
            // The zones page stays enabled in this mode.
            Assert.True(pages[2].IsEnabled);
        }
    }
}
