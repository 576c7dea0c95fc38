using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Configurator.Lun19.Model;
using NorbeRex.Lun19.Model;
using NorbeRex.Lun19.ViewModel;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Extensions;
using Stubs.StandInPanel;
using usbdevice;
using Xunit;

namespace Configurator.Tests.Lun19
{
    [Collection("Lun19 pages")]
    public class Lun19ConfigurationImageTests
    {
        private static readonly int[] ProductIds = { 22352, 22353, 22354, 22355 };

        private static USBDeviceMonitor Connect(AlarmPanel panel)
        {
            var bus = new PanelDeviceList();
            bus.Plug(panel);
            var monitor = new USBDeviceMonitor(AlarmPanel.UsbVendorId, ProductIds, 20, false, "en-US") { Devices = bus };
            var connected = new ManualResetEventSlim();
            monitor.OnConnected += (s, e) => connected.Set();
            monitor.Start();
            Assert.True(connected.Wait(5000));
            return monitor;
        }

        [Fact]
        public void DefaultConfiguration_WrittenToThePanelRegions_ReadsBackWithAPageChange()
        {
            var proxy = new Lun19ConfigurationProxy();
            new UserConfigViewModel(new VariablesGglobal(), proxy, 4) { Password = "1234" };
            new GroupsViewModel(proxy).Groups[1].EntryDelay = 45;
            var blocks = Lun19Image.Configurations(proxy);
            var panel = AlarmPanel.Lun19(DeviceType.Lun19);

            byte[] main, users;
            using (var monitor = Connect(panel))
            {
                foreach (var block in blocks)
                {
                    Assert.InRange(block.Buffer.Length, 1, (block.TypeConfig == TypeConfigEnum.MainConfig ? panel.Configuration : panel.Users).Capacity);
                    monitor.Write(block.BaseAddress, block.Buffer, p => { }, 128, DeviceType.Lun19, block.TypeConfig);
                }
                main = monitor.Read(0, 0, p => { }, DeviceType.Lun19, TypeConfigEnum.Configuration);
                users = monitor.Read(0, blocks[1].Buffer.Length, p => { }, DeviceType.Lun19, TypeConfigEnum.Passwords);
            }
            var loaded = Lun19Image.Load(main, users);

            Assert.Equal(blocks[0].Buffer, Lun19Image.Configurations(loaded)[0].Buffer);
            Assert.Equal(blocks[1].Buffer, Lun19Image.Configurations(loaded)[1].Buffer);
            Assert.Equal("1234", new UserConfigViewModel(new VariablesGglobal(), loaded, 4).Password);
            Assert.Equal(45, loaded.Configuration.Groups[1].EntryTimeout);
        }

        [Fact]
        public void MainBlock_HoldsThePcnDomainNamesWhereTheLoadCheckReadsThem()
        {
            // ProcessingLoadFromConfiguration treats bytes 3669, 3701, 3733, 3765 as the first bytes of the four PCN domain names
            // (GprsViewModel.FirstIP/SecondIP write them so, after an IPv4ValidationRule check that needs WPF)
            var proxy = new Lun19ConfigurationProxy();
            var names = new[] { "a.example", "b.example", "c.example", "d.example" };
            for (int i = 0; i < 4; i++)
                proxy.Configuration.GsmSockets[i / 2].PCNDomainName[i % 2].IP = names[i].ConvertStringToCharArray(32);

            var main = Lun19Image.Configurations(proxy)[0].Buffer;

            Assert.Equal(names,
                new[] { 3669, 3701, 3733, 3765 }.Select(i => Encoding.ASCII.GetString(main, i, 32).TrimEnd('\0')));
        }

        [Fact]
        public void ShortBlockFromOlderFirmware_LoadsWithTheMissingTailErased()
        {
            var proxy = new Lun19ConfigurationProxy();
            new ZoneViewModel(proxy, 31) { Group = 2 };
            var main = Lun19Image.Configurations(proxy)[0].Buffer.Take(3669).ToArray();

            var loaded = Lun19Image.Load(main, Lun19Image.Configurations(proxy)[1].Buffer);

            Assert.Equal(1, loaded.Configuration.Zones[30].Group);
            Assert.Equal(0xFFFFFFFFu, loaded.Configuration.WirelessSirens.wid[0]);
        }

        [Fact]
        public void ShippedDefaultFile_IsTheProxysOwnDefaultConfiguration()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", "Lun19Default.xlf");
            Lun19ConfigurationProxy loaded;
            using (var file = File.OpenRead(path))
                loaded = (Lun19ConfigurationProxy)new XmlSerializer(typeof(Lun19ConfigurationProxy)).Deserialize(file);

            var proxy = new Lun19ConfigurationProxy();
            Assert.Equal(Lun19Image.Configurations(proxy)[0].Buffer, Lun19Image.Configurations(loaded)[0].Buffer);
            Assert.Equal(Lun19Image.Configurations(proxy)[1].Buffer, Lun19Image.Configurations(loaded)[1].Buffer);
        }
    }
}
