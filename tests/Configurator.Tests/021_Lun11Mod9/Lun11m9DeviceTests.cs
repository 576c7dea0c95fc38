using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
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

        private const int MainAddress = 0x0805B000;
        private const int UsersAddress = 0x0805E000;

        internal static Lun11m9ConfigurationProxy ProxyOf(Lun11m9DeviceViewModel vm)
        {
            return (Lun11m9ConfigurationProxy)vm.Configuration;
        }

        /// <summary> A device as the program loads it: its own images read back once (originals set). </summary>
        internal static Lun11m9DeviceViewModel LoadedDevice()
        {
            var device = new Lun11m9DeviceViewModel();
            device.LoadFromConfigurationDto(device.Configurations().ToList());
            return device;
        }

        [Fact]
        public void DefaultConfiguration_PacksIntoTheFlashRegionsItsAddressesLeave()
        {
            var device = new Lun11m9DeviceViewModel();
            var images = device.Configurations().Cast<ConfigurationDto>().ToList();

            Assert.Equal(DeviceType.Lun11M9, device.Id);
            Assert.Equal("Lun11M9Default.xlf", device.DefaultFileName);
            Assert.Equal(3, images.Count);
            Assert.Equal(MainAddress, images[0].BaseAddress);
            Assert.Equal(TypeConfigEnum.MainConfig, images[0].TypeConfig);
            Assert.InRange(images[0].Length, 1, UsersAddress - MainAddress);
            Assert.Equal(UsersAddress, images[1].BaseAddress);
            Assert.Equal(TypeConfigEnum.Additional, images[1].TypeConfig);
            Assert.Equal(UsersAddress + images[1].Length, images[2].BaseAddress);
            // the mod 9 settings follow the mod 5 ones in the main image
            Assert.Equal(new Lun11m5DeviceViewModel().Configurations().First().Buffer.Length + 1 + 16 + 16 + 1, images[0].Length);
        }

        [Fact]
        public void PackedImages_LoadBackIntoAnotherDevice_WithValuesChangedThroughPages()
        {
            var device = LoadedDevice();
            var proxy = ProxyOf(device);
            new SirensViewModel(proxy).SecureTimeout = 240;               // a mod 5 page on the mod 9 proxy
            var additional = new AdditionalPage(proxy, () => string.Empty);
            additional.MonRs485 = true;
            additional.SiaAccount = "A1B2";
            additional.SiaKey = "000102030405060708090A0B0C0D0E0F";
            proxy.UserPassTowConfig.strUser[10].pass = 4242;
            var images = device.Configurations().ToList();

            var loaded = new Lun11m9DeviceViewModel();
            loaded.LoadFromConfigurationDto(images);

            var loadedImages = loaded.Configurations().ToList();
            for (int i = 0; i < 3; i++)
                Assert.Equal(images[i].Buffer, loadedImages[i].Buffer);
            var loadedProxy = ProxyOf(loaded);
            Assert.Equal(240, new SirensViewModel(loadedProxy).SecureTimeout);
            var loadedAdditional = new AdditionalPage(loadedProxy, () => string.Empty);
            Assert.True(loadedAdditional.MonRs485);
            Assert.False(loadedAdditional.IsChangedMonRs485);          // what was read is the original
            Assert.Equal("A1B2", loadedAdditional.SiaAccount);
            Assert.Equal(15, loadedProxy.Configuration.SIA_key[15]);
            Assert.Equal(4242u, loadedProxy.UserPassTowConfig.strUser[10].pass);
        }

        [Fact]
        public void XlfFile_IsTheXmlOfTheProxy_AndOpensIntoTheSameImages()
        {
            var device = new Lun11m9DeviceViewModel(new Lun11m9ConfigurationProxy(), new FileDevice());
            new FireViewModel(ProxyOf(device)).ResetTimeout = 17;
            ProxyOf(device).Configuration.MonRs485 = 1;
            var serializer = new XmlSerializer(device.Configuration.GetType());
            var file = new StringWriter();
            serializer.Serialize(file, device.Configuration);

            var settings = (Lun11m9ConfigurationProxy)serializer.Deserialize(new StringReader(file.ToString()));
            var opened = (Lun11m9DeviceViewModel)Activator.CreateInstance(typeof(Lun11m9DeviceViewModel), settings, new FileDevice());

            Assert.Equal(17, ProxyOf(opened).Configuration.FireConfig.ResetTimeout);
            Assert.Equal(1, ProxyOf(opened).Configuration.MonRs485);
            var images = device.Configurations().ToList();
            var openedImages = opened.Configurations().ToList();
            for (int i = 0; i < 3; i++)
                Assert.Equal(images[i].Buffer, openedImages[i].Buffer);
        }

        [Fact]
        public void ShippedDefaultFile_IsTheDefaultConfiguration_AndOpensAsANewDevice()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", new Lun11m9DeviceViewModel().DefaultFileName);
            Lun11m9ConfigurationProxy settings;
            using (var file = File.OpenRead(path))
                settings = (Lun11m9ConfigurationProxy)new XmlSerializer(typeof(Lun11m9ConfigurationProxy)).Deserialize(file);

            var opened = new Lun11m9DeviceViewModel(settings, new FileDevice());
            var fresh = new Lun11m9DeviceViewModel(new Lun11m9ConfigurationProxy(), new FileDevice());

            var images = opened.Configurations().ToList();
            var freshImages = fresh.Configurations().ToList();
            for (int i = 0; i < 3; i++)
                Assert.Equal(freshImages[i].Buffer, images[i].Buffer);
            Assert.Equal(new ushort[] { 1528, 2365, 2487, 2691 }, ProxyOf(opened).Configuration.ExtendedFireLineLevels_EOL2NC);
        }

        [Fact]
        public void PageTree_SwitchingTheBusToRs485_RenamesTheBusPages()
        {
            var device = LoadedDevice();
            var pages = device.Categories;

            Assert.Equal(16, pages.Count);
            Assert.IsType<GroupsViewModel>(pages[0].CategoryViewModel);
            Assert.IsType<NorbeRex.Lun11Mod9.ViewModel.DozorCameraViewModel>(pages[9].ChildCategories[2].CategoryViewModel);
            Assert.EndsWith(" MON", pages[3].DisplayName);

            var additional = Assert.IsType<AdditionalPage>(pages[15].CategoryViewModel);
            additional.MonRs485 = true;

            Assert.EndsWith(" RS485", pages[3].DisplayName);      // extenders
            Assert.EndsWith(" RS485", pages[6].DisplayName);      // keyboards
            Assert.Equal("WiFi/Lan RS485", pages[8].ChildCategories[2].DisplayName);
            Assert.Equal("МРВ-8 RS485", pages[13].DisplayName);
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
            var twoImages = source.Configurations().Take(2).ToList();    // older firmware: no second users block

            var loaded = new Lun11m9DeviceViewModel();
            Assert.Throws<ArgumentException>(() => loaded.LoadFromConfigurationDto(twoImages.Take(1).ToList()));
            loaded.LoadFromConfigurationDto(twoImages);

            var l = ProxyOf(loaded).Configuration;
            Assert.Equal(2121, l.Ftp.Port);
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

            device.LoadFromConfigurationDto(images, LocalOperation.Upload);
            Assert.True(page.MonRs485);
            Assert.True(page.IsChangedMonRs485);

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
            loaded.LoadFromKeysConfigurationDto(source.Configurations().ToList());

            var passwords = (NorbeRex.Lun11Mod5.Model.GroupPasswords)loaded.ConfigurationGroupPasswords;
            Assert.Equal(0x31323334u, passwords.FirePassword[5]);
        }

        /// <summary> The device the program hands over when a file is opened (no live panel). </summary>
        internal class FileDevice : IConnectedDevice
        {
            public string Name { get; set; }
            public string Version { get; set; }
            public int BootVersion { get; set; }
            public DeviceType ID { get; set; }
            public DeviceType RealAppId { get; set; }
            public DeviceType RealBootId { get; set; }
            public bool? Status { get; set; } = false;
            public byte Locked { get; set; }
            public bool WrongDevice { get; set; }
            public bool RemoteDeviceStatus { get; set; }
        }
    }
}
