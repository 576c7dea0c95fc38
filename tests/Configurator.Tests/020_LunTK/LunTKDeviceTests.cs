using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using NorbeRex.LunTK.Model;
using NorbeRex.LunTK.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;

namespace Configurator.Tests.LunTK
{
    /// <summary>
    /// LUN-TK jobs through the device view model: pack to the flash image, load it back
    /// (from a device or a file, or as "read data" to compare), the fix-ups made while loading
    /// and the shipped default .xlf.
    /// </summary>
    public class LunTKDeviceTests
    {
        private const int ConfigAddress = 0x08004000;
        /// <summary>
        /// Assumed end of the configuration region: the 16 KB flash sector after the 16 KB boot loader
        /// (the sources give only the start address).
        /// </summary>
        private const int ConfigRegionEnd = 0x08008000;

        internal static LunTKConfigurationProxy ProxyOf(LunTKDeviceViewModel vm)
        {
            return (LunTKConfigurationProxy)vm.Configuration;
        }

        /// <summary>
        /// The page of the device's category tree: PCN[SIM1[GPRS, Voice], SIM2[GPRS, Voice], SMS], FTP, SMS texts, Additional.
        /// </summary>
        internal static T Page<T>(LunTKDeviceViewModel vm, params int[] path)
        {
            var category = vm.Categories[path[0]];
            foreach (var i in path.Skip(1)) category = category.ChildCategories[i];
            return (T)(object)category.CategoryViewModel;
        }

        [Fact]
        public void DefaultConfiguration_PacksIntoTheFlashRegionItsAddressLeaves()
        {
            var device = new LunTKDeviceViewModel();
            var images = device.Configurations().Cast<ConfigurationDto>().ToList();

            Assert.Single(images);
            Assert.Equal(ConfigAddress, images[0].BaseAddress);
            Assert.Equal(TypeConfigEnum.Configuration, images[0].TypeConfig);
            Assert.InRange(images[0].Length, 1, ConfigRegionEnd - ConfigAddress);
            Assert.Equal(DeviceType.LunTK, device.Id);
            Assert.Equal("LunTKDefault.xlf", device.DefaultFileName);
        }

        [Fact]
        public void PackedImage_LoadsBackIntoAnotherDevice_WithValuesChangedThroughPages()
        {
            var device = new LunTKDeviceViewModel();
            Page<GprsViewModel>(device, 0, 1, 0).APN = "internet";
            Page<FtpSettingsViewModel>(device, 1).ServerName = "ftp.example";
            Page<TextsSmsViewModel>(device, 2).LstTextsSms[5].TextSmsMessage = "Нет сети 220";
            Page<PcnViewModel>(device, 0).PanelId = "1A2B";
            var images = device.Configurations().ToList();

            var loaded = new LunTKDeviceViewModel();
            loaded.LoadFromConfigurationDto(images);

            Assert.Equal(images[0].Buffer, loaded.Configurations().Single().Buffer);
            var gprs = Page<GprsViewModel>(loaded, 0, 1, 0);
            Assert.Equal("internet", gprs.APN);
            Assert.False(gprs.IsChangedAPN);                                 // the loaded image is the original
            Assert.Equal("ftp.example", ProxyOf(loaded).Configuration.Ftp.ServerName);
            Assert.Equal("Нет сети 220", Page<TextsSmsViewModel>(loaded, 2).LstTextsSms[5].TextSmsMessage);
            Assert.Equal("1A2B", Page<PcnViewModel>(loaded, 0).PanelId);
        }

        [Fact]
        public void Loading_ClampsContactIdCodes_ClearsRes00_AndKeepsSmsTextsTheDeviceLeftEmpty()
        {
            var source = ProxyOf(new LunTKDeviceViewModel()).Configuration;
            source.InternalCid = 1000;
            source.ExternalCid = 120;
            source.Res00 = 0xFF;
            var image = source.StructToByteArray();

            var device = new LunTKDeviceViewModel();
            Page<TextsSmsViewModel>(device, 2).LstTextsSms[3].TextSmsMessage = "Тревога";
            device.LoadFromConfigurationDto(new IConfigurationDto[] { new ConfigurationDto(image, ConfigAddress, TypeConfigEnum.Configuration) });

            var loaded = ProxyOf(device).Configuration;
            Assert.Equal(133, loaded.InternalCid);
            Assert.Equal(120, loaded.ExternalCid);
            Assert.Equal(0, loaded.Res00);
            Assert.Equal("Тревога", Page<TextsSmsViewModel>(device, 2).LstTextsSms[3].TextSmsMessage);
        }

        [Fact]
        public void ReadData_LoadsTheDeviceImageButKeepsTheEditedOneAsOriginal_SoDifferencesShow()
        {
            var panel = new LunTKDeviceViewModel();
            Page<FtpSettingsViewModel>(panel, 1).Port = 2121;
            var images = panel.Configurations().ToList();

            var device = new LunTKDeviceViewModel();
            var ftp = Page<FtpSettingsViewModel>(device, 1);
            ftp.Port = 21;
            device.LoadFromConfigurationDto(images, LocalOperation.ReadData);

            Assert.Equal(2121, ftp.Port);
            Assert.Equal(21, ftp.OriginalPort);
            Assert.True(ftp.IsChangedPort);

            device.LoadFromConfigurationDto(images, LocalOperation.Update);
            Assert.False(ftp.IsChangedPort);
        }

        [Fact]
        public void ShippedDefaultFile_IsTheProxysDefault_AndOpensInTheDeviceViewModel()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", "LunTKDefault.xlf");
            LunTKConfigurationProxy settings;
            using (var file = File.OpenRead(path))
                settings = (LunTKConfigurationProxy)new XmlSerializer(typeof(LunTKConfigurationProxy)).Deserialize(file);
            settings.Configuration.ChannelTout = null;                       // an older file without the field
            settings.Configuration.Res00 = 0xFF;

            var opened = new LunTKDeviceViewModel(settings, new ConnectedPanel { Status = true, ID = DeviceType.LunTK, Version = "3.2", BootVersion = 4 });

            var expected = new LunTKConfigurationProxy().Configuration.StructToByteArray();
            Assert.Equal(expected, opened.Configurations().Single().Buffer);
            Assert.Equal("3.2", opened.Version);
            Assert.Equal(4, opened.BootVersion);
            Assert.Equal(3, settings.Configuration.ChannelTout.Length);
        }

        private class ConnectedPanel : IConnectedDevice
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
