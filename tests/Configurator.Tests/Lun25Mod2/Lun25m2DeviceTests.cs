/*
 * Packs the configuration held by a device view model into image buffers with Configurations(). It
 * then loads those buffers into a second view model and checks what arrives: values set through
 * page view models, values replaced while loading, fields the target keeps when the image has
 * none, and the original that change flags compare against. Page view models write into the proxy
 * they are given, so setting a property and then packing puts the value into the images. The last
 * test drives the key and PCN pages over a USB monitor connected to a panel from the test stubs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Configurator.Model;
using Configurator.Tests.UsbDevice;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using Stubs.StandInPanel;
using Xunit;

namespace Configurator.Tests.Lun25Mod2
{
    /// <summary>
    /// LUN-25 mod 2 jobs through the device view model (it constructs without WPF): pack to flash images,
    /// load them back, the repairs made while loading, the key table and a new configuration for a connected panel.
    /// </summary>
    public class Lun25m2DeviceTests
    {
        /// <summary>
        /// Assumes the view model holds a Lun25m2ConfigurationProxy in Configuration; any other
        /// type throws InvalidCastException. The page and rule tests get their proxies through it
        /// too.
        /// </summary>
        internal static Lun25m2ConfigurationProxy ProxyOf(Lun25m2DeviceViewModel vm)
        {
            return (Lun25m2ConfigurationProxy)vm.Configuration;
        }

        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsImagesAndAnXlfFile_AsTheShippedDefault()
        {
            var device = new Lun25m2DeviceViewModel(new Lun25m2ConfigurationProxy(), new LocalConnectedDevice(null));
            var proxy = ProxyOf(device);
            // The page view models are made only for their setters, which write into the proxy;
            // the asserts further down read the same fields back after the trip through images and
            // XML.
            new FtpSettingsViewModel(proxy).ServerName = "ftp.example";
            new PCNViewModel(proxy, null).PanelId = "1234";
            new FireViewModel(proxy).ResetTimeout = 17;
            proxy.AdditionalConfiguration.GroupPass.strUser[7].pass = 0x31323334;

            var loaded = new Lun25m2DeviceViewModel(new Lun25m2ConfigurationProxy(), new LocalConnectedDevice(null));
            loaded.LoadFromConfigurationDto(device.Configurations().ToList());
            var serializer = new XmlSerializer(typeof(Lun25m2ConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, loaded.Configuration);
            // an .xlf opens by deserialising the proxy and creating the device with (proxy, device) again
            var opened = (Lun25m2DeviceViewModel)Activator.CreateInstance(typeof(Lun25m2DeviceViewModel),
                serializer.Deserialize(new StringReader(xlf.ToString())), new LocalConnectedDevice(null));
            // The shipped default is read from a Defaults folder beside the test binaries under
            // DefaultFileName; File.OpenRead throws if that file is not in the output folder.
            Lun25m2ConfigurationProxy shipped;
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName)))
                shipped = (Lun25m2ConfigurationProxy)serializer.Deserialize(file);

            // Comparing the packed buffers image by image shows that the XML trip changed nothing
            // the panel would receive; xUnit compares the byte arrays by content.
            Assert.Equal(loaded.Configurations().Select(i => i.Buffer), opened.Configurations().Select(i => i.Buffer));
            Assert.Equal("ftp.example", new FtpSettingsViewModel(ProxyOf(opened)).ServerName);
            Assert.Equal("1234", new PCNViewModel(ProxyOf(opened), null).PanelId);
            Assert.Equal(17, ProxyOf(opened).Configuration.FireConfig.ResetTimeout);
            Assert.Equal(0x31323334u, ProxyOf(opened).AdditionalConfiguration.GroupPass.strUser[7].pass);
            // A new default proxy and the shipped file must pack to identical buffers, so a change
            // to the defaults in code needs the same change in the shipped file.
            Assert.Equal(new Lun25m2DeviceViewModel(new Lun25m2ConfigurationProxy(), new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer),
                new Lun25m2DeviceViewModel(shipped, new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer));
        }

        [Fact]
        public void Loading_RepairsOutOfRangeValues()
        {
            var sourceDevice = new Lun25m2DeviceViewModel();
            var source = ProxyOf(sourceDevice);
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
            loaded.LoadFromConfigurationDto(sourceDevice.Configurations());
            var r = ProxyOf(loaded).Configuration;

            // The schedule fields hold minutes of the day. The out-of-range arm time becomes
            // 0x0438 (1080, 18:00) and the 0xFFFF disarm time becomes 0x01FE (510, 08:30), so arm
            // and disarm get different replacements, while 0x059F (1439) is kept.
            Assert.Equal(0x0438, r.GroupSchedule[0].timeArm[3]);
            Assert.Equal(0x01FE, r.GroupSchedule[1].timeDisarm[6]);
            Assert.Equal(0x059F, r.GroupSchedule[1].timeArm[0]);
            Assert.Equal(0, r.Zones[1].Group);
            // An invalid zone type becomes 13. An invalid line type resets the whole line, not
            // only the type byte: the type goes to 0 and the levels and debounce go to the values
            // below.
            Assert.Equal(13, r.KeyboardZones[0].ZoneType);
            Assert.Equal(0, r.KeyboardZones[1].Line.Type);
            Assert.Equal(new ushort[] { 0x0000, 0x0981, 0xFFFF }, r.KeyboardZones[1].Line.Level);
            Assert.Equal(350, r.KeyboardZones[1].Line.DebounceValue);
            Assert.Equal(123, r.SntpPort);
            Assert.Equal(20, r.alarms_amount);
            // An on time of 601 is reset to 0, while a delay of 600 is kept.
            Assert.Equal(0, r.PmOnTout[1]);
            Assert.Equal(600, r.PmOnDelayTout[0]);
            Assert.Equal(0, r.crowWrlsSensors[4].type);
            // A sensor with an invalid type gets type 0 and the settings word 0x2010, the same
            // word a receiver change writes into every sensor in the rule tests.
            Assert.Equal(0x2010u, r.crowWrlsSensors[4].settings);
            Assert.Equal(1, r.DisableSurGardTime);
            Assert.Equal(0, ProxyOf(loaded).AdditionalConfiguration.GroupPass.strUser[3].group_mask);
        }

        [Fact]
        public void Loading_KeepsTheCurrentSmsTextsAndRadioOutputsWhereTheImageHasNone()
        {
            var target = new Lun25m2DeviceViewModel();
            var current = ProxyOf(target).Configuration;
            // BigEndianUnicode takes two bytes per character, so the seven letters fill 14 bytes
            // of the target's message 5; the source leaves message 5 as in a new configuration.
            var text = Encoding.BigEndianUnicode.GetBytes("Тревога");
            Array.Copy(text, current.SmsMessage[5].txt, text.Length);
            current.WrlsOuts[2].OnTout = 77;

            var sourceDevice = new Lun25m2DeviceViewModel();
            var source = ProxyOf(sourceDevice);
            Array.Copy(Encoding.BigEndianUnicode.GetBytes("Пожар"), source.Configuration.SmsMessage[6].txt, 10);
            // Every one of the 13 radio outputs gets 0xFFFF for both times, which the load takes
            // as an image with no radio outputs.
            for (int i = 0; i < 13; i++)
            {
                source.Configuration.WrlsOuts[i].OnDelayTout = 0xFFFF;
                source.Configuration.WrlsOuts[i].OnTout = 0xFFFF;
            }
            target.LoadFromConfigurationDto(sourceDevice.Configurations());
            var r = ProxyOf(target).Configuration;

            Assert.Equal("Тревога", Encoding.BigEndianUnicode.GetString(r.SmsMessage[5].txt, 0, text.Length));
            Assert.Equal("Пожар", Encoding.BigEndianUnicode.GetString(r.SmsMessage[6].txt, 0, 10));
            // The target's own on time of 77 survives, yet the disabled mask becomes 0xFFFF, so
            // the outputs are marked off while their values stay.
            Assert.Equal(77, r.WrlsOuts[2].OnTout);
            Assert.Equal(0xFFFF, r.WirelessOutDisabledMask);

            // 12 blank outputs or fewer are taken as read
            for (int i = 0; i < 13; i++) source.Configuration.WrlsOuts[i].OnTout = (ushort)(i == 0 ? 5 : 0xFFFF);
            target.LoadFromConfigurationDto(sourceDevice.Configurations());
            Assert.Equal(5, ProxyOf(target).Configuration.WrlsOuts[0].OnTout);
        }

        [Fact]
        public void LoadFromConfigurationDto_Throws_WhenAnImageIsMissing()
        {
            // Only the first image is passed; loading needs the full set and throws
            // ArgumentException rather than loading part of it.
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

            var edited = new Lun25m2DeviceViewModel();
            ProxyOf(edited).Configuration.Ftp.ServerName = "file.example";
            // With ReloadConfig the file's values go into the configuration, but the original
            // stays what the earlier load read. The page made before both loads therefore shows
            // the new name and flags it as changed, so loading updates the proxy that page holds.
            device.LoadFromConfigurationDto(edited.Configurations(), LocalOperation.ReloadConfig);

            Assert.Equal("file.example", ftp.ServerName);
            Assert.True(ftp.IsChangedServerName);
        }

        [Fact]
        public void LoadFromKeysConfigurationDto_ReadsTheUserTableIntoGroupPasswords()
        {
            var sourceDevice = new Lun25m2DeviceViewModel();
            var source = ProxyOf(sourceDevice);
            source.AdditionalConfiguration.GroupPass.strUser[12].key = 0xA1B2C3D4;
            source.AdditionalConfiguration.GroupPass.AdminPassword[1] = 4321;
            var device = new Lun25m2DeviceViewModel();

            device.LoadFromKeysConfigurationDto(sourceDevice.Configurations());

            var keys = (AdditionalLun25m2Configuration)device.ConfigurationGroupPasswords;
            Assert.Equal(0xA1B2C3D4u, keys.GroupPass.strUser[12].key);
            Assert.Equal(4321u, keys.GroupPass.AdminPassword[1]);
        }

        [Fact]
        public void ReadKeyAndImei_GoThroughTheMonitorOfTheDevice()
        {
            var panel = AlarmPanel.Lun11(DeviceType.Lun25M2);
            panel.Key = 0x00C0FFEE;
            panel.Imei = "356938035643809";
            using (var monitor = UsbDeviceMonitorTests.Connect(panel, new List<string>()))
            {
                var device = new Lun25m2DeviceViewModel { Monitor = monitor };
                // Category 2 holds the keys page and category 6 the PCN page; the casts throw if
                // that order changes.
                var keys = (KeysPasswordsViewModel)device.Categories[2].CategoryViewModel;
                var pcn = (PCNViewModel)device.Categories[6].CategoryViewModel;

                keys.LineNum = 3;
                keys.ReadKey.Command.Execute(null);

                var users = ProxyOf(device).AdditionalConfiguration.GroupPass.strUser;
                // The key can arrive after Execute returns, so the test polls up to 100 times 50
                // ms, five seconds, before asserting. The IMEI is asserted right after its command
                // without waiting.
                for (int i = 0; i < 100 && users[3].key != 0x00C0FFEEu; i++) System.Threading.Thread.Sleep(50);
                pcn.ReadImeiCommand.Execute(null);
                Assert.Equal(0x00C0FFEEu, users[3].key);
                Assert.Equal("356938035643809", pcn.Imei);
            }
        }
    }
}
