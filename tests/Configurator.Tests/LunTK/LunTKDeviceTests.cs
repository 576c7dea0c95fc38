/*
 * Exercises the LUN-TK device view model end to end. Settings edited through its category pages
 * are packed by Configurations() into flash images. LoadFromConfigurationDto reads those images
 * back into another view model, either as the device's original or, for ReadData, as new values
 * set against the edited ones. ProxyOf and Page are shared helpers, also imported statically by
 * the page tests. XmlSerializer plays the part of saving and opening .xlf files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.Model;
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
        /// <summary>
        /// Casts the view model's configuration to the concrete proxy so tests can read the raw
        /// fields the pages write; any other held type throws InvalidCastException.
        /// </summary>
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
            // Each further index picks a child category; for example 0, 1, 0 is PCN, then SIM2,
            // then its GPRS page, and an index past the tree throws.
            foreach (var i in path.Skip(1)) category = category.ChildCategories[i];
            // The cast goes through object so that any T compiles; a wrong T only fails at run
            // time with InvalidCastException.
            return (T)(object)category.CategoryViewModel;
        }

        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsImageAndAnXlfFile_AsTheShippedDefault()
        {
            var device = new LunTKDeviceViewModel();
            Page<GprsViewModel>(device, 0, 1, 0).APN = "internet";
            Page<FtpSettingsViewModel>(device, 1).ServerName = "ftp.example";
            Page<TextsSmsViewModel>(device, 2).LstTextsSms[5].TextSmsMessage = "Нет сети 220";
            Page<PcnViewModel>(device, 0).PanelId = "1A2B";
            // The assertion below compares the first of these images with the single block the
            // reopened file produces.
            var images = device.Configurations().ToList();

            var loaded = new LunTKDeviceViewModel();
            loaded.LoadFromConfigurationDto(images);
            var serializer = new XmlSerializer(typeof(LunTKConfigurationProxy));
            var xlf = new StringWriter();
            // Serialising the loaded proxy and reading it back follows the same path as saving and
            // opening an .xlf file.
            serializer.Serialize(xlf, loaded.Configuration);
            var opened = new LunTKDeviceViewModel((LunTKConfigurationProxy)serializer.Deserialize(new StringReader(xlf.ToString())),
                new LocalConnectedDevice(null));
            LunTKConfigurationProxy shipped;
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName)))
                shipped = (LunTKConfigurationProxy)serializer.Deserialize(file);
            // With ChannelTout nulled, the buffer comparison below still expects the fresh default
            // image, so loading into the view model must fill the field in.
            shipped.Configuration.ChannelTout = null;                        // an older file without the field
            // Version and boot version come from the connected device's info rather than from the
            // file, as the last two assertions check.
            var connected = new LocalConnectedDevice(new DeviceInfo
            {
                AppDeviceId = DeviceType.LunTK, AppVersion = "3.2", BootParameters = new DeviceHeader { BootVersion = 4 }
            }) { Status = true };
            var shippedDevice = new LunTKDeviceViewModel(shipped, connected);

            Assert.Equal(images[0].Buffer, opened.Configurations().Single().Buffer);
            var gprs = Page<GprsViewModel>(loaded, 0, 1, 0);
            Assert.Equal("internet", gprs.APN);
            Assert.False(gprs.IsChangedAPN);                                 // the loaded image is the original
            Assert.Equal("ftp.example", ProxyOf(opened).Configuration.Ftp.ServerName);
            Assert.Equal("Нет сети 220", Page<TextsSmsViewModel>(opened, 2).LstTextsSms[5].TextSmsMessage);
            Assert.Equal("1A2B", Page<PcnViewModel>(opened, 0).PanelId);
            Assert.Equal(new LunTKDeviceViewModel().Configurations().Single().Buffer, shippedDevice.Configurations().Single().Buffer);
            Assert.Equal("3.2", shippedDevice.Version);
            Assert.Equal(4, shippedDevice.BootVersion);
        }

        [Fact]
        public void Loading_ClampsContactIdCodes_ClearsRes00_AndKeepsSmsTextsTheDeviceLeftEmpty()
        {
            var sourceDevice = new LunTKDeviceViewModel();
            var source = ProxyOf(sourceDevice).Configuration;
            source.InternalCid = 1000;
            source.ExternalCid = 120;
            source.Res00 = 0xFF;

            var device = new LunTKDeviceViewModel();
            Page<TextsSmsViewModel>(device, 2).LstTextsSms[3].TextSmsMessage = "Тревога";
            device.LoadFromConfigurationDto(sourceDevice.Configurations());

            var loaded = ProxyOf(device).Configuration;
            // 1000 is out of range and comes back as 133, 120 is kept as it is, and Res00 is
            // zeroed whatever the image holds.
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
            // ReadData puts the image's 2121 on the page but keeps 21, the value edited before, as
            // the original, so the change flag shows; an Update load afterwards takes the image as
            // the original too.
            device.LoadFromConfigurationDto(images, LocalOperation.ReadData);

            Assert.Equal(2121, ftp.Port);
            Assert.Equal(21, ftp.OriginalPort);
            Assert.True(ftp.IsChangedPort);

            device.LoadFromConfigurationDto(images, LocalOperation.Update);
            Assert.False(ftp.IsChangedPort);
        }
    }
}
