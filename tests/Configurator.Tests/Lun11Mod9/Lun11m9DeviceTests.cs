/*
 * Drives LUN-11 mod 9 through its device view model. It packs the configuration into flash images
 * with Configurations(), loads them into another device with LoadFromConfigurationDto, and
 * round-trips the proxy through XML as an .xlf file would. The tests also check the page tree,
 * where mod 5 pages run on the mod 9 proxy, and how the MON/RS485 switch renames bus pages.
 * LoadedDevice packs a new device's own images and loads them back, so what was loaded is its
 * original state. Upload and Read loads differ in which values become originals.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.Model;
using NorbeRex.Lun11Mod5.ViewModel;
using NorbeRex.Lun11Mod9.Model;
using NorbeRex.Lun11Mod9.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;
using AdditionalPage = NorbeRex.Lun11Mod9.ViewModel.AdditionalViewModel;

namespace Configurator.Tests.Lun11Mod9
{
    /// <summary>
    /// LUN-11 mod 9 jobs through its device view model: pack to flash images, load them back, the .xlf file,
    /// the page tree (mod 5 pages on the mod 9 proxy) with its MON/RS485 switch.
    /// </summary>
    [Collection(SharedPages)]
    public class Lun11m9DeviceTests
    {
        /// <summary> Mod 9 opens the mod 5 pages, which share static lists: run with the mod 5 page tests. </summary>
        internal const string SharedPages = "LUN-11 mod 5 pages";

        /// <summary>
        /// The device's Configuration is cast straight to the mod 9 proxy; any other type would
        /// throw.
        /// </summary>
        internal static Lun11m9ConfigurationProxy ProxyOf(Lun11m9DeviceViewModel vm)
        {
            return (Lun11m9ConfigurationProxy)vm.Configuration;
        }

        /// <summary> A device as the program loads it: its own images read back once (originals set). </summary>
        internal static Lun11m9DeviceViewModel LoadedDevice()
        {
            var device = new Lun11m9DeviceViewModel();
            // Loading the device's own images back marks them as the read originals.
            device.LoadFromConfigurationDto(device.Configurations().ToList());
            return device;
        }

        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsImagesAndAnXlfFile_AsTheShippedDefault()
        {
            // LocalConnectedDevice(null) gives the device a connection object without a real
            // panel.
            var device = new Lun11m9DeviceViewModel(new Lun11m9ConfigurationProxy(), new LocalConnectedDevice(null));
            var proxy = ProxyOf(device);
            new SirensViewModel(proxy).SecureTimeout = 240;               // a mod 5 page on the mod 9 proxy
            var additional = new AdditionalPage(proxy, () => string.Empty);
            additional.MonRs485 = true;
            additional.SiaAccount = "A1B2";
            // Sixteen hex pairs become 16 key bytes; the last pair "0F" is checked later as byte
            // 15 = 15.
            additional.SiaKey = "000102030405060708090A0B0C0D0E0F";
            // Written straight into the proxy, not through a page, to check that this users block
            // survives the images.
            proxy.UserPassTowConfig.strUser[10].pass = 4242;

            var loaded = new Lun11m9DeviceViewModel(new Lun11m9ConfigurationProxy(), new LocalConnectedDevice(null));
            // Packing one device and loading another is the path from images to a proxy.
            loaded.LoadFromConfigurationDto(device.Configurations().ToList());
            var serializer = new XmlSerializer(typeof(Lun11m9ConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, loaded.Configuration);
            // an .xlf opens by deserialising the proxy and creating the device with (proxy, device) again
            var opened = (Lun11m9DeviceViewModel)Activator.CreateInstance(typeof(Lun11m9DeviceViewModel),
                serializer.Deserialize(new StringReader(xlf.ToString())), new LocalConnectedDevice(null));
            Lun11m9ConfigurationProxy shipped;
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName)))
                shipped = (Lun11m9ConfigurationProxy)serializer.Deserialize(file);

            // The images of the loaded device and of the one opened from XML must match byte for
            // byte.
            Assert.Equal(loaded.Configurations().Select(i => i.Buffer), opened.Configurations().Select(i => i.Buffer));
            var loadedProxy = ProxyOf(opened);
            Assert.Equal(240, new SirensViewModel(loadedProxy).SecureTimeout);
            var loadedAdditional = new AdditionalPage(loadedProxy, () => string.Empty);
            Assert.True(loadedAdditional.MonRs485);
            // The page is built on the loaded proxy, and MonRs485 read from images counts as the
            // original, so it is not changed.
            Assert.False(new AdditionalPage(ProxyOf(loaded), () => string.Empty).IsChangedMonRs485);   // what was read is the original
            Assert.Equal("A1B2", loadedAdditional.SiaAccount);
            Assert.Equal(15, loadedProxy.Configuration.SIA_key[15]);
            Assert.Equal(4242u, loadedProxy.UserPassTowConfig.strUser[10].pass);
            // The shipped default file must pack to the same images as a new proxy.
            Assert.Equal(new Lun11m9DeviceViewModel(new Lun11m9ConfigurationProxy(), new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer),
                new Lun11m9DeviceViewModel(shipped, new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer));
        }

        [Fact]
        public void PageTree_SwitchingTheBusToRs485_RenamesTheBusPages()
        {
            var device = LoadedDevice();
            var pages = device.Categories;

            // The bus pages end in " MON" until the additional page switches the bus to RS485.
            Assert.EndsWith(" MON", pages[3].DisplayName);

            // Page 15 must be the mod 9 additional page; IsType fails otherwise.
            var additional = Assert.IsType<AdditionalPage>(pages[15].CategoryViewModel);
            additional.MonRs485 = true;

            Assert.EndsWith(" RS485", pages[3].DisplayName);      // extenders
            Assert.EndsWith(" RS485", pages[6].DisplayName);      // keyboards
            // The WiFi/Lan page is child 2 of page 8 and is renamed too.
            Assert.Equal("WiFi/Lan RS485", pages[8].ChildCategories[2].DisplayName);
            Assert.Equal("МРВ-8 RS485", pages[13].DisplayName);
            // Switching back must restore the " MON" suffix.
            additional.MonRs485 = false;
            Assert.Equal("МРВ-8 MON", pages[13].DisplayName);
        }

        [Fact]
        public void Loading_NeedsTheMainAndTheUsersImage_AndResetsTheReservedBytes()
        {
            var source = LoadedDevice();
            var c = ProxyOf(source).Configuration;
            c.Res01 = 0; c.Res02 = 1; c.Res03 = 2;
            new FtpSettingsViewModel(ProxyOf(source)).Port = 2121;
            // Only the first two images, as with firmware that has no second users block.
            var twoImages = source.Configurations().Take(2).ToList();    // older firmware: no second users block

            var loaded = new Lun11m9DeviceViewModel();
            // A single image is not enough and throws ArgumentException.
            Assert.Throws<ArgumentException>(() => loaded.LoadFromConfigurationDto(twoImages.Take(1).ToList()));
            loaded.LoadFromConfigurationDto(twoImages);

            var l = ProxyOf(loaded).Configuration;
            Assert.Equal(2121, l.Ftp.Port);
            // Loading resets each reserved byte to 0xFF whatever it held (0, 1, 2).
            Assert.Equal(0xFF, l.Res01);
            Assert.Equal(0xFF, l.Res02);
            Assert.Equal(0xFF, l.Res03);
        }

        [Fact]
        public void LoadingAnUpload_KeepsTheFormerValuesAsOriginals_ARead_TakesTheLoadedOnes()
        {
            var source = LoadedDevice();
            ProxyOf(source).Configuration.MonRs485 = 1;
            var images = source.Configurations().ToList();
            var device = LoadedDevice();
            var page = (AdditionalPage)device.Categories[15].CategoryViewModel;

            // Upload keeps the device's earlier values as originals, so the loaded MonRs485 counts
            // as changed.
            device.LoadFromConfigurationDto(images, LocalOperation.Upload);
            Assert.True(page.MonRs485);
            Assert.True(page.IsChangedMonRs485);

            // A Read takes the loaded values as originals, so the same value is no longer changed.
            device.LoadFromConfigurationDto(images, LocalOperation.Read);
            Assert.True(page.MonRs485);
            Assert.False(page.IsChangedMonRs485);
        }

        [Fact]
        public void KeysImage_FillsTheGroupPasswords()
        {
            var source = LoadedDevice();
            ProxyOf(source).AdditionalConfiguration.GroupPass.FirePassword[5] = 0x31323334;

            var loaded = new Lun11m9DeviceViewModel();
            // Only the keys load runs, and it must still fill the group passwords.
            loaded.LoadFromKeysConfigurationDto(source.Configurations().ToList());

            // The mod 9 device exposes its group passwords as the mod 5 GroupPasswords type.
            var passwords = (NorbeRex.Lun11Mod5.Model.GroupPasswords)loaded.ConfigurationGroupPasswords;
            Assert.Equal(0x31323334u, passwords.FirePassword[5]);
        }
    }
}
