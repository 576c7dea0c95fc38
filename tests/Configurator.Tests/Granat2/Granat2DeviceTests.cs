/*
 * Checks the GT Panel device view model's packing against itself, against an .xlf file and against
 * the shipped default. Configurations packs the proxy into two blocks, and
 * LoadFromConfigurationDto unpacks them into another instance. XmlSerializer over
 * Granat2ConfigurationProxy stands for saving and reopening a file, and the reopened instance must
 * pack to the same bytes.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.Model;
using Configurator.Services.RemoteReadKey;
using NorbeRex.Granat2.Model;
using NorbeRex.Granat2.ViewModel;
using NorbeRex.SharedResources.Enums;
using Xunit;

namespace Configurator.Tests.Granat2
{
    /// <summary>
    /// The GT Panel device view model as the program joins it: created by DevicesSystem with (IRequestService),
    /// created on file open with (proxy, connected device, IRequestService), packing and unpacking its two blocks.
    /// </summary>
    public class Granat2DeviceTests
    {
        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsBlocksAndAnXlfFile_AsTheShippedDefault()
        {
            // A single non-default value, an entry delay of 45 on the fifth group, makes the round
            // trip carry a change and not only defaults.
            var device = new Granat2DeviceViewModel(new RequestService());
            ((GroupsViewModel)device.Categories[0].CategoryViewModel).Groups[4].EntryDelay = 45;
            var blocks = device.Configurations().ToList();

            var loaded = new Granat2DeviceViewModel(new RequestService());
            loaded.LoadFromConfigurationDto(blocks);
            var serializer = new XmlSerializer(typeof(Granat2ConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, loaded.Configuration);
            var reopened = new Granat2DeviceViewModel((Granat2ConfigurationProxy)serializer.Deserialize(new StringReader(xlf.ToString())),
                new LocalConnectedDevice(null), new RequestService());
            Granat2ConfigurationProxy shipped;
            // The shipped default is read from the Defaults folder beside the test assembly, under
            // the device's DefaultFileName; the last assert demands that it packs byte for byte
            // like a freshly built instance.
            using (var stream = File.OpenRead(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName)))
                shipped = (Granat2ConfigurationProxy)serializer.Deserialize(stream);

            // The configuration packs into exactly two blocks, at base addresses 0 and 65536
            // (0x10000).
            Assert.Equal(new[] { 0, 65536 }, blocks.Select(b => b.BaseAddress));
            Assert.Equal(blocks.Select(b => b.Buffer), reopened.Configurations().Select(b => b.Buffer));
            // The page's EntryDelay is stored as the group's EntryTimeout, and it survives both
            // the block round trip and the XML round trip.
            Assert.Equal(45u, ((Granat2ConfigurationProxy)reopened.Configuration).Configuration.Groups[4].EntryTimeout);
            Assert.Equal(new Granat2DeviceViewModel(new RequestService()).Configurations().Select(b => b.Buffer),
                new Granat2DeviceViewModel(shipped, new LocalConnectedDevice(null), new RequestService()).Configurations().Select(b => b.Buffer));
        }

        [Fact]
        public void LoadFromFile_ReadsTheBlocksWithoutConnectedDevice_AndRejectsASingleBlock()
        {
            var source = new Granat2DeviceViewModel(new RequestService());
            ((Granat2ConfigurationProxy)source.Configuration).Configuration.Wifi.APN = "home";
            var blocks = source.Configurations().ToList();
            var target = new Granat2DeviceViewModel(new RequestService());

            // With OC_LOAD_FILE and no connected device passed, the blocks are still unpacked, so
            // the APN set on the source shows up on the target.
            target.LoadFromConfigurationDto(blocks, LocalOperation.OC_LOAD_FILE);

            Assert.Equal("home", ((Granat2ConfigurationProxy)target.Configuration).Configuration.Wifi.APN);
            // Loading only the first block throws ArgumentException, so a load needs both blocks.
            Assert.Throws<System.ArgumentException>(() => target.LoadFromConfigurationDto(blocks.Take(1)));
        }
    }
}
