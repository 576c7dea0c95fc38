/*
 * Drives GT-Link configuration jobs through GtLinkDeviceViewModel without a window. Configurations
 * packs the proxy into a single 1328-byte image, LoadFromConfigurationDto unpacks an image into
 * the proxy, and XmlSerializer over GtLinkConfigurationProxy stands for the .xlf file. Page view
 * models are built on the proxy to set values and to read them back, including whether they count
 * as changed after a load. Loading also sets some bytes to 0xFF, pads a short image, checks the
 * connected firmware version and fills in missing arrays.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.Model;
using Languages;
using NorbeRex.GtLink.Model;
using NorbeRex.GtLink.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;

namespace Configurator.Tests.GtLink
{
    /// <summary>
    /// GT-Link jobs through the device view model (it constructs without WPF): pack the configuration
    /// to its flash image, load an image back, the .xlf file, and the fix-ups made while loading.
    /// </summary>
    public class GtLinkDeviceTests
    {
        internal static GtLinkDeviceViewModel Device(IConnectedDevice connected = null)
        {
            // When no connected device is given, the helper passes a LocalConnectedDevice built
            // with null device info, and loads then take the image.
            return new GtLinkDeviceViewModel(new GtLinkConfigurationProxy(), connected ?? new LocalConnectedDevice(null));
        }

        internal static GtLinkConfigurationProxy ProxyOf(GtLinkDeviceViewModel device)
        {
            return (GtLinkConfigurationProxy)device.Configuration;
        }

        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsImageAndAnXlfFile_AsTheShippedDefault()
        {
            var device = Device();
            var proxy = ProxyOf(device);
            // The page objects are discarded, because their setters have already written into the
            // proxy.
            new AdditionalViewModel(proxy) { EnableDeviceTamper = true, MasterPassword = "7351" };
            new OutsViewModel(proxy).OutsList[2].OutType = Language.NormallyClosed;
            // Binds slot 4 to type/io 0x0302 and radio id 0x00A1B2C3.
            GtLinkRadioDeviceTests.Bind(proxy, 4, 0x0302, 0x00A1B2C3);   // a PIR bound on the panel
            var row = new EquipmentViewModel(new VariablesGglobal(), proxy, null, 4);
            proxy.CloneWireless();
            row.TamperSensor = true;
            var image = device.Configurations().ToList();

            var loaded = Device();
            loaded.LoadFromConfigurationDto(image);
            var serializer = new XmlSerializer(typeof(GtLinkConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, loaded.Configuration);
            var opened = new GtLinkDeviceViewModel((GtLinkConfigurationProxy)serializer.Deserialize(new StringReader(xlf.ToString())),
                new LocalConnectedDevice(null));
            GtLinkConfigurationProxy shipped;
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName)))
                shipped = (GtLinkConfigurationProxy)serializer.Deserialize(file);

            // The whole configuration is one block of 1328 bytes, and the reopened .xlf packs to
            // the same bytes.
            Assert.Equal(1328, image.Single().Length);
            Assert.Equal(image[0].Buffer, opened.Configurations().Single().Buffer);
            var additional = new AdditionalViewModel(ProxyOf(loaded));
            Assert.True(additional.EnableDeviceTamper);
            Assert.Equal("7351", additional.MasterPassword);
            Assert.False(additional.IsChangedMasterPassword);          // the loaded image is the original
            var outs = new OutsViewModel(ProxyOf(opened));
            Assert.Equal(Language.NormallyClosed, outs.OutsList[2].OutType);
            var loadedRow = new EquipmentViewModel(new VariablesGglobal(), ProxyOf(opened), null, 4);
            // The extended id is the type/io word and the radio id, each as 8 hex digits: 0x0302
            // and 0x00A1B2C3 give "0000030200A1B2C3".
            Assert.Equal("0000030200A1B2C3", loadedRow.ExtendedId);
            Assert.Equal("GT PIR\\CRT", loadedRow.DeviceType);
            Assert.True(loadedRow.TamperSensor);
            // The row built on the loaded proxy shows the tamper flag as unchanged, because loaded
            // values become the originals.
            Assert.False(new EquipmentViewModel(new VariablesGglobal(), ProxyOf(loaded), null, 4).IsChangedTamperSensor);
            // The shipped default file must pack to the same image as a freshly built proxy.
            Assert.Equal(Device().Configurations().Single().Buffer,
                         new GtLinkDeviceViewModel(shipped, new LocalConnectedDevice(null)).Configurations().Single().Buffer);
        }

        [Fact]
        public void Loading_ClearsTheChecksumBytes_AndPadsAShortImageAsErasedFlash()
        {
            var image = Device().Configurations().ToList();
            image[0].Buffer[1321] = 0x12;                                  // Res00 holding a checksum
            image[0].Buffer[1327] = 0x34;                                  // Res06
            image[0].Buffer[16] = 0x31;                                    // master password, first char

            var device = Device();
            // The load sets both reserved bytes back to 0xFF but keeps the master password byte at
            // offset 16. With the other three password bytes zero, masterPassword reads 0x31.
            device.LoadFromConfigurationDto(image);
            Assert.Equal(0xFF, ProxyOf(device).Configuration.Res00);
            Assert.Equal(0xFF, ProxyOf(device).Configuration.Res06);
            Assert.Equal(0x31u, ProxyOf(device).Configuration.masterPassword);

            // A 1301-byte image lacks its last 27 bytes, and the load fills them with 0xFF. Every
            // out_type byte and tamper_enabled therefore read 0xFF, while the password at offset
            // 16 still comes through.
            var shortImage = new ConfigurationDto(image[0].Buffer.Take(1301).ToArray(), image[0].BaseAddress, TypeConfigEnum.Base);
            device.LoadFromConfigurationDto(new IConfigurationDto[] { shortImage });
            Assert.All(ProxyOf(device).Configuration.out_type, b => Assert.Equal(0xFF, b));
            Assert.Equal(0xFF, ProxyOf(device).Configuration.tamper_enabled);
            Assert.Equal(0x31u, ProxyOf(device).Configuration.masterPassword);
        }

        [Fact]
        public void Loading_FromAConnectedGtLink_TakesTheImageOnlyFromFirmwareWithAConfigurationVersion()
        {
            var changed = Device();
            new AdditionalViewModel(ProxyOf(changed)).EnableRemoteConfigUSB = true;
            var image = changed.Configurations().ToList();

            // A connected device with Status true and AppVersion "0" keeps the load from taking
            // the image, so the USB flag stays 0. With "3" the image is taken, and Version reports
            // the device's version.
            var oldFirmware = Device(new LocalConnectedDevice(new DeviceInfo { AppDeviceId = DeviceType.GTLink, AppVersion = "0", BootParameters = new DeviceHeader() }) { Status = true });
            oldFirmware.LoadFromConfigurationDto(image);
            Assert.Equal(0, ProxyOf(oldFirmware).Configuration.USBConfigWithoutPass);

            var firmware = Device(new LocalConnectedDevice(new DeviceInfo { AppDeviceId = DeviceType.GTLink, AppVersion = "3", BootParameters = new DeviceHeader() }) { Status = true });
            firmware.LoadFromConfigurationDto(image);
            Assert.Equal(1, ProxyOf(firmware).Configuration.USBConfigWithoutPass);
            Assert.Equal("3", firmware.Version);
        }

        [Fact]
        public void LoadingPasswords_KeepsTheValuesBeforeAsOriginal_OtherLoadsMakeTheLoadedOnesOriginal()
        {
            var source = Device();
            new OutsViewModel(ProxyOf(source)).OutsList[0].OutputSetting = Language.ByImpulse;
            var image = source.Configurations().ToList();

            var passwords = Device();
            var outs = new OutsViewModel(ProxyOf(passwords));
            // LoadPasswords takes the image values but keeps the earlier values as the originals,
            // so the impulse output reads as changed. Read makes the loaded values the originals.
            passwords.LoadFromConfigurationDto(image, LocalOperation.LoadPasswords);
            Assert.Equal(Language.ByImpulse, outs.OutsList[0].OutputSetting);
            Assert.True(outs.OutsList[0].IsChangedOutputSetting);

            var read = Device();
            var readOuts = new OutsViewModel(ProxyOf(read));
            read.LoadFromConfigurationDto(image, LocalOperation.Read);
            Assert.Equal(Language.ByImpulse, readOuts.OutsList[0].OutputSetting);
            Assert.False(readOuts.OutsList[0].IsChangedOutputSetting);
        }

        [Fact]
        public void Loading_WithoutAConnectedDeviceOrWithoutItsStatus_TakesTheImage()
        {
            var changed = Device();
            new AdditionalViewModel(ProxyOf(changed)).EnableRemoteConfigUSB = true;
            var image = changed.Configurations().ToList();

            // The parameterless constructor and a device without Status both let the load take the
            // image.
            var created = new GtLinkDeviceViewModel();
            created.LoadFromConfigurationDto(image);
            var noStatus = Device(new LocalConnectedDevice(new DeviceInfo { AppDeviceId = DeviceType.GTLink, AppVersion = "3", BootParameters = new DeviceHeader() }));
            noStatus.LoadFromConfigurationDto(image);

            Assert.Equal(1, ProxyOf(created).Configuration.USBConfigWithoutPass);
            Assert.Equal(1, ProxyOf(noStatus).Configuration.USBConfigWithoutPass);
        }

        [Fact]
        public void AnXlfWithoutItsArrays_IsCompletedByTheDevice_SoItPacksWhole()
        {
            var proxy = new GtLinkConfigurationProxy();
            // With the three arrays set to null, the view model fills them in before packing: 32
            // equipment entries with 16 reserved bytes each, and the image still packs to 1328
            // bytes.
            proxy.Configuration.Equipment = null;
            proxy.Configuration.out_type = null;
            proxy.Configuration.out_arm_type = null;

            var image = new GtLinkDeviceViewModel(proxy, new LocalConnectedDevice(null)).Configurations().Single();

            Assert.Equal(1328, image.Length);
            Assert.Equal(32, proxy.Configuration.Equipment.Length);
            Assert.All(proxy.Configuration.Equipment, e => Assert.Equal(16, e.reserv.Length));
        }
    }
}
