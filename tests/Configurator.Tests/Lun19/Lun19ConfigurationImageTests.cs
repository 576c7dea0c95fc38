/*
 * Round-trips the LUN-19 configuration through USB transfer and XML. A proxy edited through two
 * pages is written through USBDeviceMonitor to a panel plugged into a PanelDeviceList, read back,
 * unpacked into both structs, serialized with XmlSerializer and deserialized again. The reopened
 * bytes must equal those of the edited proxy. The shipped Defaults/Lun19Default.xlf must equal the
 * defaults of a new proxy.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Configurator.Lun19.Model;
using NorbeRex.Lun19.Model;
using NorbeRex.Lun19.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using Stubs.StandInPanel;
using usbdevice;
using Xunit;

namespace Configurator.Tests.Lun19
{
    [Collection("Lun19 pages")]
    public class Lun19ConfigurationImageTests
    {
        /// <summary>
        /// These product ids are handed to the monitor together with AlarmPanel.UsbVendorId.
        /// </summary>
        private static readonly int[] ProductIds = { 22352, 22353, 22354, 22355 };

        /// <summary>
        /// The proxy's two structs written to the stand-in panel through USBDeviceMonitor, read back, unpacked, written
        /// as an .xlf and reopened: every value survives, and the shipped default file is the proxy's own default.
        /// </summary>
        [Fact]
        public void DefaultConfiguration_WrittenToThePanelReadBackAndReopenedAsAnXlfFile()
        {
            var proxy = new Lun19ConfigurationProxy();
            // The pages are built only to run their setters, which write into the proxy, so the
            // page objects themselves are dropped.
            new UserConfigViewModel(new VariablesGglobal(), proxy, 4) { Password = "1234" };
            new GroupsViewModel(proxy).Groups[1].EntryDelay = 45;
            var panel = AlarmPanel.Lun19(DeviceType.Lun19);
            var bus = new PanelDeviceList();
            bus.Plug(panel);

            byte[] main, users;
            // The monitor is pointed at the bus that holds the panel, and the using block disposes
            // the monitor once the transfer ends.
            using (var monitor = new USBDeviceMonitor(AlarmPanel.UsbVendorId, ProductIds, 20, false, "en-US") { Devices = bus })
            {
                var connected = new ManualResetEventSlim();
                monitor.OnConnected += (s, e) => connected.Set();
                monitor.Start();
                // The test waits up to 5 seconds for OnConnected before any Write, and Assert.True
                // fails the test if no connection is reported in that time.
                Assert.True(connected.Wait(5000));
                monitor.Write(0, proxy.Configuration.StructToByteArray(), p => { }, 128, DeviceType.Lun19, TypeConfigEnum.MainConfig);
                monitor.Write(0, proxy.AdditionalConfiguration.StructToByteArray(), p => { }, 128, DeviceType.Lun19, TypeConfigEnum.AddictConfig);
                // The main configuration is read with a length of 0, while the passwords read
                // passes the size of the packed additional struct.
                main = monitor.Read(0, 0, p => { }, DeviceType.Lun19, TypeConfigEnum.Configuration);
                users = monitor.Read(0, proxy.AdditionalConfiguration.StructToByteArray().Length, p => { }, DeviceType.Lun19, TypeConfigEnum.Passwords);
            }
            var unpacked = new Lun19ConfigurationProxy
            {
                Configuration = main.ByteArrayToStruct<Lun19Configuration>(),
                AdditionalConfiguration = users.ByteArrayToStruct<Lun19AdditionalConfiguration>()
            };
            var serializer = new XmlSerializer(typeof(Lun19ConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, unpacked);
            var reopened = (Lun19ConfigurationProxy)serializer.Deserialize(new StringReader(xlf.ToString()));
            Lun19ConfigurationProxy shipped;
            // The default file is opened from the Defaults folder under the test's base directory,
            // so it must be copied to the build output.
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", "Lun19Default.xlf")))
                shipped = (Lun19ConfigurationProxy)serializer.Deserialize(file);

            // Comparing the packed bytes instead of the objects checks every field of both structs
            // at once.
            Assert.Equal(proxy.Configuration.StructToByteArray(), reopened.Configuration.StructToByteArray());
            Assert.Equal(proxy.AdditionalConfiguration.StructToByteArray(), reopened.AdditionalConfiguration.StructToByteArray());
            Assert.Equal("1234", new UserConfigViewModel(new VariablesGglobal(), reopened, 4).Password);
            // The page's EntryDelay of 45 is expected in EntryTimeout of group index 1.
            Assert.Equal(45, reopened.Configuration.Groups[1].EntryTimeout);
            Assert.Equal(new Lun19ConfigurationProxy().Configuration.StructToByteArray(), shipped.Configuration.StructToByteArray());
            Assert.Equal(new Lun19ConfigurationProxy().AdditionalConfiguration.StructToByteArray(), shipped.AdditionalConfiguration.StructToByteArray());
        }
    }
}
