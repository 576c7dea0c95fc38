using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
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
        private const int MainAddress = 0x08071000;
        private const int PasswordsAddress = 0x08079000;

        internal static Lun29CConfigurationProxy ProxyOf(Lun29CDeviceViewModel vm)
        {
            return (Lun29CConfigurationProxy)vm.Configuration;
        }

        [Fact]
        public void DefaultConfiguration_PacksIntoTheFlashRegionsItsAddressesLeave()
        {
            var device = new Lun29CDeviceViewModel();
            var images = device.Configurations().Cast<ConfigurationDto>().ToList();

            Assert.Equal(DeviceType.Lun29C, device.Id);
            Assert.Equal(2, images.Count);
            Assert.Equal(MainAddress, images[0].BaseAddress);
            Assert.Equal(TypeConfigEnum.Configuration, images[0].TypeConfig);
            Assert.InRange(images[0].Length, 1, PasswordsAddress - MainAddress);
            Assert.Equal(PasswordsAddress, images[1].BaseAddress);
            Assert.Equal(TypeConfigEnum.ConfigurationGroupPasswords, images[1].TypeConfig);
            Assert.InRange(images[1].Length, 1, 0x1000);
        }

        [Fact]
        public void PackedImages_LoadBackIntoAnotherDevice_WithValuesChangedThroughPages()
        {
            var device = new Lun29CDeviceViewModel();
            var proxy = ProxyOf(device);
            new CentralViewModel(proxy, null) { TypeCentral = "Any by wired Phone-line", Mode9с = Language.Fire };
            new OutViewModel(proxy, 1) { ExitTimeOuts = 120 };
            new FtpSettingsViewModel(proxy) { ServerName = "ftp.example" };
            var images = device.Configurations().ToList();

            var loaded = new Lun29CDeviceViewModel();
            loaded.LoadFromConfigurationDto(images);

            var loadedImages = loaded.Configurations().ToList();
            Assert.Equal(images[0].Buffer, loadedImages[0].Buffer);
            Assert.Equal(images[1].Buffer, loadedImages[1].Buffer);
            var central = new CentralViewModel(ProxyOf(loaded), null);
            Assert.Equal(Language.Fire, central.Mode9с);
            Assert.False(central.IsChangedTypeCentral);                     // the loaded image is the original
            Assert.Equal(new byte[] { 0, 1, 2 }, ProxyOf(loaded).Configuration.mainNumZone);
            Assert.Equal(120, new OutViewModel(ProxyOf(loaded), 1).ExitTimeOuts);
            Assert.Equal("ftp.example", ProxyOf(loaded).Configuration.Ftp.ServerName);
        }

        [Fact]
        public void DefaultXlf_IsTheProxyDefault_AndOpensInTheDeviceViewModel()
        {
            var device = new Lun29CDeviceViewModel();
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName);
            var serializer = new XmlSerializer(typeof(Lun29CConfigurationProxy));

            Lun29CConfigurationProxy settings;
            using (var reader = File.OpenText(path))
                settings = (Lun29CConfigurationProxy)serializer.Deserialize(reader);
            var opened = new Lun29CDeviceViewModel(settings, new FileDevice());

            var expected = new Lun29CConfigurationProxy();
            Assert.Equal(expected.Configuration.StructToByteArray(), settings.Configuration.StructToByteArray());
            Assert.Equal(expected.AdditionalConfiguration.StructToByteArray(), opened.ConfigurationAdditional.StructToByteArray());
            var openedImages = opened.Configurations().ToList();
            var defaultImages = device.Configurations().ToList();
            Assert.Equal(defaultImages[0].Buffer, openedImages[0].Buffer);
            Assert.Equal(defaultImages[1].Buffer, openedImages[1].Buffer);
        }

        [Fact]
        public void Loading_RepairsErasedAndOutOfRangeValues_AndRejectsASingleImage()
        {
            var source = new Lun29CConfigurationProxy().Configuration;
            source.mainNumPM = new byte[] { 255, 255 };
            source.mainNumZone = new byte[] { 255, 255, 255 };
            source.PmOnDelayTout = new ushort[] { 601, 600 };
            source.PmOnTout = new ushort[] { 0xFFFF, 5 };
            source.DialProtocol = 0;
            source.Res00 = 0;
            var main = source.StructToByteArray();
            var passwords = new Lun29CConfigurationProxy().AdditionalConfiguration.StructToByteArray();

            var device = new Lun29CDeviceViewModel();
            Assert.Throws<ArgumentException>(() => device.LoadFromConfigurationDto(
                new IConfigurationDto[] { new ConfigurationDto(main, MainAddress, TypeConfigEnum.Configuration) }));
            device.LoadFromConfigurationDto(new IConfigurationDto[]
            {
                new ConfigurationDto(main, MainAddress, TypeConfigEnum.Configuration),
                new ConfigurationDto(passwords, PasswordsAddress, TypeConfigEnum.ConfigurationGroupPasswords)
            });

            var loaded = ProxyOf(device).Configuration;
            Assert.Equal(new byte[] { 8, 9 }, loaded.mainNumPM);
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
            var other = new Lun29CConfigurationProxy();
            other.AdditionalConfiguration.KeyboardPass.UserPasswords[9] = 0xFFFF9999;
            other.Configuration.SJumpers = 3;

            device.LoadFromKeysConfigurationDto(new IConfigurationDto[]
            {
                new ConfigurationDto(other.Configuration.StructToByteArray(), MainAddress, TypeConfigEnum.Configuration),
                new ConfigurationDto(other.AdditionalConfiguration.StructToByteArray(), PasswordsAddress, TypeConfigEnum.ConfigurationGroupPasswords)
            });

            Assert.Same(ProxyOf(device).Lun29CGroupPasswords, device.ConfigurationGroupPasswords);
            Assert.Equal(0xFFFF9999u, ((AdditionalLun29CConfiguration)device.ConfigurationGroupPasswords).KeyboardPass.UserPasswords[9]);
            Assert.Equal(0, ProxyOf(device).Configuration.SJumpers);
        }

        [Fact]
        public void PageTree_HoldsEveryPage_AndAPhoneLineFirePanelSwitchesOffTheUnusedPages()
        {
            var device = new Lun29CDeviceViewModel();
            var pages = device.Categories;
            Assert.Equal(8, pages.Count);
            Assert.IsType<CentralViewModel>(pages[0].CategoryViewModel);
            Assert.IsType<PasswordsViewModel>(pages[1].CategoryViewModel);
            Assert.IsType<ZonesViewModel>(pages[2].CategoryViewModel);
            Assert.IsType<PcnViewModel>(pages[3].CategoryViewModel);
            Assert.IsType<WifiViewModel>(pages[3].ChildCategories[2].CategoryViewModel);
            Assert.IsType<GprsViewModel>(pages[3].ChildCategories[1].ChildCategories[0].CategoryViewModel);
            Assert.IsType<OutsViewModel>(pages[4].CategoryViewModel);
            Assert.IsType<TextsSmsViewModel>(pages[6].CategoryViewModel);
            Assert.IsType<AdditionalViewModel>(pages[7].CategoryViewModel);

            var central = (CentralViewModel)pages[0].CategoryViewModel;
            central.TypeCentral = "Any by wired Phone-line";
            central.Mode9с = Language.Fire;
            central.OnChangedCentral();

            Assert.False(pages[1].IsEnabled);                               // users
            Assert.False(pages[4].IsEnabled);                               // outputs
            Assert.False(pages[6].IsEnabled);                               // SMS texts
            Assert.False(pages[3].ChildCategories[3].IsEnabled);           // SMS/calls
            Assert.True(pages[2].IsEnabled);
        }

        /// <summary>
        /// A configuration opened from a file: no device is connected.
        /// </summary>
        private class FileDevice : IConnectedDevice
        {
            public bool? Status { get; set; }
            public byte Locked { get; set; }
            public bool WrongDevice { get; set; }
            public bool RemoteDeviceStatus { get; set; }
            public string Name { get; set; }
            public string Version { get; set; }
            public int BootVersion { get; set; }
            public DeviceType ID { get; set; }
            public DeviceType RealAppId { get; set; }
            public DeviceType RealBootId { get; set; }
        }
    }
}
