/*
 * Checks that a LUN-11 configuration survives three steps: packing its two structs to bytes and
 * back, XML serialization, and deserialization. It also checks that the shipped Lun11Default.xlf
 * deserializes to the same bytes as a newly constructed proxy. Every comparison is made on the
 * packed byte images, so any field lost in a step fails the test. The class shares the "Lun11
 * pages" collection with the page tests, so xUnit runs them one after another rather than in
 * parallel.
 */
using System.IO;
using System.Xml.Serialization;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.SharedResources;
using Xunit;

namespace Configurator.Tests.Lun11
{
    [Collection("Lun11 pages")]
    public class Lun11ConfigurationImageTests
    {
        /// <summary>
        /// The proxy's two structs packed to bytes and back, written as an .xlf and reopened: every value survives,
        /// and the shipped default file is the proxy's own default configuration.
        /// </summary>
        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsBlocksAndAnXlfFile()
        {
            var proxy = new Lun11ConfigurationProxy();
            // The view model is built only for its setters, which write into the proxy. Zone 9
            // lands in Zones[8], and group 3 is stored as 2.
            new ZoneViewModel(proxy, 9) { Type = Languages.Language.ZoneFire, Group = 3 };
            proxy.AdditionalConfiguration.GroupPasswords[2].AdminPassword = 0x1234;

            // The structs go through ByteArrayToStruct before serialization, so the struct byte
            // conversion is tested along with the XML.
            var unpacked = new Lun11ConfigurationProxy
            {
                Configuration = proxy.Configuration.StructToByteArray().ByteArrayToStruct<Lun11Configuration>(),
                AdditionalConfiguration = proxy.AdditionalConfiguration.StructToByteArray().ByteArrayToStruct<AdditionalLun11Configuration>()
            };
            // The serialized text is kept in memory, so only the shipped default is read from
            // disk.
            var serializer = new XmlSerializer(typeof(Lun11ConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, unpacked);
            var reopened = (Lun11ConfigurationProxy)serializer.Deserialize(new StringReader(xlf.ToString()));
            Lun11ConfigurationProxy shipped;
            // The default file is read from the Defaults folder under the test run's base
            // directory.
            using (var file = File.OpenRead(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Defaults", "Lun11Default.xlf")))
                shipped = (Lun11ConfigurationProxy)serializer.Deserialize(file);

            Assert.Equal(proxy.Configuration.StructToByteArray(), reopened.Configuration.StructToByteArray());
            Assert.Equal(proxy.AdditionalConfiguration.StructToByteArray(), reopened.AdditionalConfiguration.StructToByteArray());
            Assert.Equal((byte)ZoneType.Fire, reopened.Configuration.Zones[8].ZoneType);
            Assert.Equal(2, reopened.Configuration.Zones[8].Group);
            Assert.Equal(0x1234, reopened.AdditionalConfiguration.GroupPasswords[2].AdminPassword);
            Assert.Equal(new Lun11ConfigurationProxy().Configuration.StructToByteArray(), shipped.Configuration.StructToByteArray());
            Assert.Equal(new Lun11ConfigurationProxy().AdditionalConfiguration.StructToByteArray(), shipped.AdditionalConfiguration.StructToByteArray());
        }
    }
}
