using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Languages;
using NorbeRex.Lun27C.Model;
using NorbeRex.Lun27C.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;

namespace Configurator.Tests.Lun27C
{
    /// <summary>
    /// LUN-27C jobs through the device view model: pack to flash images, load them back,
    /// the .xlf file (XML of the proxy) and the fix-ups made while loading.
    /// </summary>
    public class Lun27CDeviceTests
    {
        private const int MainAddress = 0x8071000;
        private const int UsersAddress = 0x8079000;

        internal static Lun27CConfigurationProxy ProxyOf(Lun27CDeviceViewModel vm)
        {
            return (Lun27CConfigurationProxy)vm.Configuration;
        }

        [Fact]
        public void DefaultConfiguration_PacksIntoTheFlashRegionsItsAddressesLeave()
        {
            var images = new Lun27CDeviceViewModel().Configurations().Cast<ConfigurationDto>().ToList();

            Assert.Equal(2, images.Count);
            Assert.Equal(MainAddress, images[0].BaseAddress);
            Assert.Equal(TypeConfigEnum.MainConfiguration, images[0].TypeConfig);
            Assert.InRange(images[0].Length, 1, UsersAddress - MainAddress);
            Assert.Equal(UsersAddress, images[1].BaseAddress);
            Assert.Equal(TypeConfigEnum.UserAccountsConfiguration, images[1].TypeConfig);
            Assert.True(images[1].Length > 0);
        }

        [Fact]
        public void PackedImages_LoadBackIntoAnotherDevice_WithValuesChangedThroughPages()
        {
            var device = new Lun27CDeviceViewModel();
            var proxy = ProxyOf(device);
            new CentralViewModel(proxy).ZoneTexts[4].Text = "Кухня";
            new ZoneViewModel(proxy, 2, false).Type = Language.ZoneFire;
            new FtpSettingsViewModel(proxy).ServerName = "ftp.example";
            var images = device.Configurations().ToList();

            var loaded = new Lun27CDeviceViewModel();
            loaded.LoadFromConfigurationDto(images);

            var loadedImages = loaded.Configurations().ToList();
            Assert.Equal(images[0].Buffer, loadedImages[0].Buffer);
            Assert.Equal(images[1].Buffer, loadedImages[1].Buffer);
            var central = new CentralViewModel(ProxyOf(loaded));
            Assert.Equal("Кухня", central.ZoneTexts[4].Text);
            Assert.False(central.ZoneTexts[4].IsChangedText);   // the loaded image is the original
            Assert.Equal(Language.ZoneFire, new ZoneViewModel(ProxyOf(loaded), 2, false).Type);
            Assert.Equal("ftp.example", ProxyOf(loaded).Configuration.Ftp.ServerName);
        }

        [Fact]
        public void PageTree_HoldsEveryPage_AndALoadRefreshesThePagesFromTheNewImage()
        {
            var device = new Lun27CDeviceViewModel();
            var pages = device.Categories;
            Assert.Equal(8, pages.Count);
            Assert.IsType<CentralViewModel>(pages[0].CategoryViewModel);
            Assert.IsType<PcnViewModel>(pages[3].CategoryViewModel);
            Assert.Equal(4, pages[3].ChildCategories.Count);
            Assert.IsType<GprsViewModel>(pages[3].ChildCategories[1].ChildCategories[0].CategoryViewModel);
            var zones = (ZonesViewModel)pages[2].CategoryViewModel;
            device.UpdateCategory(pages[2]);

            var other = new Lun27CDeviceViewModel();
            new ZoneViewModel(ProxyOf(other), 1, false).Type = Language.ZoneDelayed;
            device.LoadFromConfigurationDto(other.Configurations());

            Assert.Equal(Language.ZoneDelayed, zones.Zones[0].Type);
            Assert.False(zones.Zones[0].IsChangedType);
        }

        [Fact]
        public void ProxyXml_RoundTripsAsAnXlfFile_AndOpensInTheDeviceViewModel()
        {
            var proxy = ProxyOf(new Lun27CDeviceViewModel());
            proxy.Version = "2.1";
            new GprsViewModel(proxy, 1).APN = "internet";
            new PassGroupsViewModel(proxy, 3) { MobilePhone = "380501234567" };
            var serializer = new XmlSerializer(typeof(Lun27CConfigurationProxy));
            var xml = new StringWriter();
            serializer.Serialize(xml, proxy);

            var settings = (Lun27CConfigurationProxy)serializer.Deserialize(new StringReader(xml.ToString()));
            var opened = new Lun27CDeviceViewModel(settings, new FileDevice());

            Assert.Equal(proxy.Configuration.StructToByteArray(), ((Lun27CConfigurationProxy)opened.Configuration).Configuration.StructToByteArray());
            Assert.Equal(proxy.AdditionalConfiguration.StructToByteArray(), opened.ConfigurationAdditional.StructToByteArray());
            Assert.Equal("2.1", opened.Version);
            Assert.Equal("internet", settings.Configuration.Sims[1].GPRS.Apn.Name);
            Assert.Equal(380501234567UL, settings.AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers[2]);
        }

        [Fact]
        public void Loading_RepairsErasedPanelDefaults_AndKeepsSmsTextsTheDeviceLeftEmpty()
        {
            var source = ProxyOf(new Lun27CDeviceViewModel()).Configuration;
            source.mainNumPM = new byte[] { 255, 255 };
            source.mainNumZone = new byte[] { 255, 255 };
            source.PESystem_AB = 7;
            source.Res00 = 0;
            var main = source.StructToByteArray();
            var users = new byte[] { 0x21, 0x43, 0xFF, 0xFF };            // shorter block: padded with 0xFF

            var device = new Lun27CDeviceViewModel();
            new TextSmsViewModel(ProxyOf(device), 3).TextSmsMessage = "Тревога";
            device.LoadFromConfigurationDto(new IConfigurationDto[]
            {
                new ConfigurationDto(main, MainAddress, TypeConfigEnum.MainConfiguration),
                new ConfigurationDto(users, UsersAddress, TypeConfigEnum.UserAccountsConfiguration)
            });

            var loaded = ProxyOf(device).Configuration;
            Assert.Equal(new byte[] { 8, 9 }, loaded.mainNumPM);
            Assert.Equal(new byte[] { 254, 255 }, loaded.mainNumZone);
            Assert.Equal(0, loaded.PESystem_AB);
            Assert.Equal(0xFF, loaded.Res00);
            Assert.Equal("Тревога", new TextSmsViewModel(ProxyOf(device), 3).TextSmsMessage);
            Assert.Equal(0xFFFF4321u, ProxyOf(device).AdditionalConfiguration.KeyboardPass.UserPasswords[0]);
            Assert.Equal(0xFFFFFFFFu, ProxyOf(device).AdditionalConfiguration.KeyboardPass.UserPasswords[1]);
        }

        [Fact]
        public void Loading_RejectsASingleImage_AndKeysLoadOnlyTouchesTheUsersBlock()
        {
            var device = new Lun27CDeviceViewModel();
            var images = device.Configurations().ToList();
            Assert.Throws<ArgumentException>(() => device.LoadFromConfigurationDto(images.Take(1)));

            var other = ProxyOf(new Lun27CDeviceViewModel());
            other.AdditionalConfiguration.KeyboardPass.UserPasswords[9] = 0xFFFF9999;
            other.Configuration.SJumpers = 3;
            device.LoadFromKeysConfigurationDto(new IConfigurationDto[]
            {
                new ConfigurationDto(other.Configuration.StructToByteArray(), MainAddress, TypeConfigEnum.MainConfiguration),
                new ConfigurationDto(other.AdditionalConfiguration.StructToByteArray(), UsersAddress, TypeConfigEnum.UserAccountsConfiguration)
            });

            Assert.Equal(0xFFFF9999u, ((AdditionalLun27CConfiguration)device.ConfigurationGroupPasswords).KeyboardPass.UserPasswords[9]);
            Assert.Equal(0, ProxyOf(device).Configuration.SJumpers);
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
