using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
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
        private const int ConfigAddress = 0x08011000;
        private const int FlashEnd = 0x08020000;     // 128 KB internal flash of the LUN-11 / GT-Link family

        internal static GtLinkDeviceViewModel Device(IConnectedDevice connected = null)
        {
            return new GtLinkDeviceViewModel(new GtLinkConfigurationProxy(), connected ?? new FileDevice());
        }

        internal static GtLinkConfigurationProxy ProxyOf(GtLinkDeviceViewModel device)
        {
            return (GtLinkConfigurationProxy)device.Configuration;
        }

        [Fact]
        public void DefaultConfiguration_PacksIntoOneBlock_LaidOutAsTheFirmwareComments()
        {
            var device = Device();
            var images = device.Configurations().Cast<ConfigurationDto>().ToList();

            Assert.Equal(DeviceType.GTLink, device.Id);
            Assert.Equal("GTLinkDefault.xlf", device.DefaultFileName);
            Assert.Single(images);
            Assert.Equal(ConfigAddress, images[0].BaseAddress);
            Assert.Equal(TypeConfigEnum.Base, images[0].TypeConfig);
            Assert.Equal(1328, images[0].Length);
            Assert.InRange(ConfigAddress + images[0].Length, ConfigAddress + 1, FlashEnd);
            Assert.Equal(277, (int)Marshal.OffsetOf(typeof(GtLinkConfiguration), "Equipment"));
            Assert.Equal(32, Marshal.SizeOf(typeof(EquipmentConfig)));
            Assert.Equal(1301, (int)Marshal.OffsetOf(typeof(GtLinkConfiguration), "out_type"));
            Assert.Equal(1320, (int)Marshal.OffsetOf(typeof(GtLinkConfiguration), "tamper_enabled"));
            Assert.All(images[0].Buffer.Skip(1321), b => Assert.Equal(0xFF, b));   // Res00..Res06: no checksum
        }

        [Fact]
        public void PackedImage_LoadsBackIntoAnotherDevice_WithValuesChangedThroughPages()
        {
            var device = Device();
            var proxy = ProxyOf(device);
            new AdditionalViewModel(proxy) { EnableDeviceTamper = true, MasterPassword = "7351" };
            new OutsViewModel(proxy).OutsList[2].OutType = Language.NormallyClosed;
            GtLinkRadioDeviceTests.Bind(proxy, 4, 0x0302, 0x00A1B2C3);   // a PIR bound on the panel
            var row = new EquipmentViewModel(new VariablesGglobal(), proxy, null, 4);
            proxy.CloneWireless();
            row.TamperSensor = true;
            var image = device.Configurations().ToList();

            var loaded = Device();
            loaded.LoadFromConfigurationDto(image);

            Assert.Equal(image[0].Buffer, loaded.Configurations().Single().Buffer);
            var additional = new AdditionalViewModel(ProxyOf(loaded));
            Assert.True(additional.EnableDeviceTamper);
            Assert.Equal("7351", additional.MasterPassword);
            Assert.False(additional.IsChangedMasterPassword);          // the loaded image is the original
            var outs = new OutsViewModel(ProxyOf(loaded));
            Assert.Equal(Language.NormallyClosed, outs.OutsList[2].OutType);
            Assert.False(outs.OutsList[2].IsChangedOutType);
            var loadedRow = new EquipmentViewModel(new VariablesGglobal(), ProxyOf(loaded), null, 4);
            Assert.Equal("0000030200A1B2C3", loadedRow.ExtendedId);
            Assert.Equal("GT PIR\\CRT", loadedRow.DeviceType);
            Assert.True(loadedRow.TamperSensor);
            Assert.False(loadedRow.IsChangedTamperSensor);
        }

        [Fact]
        public void XlfFile_RoundTripsTheProxy_AndTheShippedDefaultIsTheProxysOwnDefault()
        {
            var proxy = new GtLinkConfigurationProxy { Version = "7" };
            new OutsViewModel(proxy).OutsList[9].OutType = Language.NormallyClosed;
            var serializer = new XmlSerializer(typeof(GtLinkConfigurationProxy));
            var text = new StringWriter();
            serializer.Serialize(text, proxy);

            var loaded = (GtLinkConfigurationProxy)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal("7", loaded.Version);
            Assert.Equal(proxy.Configuration.StructToByteArray(), loaded.Configuration.StructToByteArray());

            GtLinkConfigurationProxy shipped;
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", "GTLinkDefault.xlf")))
                shipped = (GtLinkConfigurationProxy)serializer.Deserialize(file);
            Assert.Equal(Device().Configurations().Single().Buffer,
                         new GtLinkDeviceViewModel(shipped, new FileDevice()).Configurations().Single().Buffer);
        }

        [Fact]
        public void Loading_ClearsTheChecksumBytes_AndPadsAShortImageAsErasedFlash()
        {
            var image = Device().Configurations().ToList();
            image[0].Buffer[1321] = 0x12;                                  // Res00 holding a checksum
            image[0].Buffer[1327] = 0x34;                                  // Res06
            image[0].Buffer[16] = 0x31;                                    // master password, first char

            var device = Device();
            device.LoadFromConfigurationDto(image);
            Assert.Equal(0xFF, ProxyOf(device).Configuration.Res00);
            Assert.Equal(0xFF, ProxyOf(device).Configuration.Res06);
            Assert.Equal(0x31u, ProxyOf(device).Configuration.masterPassword);

            var shortImage = new ConfigurationDto(image[0].Buffer.Take(1301).ToArray(), ConfigAddress, TypeConfigEnum.Base);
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

            var oldFirmware = Device(new FileDevice { ID = DeviceType.GTLink, Status = true, Version = "0" });
            oldFirmware.LoadFromConfigurationDto(image);
            Assert.Equal(0, ProxyOf(oldFirmware).Configuration.USBConfigWithoutPass);

            var firmware = Device(new FileDevice { ID = DeviceType.GTLink, Status = true, Version = "3" });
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
        public void AnXlfWithoutItsArrays_IsCompletedByTheDevice_SoItPacksWhole()
        {
            var proxy = new GtLinkConfigurationProxy();
            proxy.Configuration.Equipment = null;
            proxy.Configuration.out_type = null;
            proxy.Configuration.out_arm_type = null;

            var image = new GtLinkDeviceViewModel(proxy, new FileDevice()).Configurations().Single();

            Assert.Equal(1328, image.Length);
            Assert.Equal(32, proxy.Configuration.Equipment.Length);
            Assert.All(proxy.Configuration.Equipment, e => Assert.Equal(16, e.reserv.Length));
        }

        /// <summary>
        /// Connection the program hands to the device view model: a file (nothing connected) or a panel.
        /// </summary>
        internal class FileDevice : IConnectedDevice
        {
            public string Name { get; set; }
            public string Version { get; set; }
            public int BootVersion { get; set; }
            public DeviceType ID { get; set; }
            public DeviceType RealAppId { get; set; }
            public DeviceType RealBootId { get; set; }
            public bool? Status { get; set; }
            public byte Locked { get; set; }
            public bool WrongDevice { get; set; }
            public bool RemoteDeviceStatus { get; set; }
        }
    }
}
