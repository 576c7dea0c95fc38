using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;

namespace Configurator.Tests.Lun25Mod2
{
    /// <summary>
    /// LUN-25 mod 2 jobs through the device view model (it constructs without WPF): pack to flash images,
    /// load them back, the repairs made while loading, the key table and a new configuration for a connected panel.
    /// </summary>
    public class Lun25m2DeviceTests
    {
        private const int MainAddress = 0x08070000;
        private const int UsersAddress = 0x0807E000;
        private const int FlashEnd = 0x08080000;

        internal static Lun25m2ConfigurationProxy ProxyOf(Lun25m2DeviceViewModel vm)
        {
            return (Lun25m2ConfigurationProxy)vm.Configuration;
        }

        /// <summary>
        /// The values that loading always sets (ProcessingLoadFromConfiguration), applied beforehand so images compare.
        /// </summary>
        private static void ApplyLoadRepairs(Lun25m2Configuration c)
        {
            c.Res00 = 0xFF;
            c.Res01 = 0xFF;
            c.crowWirelessSensorsExtSettingsEnable = 1;
        }

        private static List<IConfigurationDto> Pack(Lun25m2ConfigurationProxy proxy)
        {
            return new List<IConfigurationDto>
            {
                new ConfigurationDto(proxy.Configuration.StructToByteArray(), MainAddress, TypeConfigEnum.Device),
                new ConfigurationDto(proxy.AdditionalConfiguration.StructToByteArray(), UsersAddress, TypeConfigEnum.Setting)
            };
        }

        [Fact]
        public void DefaultConfiguration_PacksIntoTheFlashRegionsItsAddressesLeave()
        {
            var images = new Lun25m2DeviceViewModel().Configurations().Cast<ConfigurationDto>().ToList();

            Assert.Equal(2, images.Count);
            Assert.Equal(MainAddress, images[0].BaseAddress);
            Assert.Equal(TypeConfigEnum.Device, images[0].TypeConfig);
            Assert.InRange(images[0].Length, 1, UsersAddress - MainAddress);
            Assert.Equal(UsersAddress, images[1].BaseAddress);
            Assert.Equal(TypeConfigEnum.Setting, images[1].TypeConfig);
            Assert.InRange(images[1].Length, 1, FlashEnd - UsersAddress);
        }

        [Fact]
        public void PackedImages_LoadBackIntoAnotherDevice_WithValuesChangedThroughPages()
        {
            var device = new Lun25m2DeviceViewModel();
            var proxy = ProxyOf(device);
            new FtpSettingsViewModel(proxy).ServerName = "ftp.example";
            new PCNViewModel(proxy, null).PanelId = "1234";
            proxy.AdditionalConfiguration.GroupPass.strUser[7].pass = 0x31323334;
            ApplyLoadRepairs(proxy.Configuration);
            var images = device.Configurations().ToList();

            var loaded = new Lun25m2DeviceViewModel();
            loaded.LoadFromConfigurationDto(images);

            var loadedImages = loaded.Configurations().ToList();
            Assert.Equal(images[0].Buffer, loadedImages[0].Buffer);
            Assert.Equal(images[1].Buffer, loadedImages[1].Buffer);
            Assert.Equal("ftp.example", new FtpSettingsViewModel(ProxyOf(loaded)).ServerName);
            Assert.Equal("1234", new PCNViewModel(ProxyOf(loaded), null).PanelId);
            Assert.Equal(0x31323334u, ProxyOf(loaded).AdditionalConfiguration.GroupPass.strUser[7].pass);
        }

        [Fact]
        public void Loading_RepairsOutOfRangeValues()
        {
            var source = ProxyOf(new Lun25m2DeviceViewModel());
            var c = source.Configuration;
            c.GroupSchedule[0].timeArm[3] = 0x05A0;        // 24:00 - past the last minute of a day
            c.GroupSchedule[1].timeDisarm[6] = 0xFFFF;
            c.GroupSchedule[1].timeArm[0] = 0x059F;        // 23:59 stays
            c.Zones[1].Group = 0xFF;
            c.KeyboardZones[0].ZoneType = 0xFF;
            c.KeyboardZones[1].Line.Type = 0xFF;
            c.SntpPort = 0xFFFF;
            c.alarms_amount = 201;
            c.PmOnTout[1] = 601;
            c.PmOnDelayTout[0] = 600;
            c.crowWrlsSensors[4].type = 0xFF;
            c.DisableSurGardTime = 0xFF;
            source.AdditionalConfiguration.GroupPass.strUser[3].group_mask = 0xFFFF;

            var loaded = new Lun25m2DeviceViewModel();
            loaded.LoadFromConfigurationDto(Pack(source));
            var r = ProxyOf(loaded).Configuration;

            Assert.Equal(0x0438, r.GroupSchedule[0].timeArm[3]);
            Assert.Equal(0x01FE, r.GroupSchedule[1].timeDisarm[6]);
            Assert.Equal(0x059F, r.GroupSchedule[1].timeArm[0]);
            Assert.Equal(0, r.Zones[1].Group);
            Assert.Equal(13, r.KeyboardZones[0].ZoneType);
            Assert.Equal(0, r.KeyboardZones[1].Line.Type);
            Assert.Equal(new ushort[] { 0x0000, 0x0981, 0xFFFF }, r.KeyboardZones[1].Line.Level);
            Assert.Equal(350, r.KeyboardZones[1].Line.DebounceValue);
            Assert.Equal(123, r.SntpPort);
            Assert.Equal(20, r.alarms_amount);
            Assert.Equal(0, r.PmOnTout[1]);
            Assert.Equal(600, r.PmOnDelayTout[0]);
            Assert.Equal(0, r.crowWrlsSensors[4].type);
            Assert.Equal(0x2010u, r.crowWrlsSensors[4].settings);
            Assert.Equal(1, r.DisableSurGardTime);
            Assert.Equal(0, ProxyOf(loaded).AdditionalConfiguration.GroupPass.strUser[3].group_mask);
        }

        [Fact]
        public void Loading_KeepsTheCurrentSmsTextsAndRadioOutputsWhereTheImageHasNone()
        {
            var target = new Lun25m2DeviceViewModel();
            var current = ProxyOf(target).Configuration;
            var text = Encoding.BigEndianUnicode.GetBytes("Тревога");
            Array.Copy(text, current.SmsMessage[5].txt, text.Length);
            current.WrlsOuts[2].OnTout = 77;

            var source = ProxyOf(new Lun25m2DeviceViewModel());
            Array.Copy(Encoding.BigEndianUnicode.GetBytes("Пожар"), source.Configuration.SmsMessage[6].txt, 10);
            for (int i = 0; i < 13; i++)
            {
                source.Configuration.WrlsOuts[i].OnDelayTout = 0xFFFF;
                source.Configuration.WrlsOuts[i].OnTout = 0xFFFF;
            }
            target.LoadFromConfigurationDto(Pack(source));
            var r = ProxyOf(target).Configuration;

            Assert.Equal("Тревога", Encoding.BigEndianUnicode.GetString(r.SmsMessage[5].txt, 0, text.Length));
            Assert.Equal("Пожар", Encoding.BigEndianUnicode.GetString(r.SmsMessage[6].txt, 0, 10));
            Assert.Equal(77, r.WrlsOuts[2].OnTout);
            Assert.Equal(0xFFFF, r.WirelessOutDisabledMask);

            // 12 blank outputs or fewer are taken as read
            for (int i = 0; i < 13; i++) source.Configuration.WrlsOuts[i].OnTout = (ushort)(i == 0 ? 5 : 0xFFFF);
            target.LoadFromConfigurationDto(Pack(source));
            Assert.Equal(5, ProxyOf(target).Configuration.WrlsOuts[0].OnTout);
        }

        [Fact]
        public void XlfFile_IsTheXmlOfTheProxy_AndOpensIntoTheSameImages()
        {
            var device = new Lun25m2DeviceViewModel(new Lun25m2ConfigurationProxy(), new FakePanel { Status = false });
            new FireViewModel(ProxyOf(device)).ResetTimeout = 17;
            var serializer = new XmlSerializer(device.Configuration.GetType());
            var file = new StringWriter();
            serializer.Serialize(file, device.Configuration);

            // an .xlf opens by deserialising the proxy and creating the device with (proxy, device) again
            var settings = serializer.Deserialize(new StringReader(file.ToString()));
            var opened = (Lun25m2DeviceViewModel)Activator.CreateInstance(typeof(Lun25m2DeviceViewModel), settings, new FakePanel { Status = false });

            Assert.Equal(17, ProxyOf(opened).Configuration.FireConfig.ResetTimeout);
            var images = device.Configurations().ToList();
            var openedImages = opened.Configurations().ToList();
            Assert.Equal(images[0].Buffer, openedImages[0].Buffer);
            Assert.Equal(images[1].Buffer, openedImages[1].Buffer);
        }

        [Fact]
        public void ShippedDefaultFile_IsTheDefaultConfiguration_AndOpensAsANewDevice()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", new Lun25m2DeviceViewModel().DefaultFileName);
            Lun25m2ConfigurationProxy settings;
            using (var file = File.OpenRead(path))
                settings = (Lun25m2ConfigurationProxy)new XmlSerializer(typeof(Lun25m2ConfigurationProxy)).Deserialize(file);

            var opened = new Lun25m2DeviceViewModel(settings, new FakePanel { Status = false });
            var fresh = new Lun25m2DeviceViewModel(new Lun25m2ConfigurationProxy(), new FakePanel { Status = false });

            Assert.Equal(fresh.Configurations().First().Buffer, opened.Configurations().First().Buffer);
            Assert.Equal(fresh.Configurations().Last().Buffer, opened.Configurations().Last().Buffer);
        }

        [Fact]
        public void LoadFromConfigurationDto_Throws_WhenAnImageIsMissing()
        {
            var images = new Lun25m2DeviceViewModel().Configurations().Take(1).ToList();
            Assert.Throws<ArgumentException>(() => new Lun25m2DeviceViewModel().LoadFromConfigurationDto(images));
        }

        [Fact]
        public void ReloadConfig_KeepsWhatWasReadAsOriginal()
        {
            var device = new Lun25m2DeviceViewModel();
            var proxy = ProxyOf(device);
            var ftp = new FtpSettingsViewModel(proxy);
            ftp.ServerName = "read.example";
            device.LoadFromConfigurationDto(device.Configurations().ToList());
            Assert.False(ftp.IsChangedServerName);

            var edited = ProxyOf(new Lun25m2DeviceViewModel());
            edited.Configuration.Ftp.ServerName = "file.example";
            device.LoadFromConfigurationDto(Pack(edited), LocalOperation.ReloadConfig);

            Assert.Equal("file.example", ftp.ServerName);
            Assert.True(ftp.IsChangedServerName);
        }

        [Fact]
        public void LoadFromKeysConfigurationDto_ReadsTheUserTableIntoGroupPasswords()
        {
            var source = ProxyOf(new Lun25m2DeviceViewModel());
            source.AdditionalConfiguration.GroupPass.strUser[12].key = 0xA1B2C3D4;
            source.AdditionalConfiguration.GroupPass.AdminPassword[1] = 4321;
            var device = new Lun25m2DeviceViewModel();

            device.LoadFromKeysConfigurationDto(Pack(source));

            var keys = (AdditionalLun25m2Configuration)device.ConfigurationGroupPasswords;
            Assert.Equal(0xA1B2C3D4u, keys.GroupPass.strUser[12].key);
            Assert.Equal(4321u, keys.GroupPass.AdminPassword[1]);
        }

        [Fact]
        public void NewConfigurationForAConnectedPanel_TakesItsVersionsAndDefaults()
        {
            var panel = new FakePanel { Status = true, ID = DeviceType.Lun25M2, Version = "L25M2_31", BootVersion = 7 };
            var device = new Lun25m2DeviceViewModel(new Lun25m2ConfigurationProxy(), panel);
            var c = ProxyOf(device).Configuration;

            Assert.Equal("L25M2_31", device.Version);
            Assert.Equal(7, device.BootVersion);
            Assert.Equal((int)DeviceType.Lun25M2, ProxyOf(device).DeviceId);
            Assert.All(c.Zones, z => Assert.Equal(350, z.Line.DebounceValue));
            Assert.All(c.KeyboardZones, z => Assert.Equal(350u, z.Line.ReturnToNormaDebounce));
            Assert.Equal(0xFF, c.Res00);
            Assert.Equal(0, c.SntpDisable);
            Assert.Equal("Lun25M2Default.xlf", device.DefaultFileName);
            Assert.Equal(DeviceType.Lun25M2, device.Id);

            var offline = new Lun25m2DeviceViewModel(new Lun25m2ConfigurationProxy(), new FakePanel { Status = false, Version = "x" });
            Assert.Null(offline.Version);
        }

        [Fact]
        public void ReadKeyAndImei_GoThroughTheMonitorOfTheDevice()
        {
            var monitor = new FakeMonitor { Keys = new Queue<uint>(new[] { uint.MaxValue, uint.MaxValue, 0x00C0FFEEu }) };
            var device = new Lun25m2DeviceViewModel { Monitor = monitor };
            var keys = (KeysPasswordsViewModel)device.Categories[2].CategoryViewModel;
            var pcn = (PCNViewModel)device.Categories[6].CategoryViewModel;

            keys.LineNum = 3;
            keys.ReadKey.Command.Execute(null);
            pcn.ReadImeiCommand.Execute(null);

            var users = ProxyOf(device).AdditionalConfiguration.GroupPass.strUser;
            for (int i = 0; i < 100 && users[3].key != 0x00C0FFEEu; i++) System.Threading.Thread.Sleep(50);
            Assert.Equal(0x00C0FFEEu, users[3].key);
            Assert.Equal(3, monitor.KeyReads);
            Assert.Equal("356938035643809", pcn.Imei);
            Assert.Equal(DeviceType.Lun25M2, monitor.ImeiDevice);
        }

        private class FakeMonitor : IMonitor
        {
            public Queue<uint> Keys;
            public int KeyReads;
            public DeviceType? ImeiDevice;

            public uint ReadKey() { KeyReads++; return Keys.Count > 0 ? Keys.Dequeue() : uint.MaxValue; }
            public string ReadIMEI(DeviceType id) { ImeiDevice = id; return "356938035643809"; }
            public string ReadIMEI() { throw new NotSupportedException(); }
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
