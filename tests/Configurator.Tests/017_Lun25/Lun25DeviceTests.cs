using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using NorbeRex.Lun25.Model;
using NorbeRex.Lun25.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;

namespace Configurator.Tests.Lun25
{
    /// <summary>
    /// LUN-25 jobs through the device view model (it constructs without WPF): pack to flash images, load them back,
    /// the repairs made while loading, the default file and a new configuration for a connected panel.
    /// </summary>
    public class Lun25DeviceTests
    {
        private const int MainAddress = 0;
        private const int AdditionalAddress = 8192;

        internal static Lun25ConfigurationProxy ProxyOf(Lun25DeviceViewModel vm)
        {
            return (Lun25ConfigurationProxy)vm.Configuration;
        }

        internal static List<IConfigurationDto> Pack(Lun25ConfigurationProxy proxy)
        {
            return new List<IConfigurationDto>
            {
                new ConfigurationDto(proxy.Configuration.StructToByteArray(), MainAddress, TypeConfigEnum.KKM),
                new ConfigurationDto(proxy.AdditionalConfiguration.StructToByteArray(), AdditionalAddress, TypeConfigEnum.Additional)
            };
        }

        [Fact]
        public void DefaultConfiguration_PacksIntoTheFlashRegionsItsAddressesLeave()
        {
            var images = new Lun25DeviceViewModel().Configurations().Cast<ConfigurationDto>().ToList();

            Assert.Equal(2, images.Count);
            Assert.Equal(MainAddress, images[0].BaseAddress);
            Assert.Equal(TypeConfigEnum.KKM, images[0].TypeConfig);
            Assert.InRange(images[0].Length, 1, AdditionalAddress - MainAddress);
            Assert.Equal(AdditionalAddress, images[1].BaseAddress);
            Assert.Equal(TypeConfigEnum.Additional, images[1].TypeConfig);
            Assert.True(images[1].Length > 0);
        }

        [Fact]
        public void PackedImages_LoadBackIntoAnotherDevice_WithValuesChangedThroughPages()
        {
            var device = new Lun25DeviceViewModel();
            var proxy = ProxyOf(device);
            new FtpSettingsViewModel(proxy).ServerName = "ftp.example";
            new PCNViewModel(proxy, null).PanelId = "1234";
            new GroupsViewModel(new VariablesGglobal(), proxy, null).Groups[1].Keys[2].UserCode = "5678";
            var images = device.Configurations().ToList();

            var loaded = new Lun25DeviceViewModel();
            loaded.LoadFromConfigurationDto(images);

            var loadedImages = loaded.Configurations().ToList();
            Assert.Equal(images[0].Buffer, loadedImages[0].Buffer);
            Assert.Equal(images[1].Buffer, loadedImages[1].Buffer);
            Assert.Equal("ftp.example", new FtpSettingsViewModel(ProxyOf(loaded)).ServerName);
            Assert.Equal("1234", new PCNViewModel(ProxyOf(loaded), null).PanelId);
            Assert.Equal("5678", new GroupsViewModel(new VariablesGglobal(), ProxyOf(loaded), null).Groups[1].Keys[2].UserCode);
        }

        [Fact]
        public void Loading_RepairsErasedAndOutOfRangeValues()
        {
            var source = ProxyOf(new Lun25DeviceViewModel());
            var c = source.Configuration;
            c.GroupSchedule[0].timeArm[3] = 1440;          // 24:00 - past the last minute of a day
            c.GroupSchedule[1].timeDisarm[6] = 0xFFFF;
            c.GroupSchedule[1].timeArm[0] = 1439;          // 23:59 stays
            c.Zones[1].Group = 0xFF;
            c.KeyboardZones[0].ZoneType = 0xFF;
            c.KeyboardZones[1].Line.Type = 0xFF;
            c.KeyboardZones[1].Line.Level = new ushort[] { 0xFFFF, 0xFFFF, 0xFFFF };
            c.SntpPort = 0xFFFF;
            c.GroupEmbeddedLind = 0xFF;
            c.DisableSurGardTime = 0xFF;
            c.Res00 = 0;

            var loaded = new Lun25DeviceViewModel();
            loaded.LoadFromConfigurationDto(Pack(source));
            var r = ProxyOf(loaded).Configuration;

            Assert.Equal(18 * 60, r.GroupSchedule[0].timeArm[3]);
            Assert.Equal(8 * 60 + 30, r.GroupSchedule[1].timeDisarm[6]);
            Assert.Equal(1439, r.GroupSchedule[1].timeArm[0]);
            Assert.Equal(0, r.Zones[1].Group);
            Assert.Equal(13, r.KeyboardZones[0].ZoneType);
            Assert.Equal(0, r.KeyboardZones[1].Line.Type);
            Assert.Equal(new ushort[] { 0, 1846, 64694 }, r.KeyboardZones[1].Line.Level);
            Assert.Equal(350, r.KeyboardZones[1].Line.DebounceValue);
            Assert.Equal(123, r.SntpPort);
            Assert.Equal(0, r.GroupEmbeddedLind);
            Assert.Equal(1, r.DisableSurGardTime);
            Assert.Equal(0xFF, r.Res00);
        }

        [Fact]
        public void Loading_KeepsTheCurrentRadioOutputsWhenMoreThanTwelveAreBlank()
        {
            var target = new Lun25DeviceViewModel();
            ProxyOf(target).Configuration.WrlsOuts[2].wid = 77;
            var source = ProxyOf(new Lun25DeviceViewModel());
            for (int i = 0; i < 13; i++) source.Configuration.WrlsOuts[i].type = 0xFF;

            target.LoadFromConfigurationDto(Pack(source));
            Assert.Equal(77u, ProxyOf(target).Configuration.WrlsOuts[2].wid);
            Assert.Equal(0xFFFF, ProxyOf(target).Configuration.WirelessOutDisabledMask);

            // 12 blank outputs or fewer are taken as read
            source.Configuration.WrlsOuts[0].type = 1;
            source.Configuration.WrlsOuts[2].wid = 5;
            target.LoadFromConfigurationDto(Pack(source));
            Assert.Equal(5u, ProxyOf(target).Configuration.WrlsOuts[2].wid);
        }

        [Fact]
        public void LoadFromConfigurationDto_Throws_WhenAnImageIsMissing()
        {
            var images = new Lun25DeviceViewModel().Configurations().Take(1).ToList();
            Assert.Throws<ArgumentException>(() => new Lun25DeviceViewModel().LoadFromConfigurationDto(images));
        }

        [Fact]
        public void LoadFromKeysConfigurationDto_ReadsTheKeyTableIntoGroupPasswords()
        {
            var source = ProxyOf(new Lun25DeviceViewModel());
            source.AdditionalConfiguration.GroupPass[1].IButtonKeys[12] = 0xA1B2C3D4;
            source.AdditionalConfiguration.KeyboardPass[0].AdminPassword = 4321;
            var device = new Lun25DeviceViewModel();

            device.LoadFromKeysConfigurationDto(Pack(source));

            var keys = (AdditionalLun25Configuration)device.ConfigurationGroupPasswords;
            Assert.Equal(0xA1B2C3D4u, keys.GroupPass[1].IButtonKeys[12]);
            Assert.Equal(4321, keys.KeyboardPass[0].AdminPassword);
        }

        [Fact]
        public void ShippedDefaultFile_IsTheDefaultConfiguration_AndOpensAsANewDevice()
        {
            var fresh = new Lun25DeviceViewModel(new Lun25ConfigurationProxy(), new FakePanel { Status = false });
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", fresh.DefaultFileName);
            Lun25ConfigurationProxy settings;
            using (var file = File.OpenRead(path))
                settings = (Lun25ConfigurationProxy)new XmlSerializer(typeof(Lun25ConfigurationProxy)).Deserialize(file);

            // an .xlf opens by deserialising the proxy and creating the device with (proxy, device) again
            var opened = (Lun25DeviceViewModel)Activator.CreateInstance(typeof(Lun25DeviceViewModel), settings, new FakePanel { Status = false });

            Assert.Equal(fresh.Configurations().First().Buffer, opened.Configurations().First().Buffer);
            Assert.Equal(fresh.Configurations().Last().Buffer, opened.Configurations().Last().Buffer);
        }

        [Fact]
        public void NewConfigurationForAConnectedPanel_TakesItsVersionsAndDefaults()
        {
            var panel = new FakePanel { Status = true, ID = DeviceType.Lun25, Version = "L25_40", BootVersion = 3 };
            var device = new Lun25DeviceViewModel(new Lun25ConfigurationProxy(), panel);
            var c = ProxyOf(device).Configuration;

            Assert.Equal("L25_40", device.Version);
            Assert.Equal(3, device.BootVersion);
            Assert.Equal((int)DeviceType.Lun25, ProxyOf(device).DeviceId);
            Assert.All(c.Zones, z => Assert.Equal(350, z.Line.DebounceValue));
            Assert.All(c.KeyboardZones, z => Assert.Equal(350, z.Line.ReturnToNormaDebounce));
            Assert.Equal(0xFF, c.Res00);
            Assert.Equal("Lun25Default.xlf", device.DefaultFileName);
            Assert.Equal(DeviceType.Lun25, device.Id);

            var offline = new Lun25DeviceViewModel(new Lun25ConfigurationProxy(), new FakePanel { Status = false, Version = "x" });
            Assert.Null(offline.Version);
        }

        [Fact]
        public void ReadKeyAndImei_GoThroughTheMonitorOfTheDevice()
        {
            var monitor = new FakeMonitor { Keys = new Queue<uint>(new[] { uint.MaxValue, uint.MaxValue, 0x00C0FFEEu }) };
            var device = new Lun25DeviceViewModel { Monitor = monitor };
            var groups = (GroupsViewModel)device.Categories[0].CategoryViewModel;
            var pcn = (PCNViewModel)device.Categories[5].CategoryViewModel;

            groups.Groups[0].Keys[4].ReadKey.Command.Execute(null);
            pcn.ReadImeiCommand.Execute(null);

            var keys = ProxyOf(device).AdditionalConfiguration.GroupPass[0].IButtonKeys;
            for (int i = 0; i < 100 && keys[4] != 0x00C0FFEEu; i++) System.Threading.Thread.Sleep(50);
            Assert.Equal(0x00C0FFEEu, keys[4]);
            Assert.Equal(3, monitor.KeyReads);
            Assert.Equal("356938035643809", pcn.Imei);
        }

        private class FakeMonitor : IMonitor
        {
            public Queue<uint> Keys;
            public int KeyReads;

            public uint ReadKey() { KeyReads++; return Keys.Count > 0 ? Keys.Dequeue() : uint.MaxValue; }
            public string ReadIMEI(DeviceType id) { throw new NotSupportedException(); }
            public string ReadIMEI() { return "356938035643809"; }
            public byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType ID) { throw new NotSupportedException(); }
            public void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType ID) { throw new NotSupportedException(); }
            public IDeviceInfo GetDeviceInfo() { throw new NotSupportedException(); }
            public uint WriteAddrAm11(int addr) { throw new NotSupportedException(); }
            public NorbeRex.SharedResources.Model.InfoData ReadZone() { throw new NotSupportedException(); }
            public void GetZone() { throw new NotSupportedException(); }
            public void SendResetCommand(DeviceType ID) { throw new NotSupportedException(); }
        }

        private class FakePanel : IConnectedDevice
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
