/*
 * Packs the LUN-23 proxy's two structs to bytes and back, serializes the result with XmlSerializer
 * and reads it back. Every byte is then compared with the edited proxy, and the shipped
 * Defaults/Lun23Default.xlf is compared with a new proxy. The edits come through two page view
 * models and one direct struct write, so the check covers page setters, packing and XML together.
 */
using System.IO;
using System.Xml.Serialization;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.ViewModel;
using NorbeRex.SharedResources;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Lun23
{
    [Collection("Lun23 pages")]
    public class Lun23ConfigurationImageTests
    {
        /// <summary>
        /// The proxy's two structs packed to bytes and back, written as an .xlf and reopened: every value survives,
        /// and the shipped default file is the proxy's own default configuration.
        /// </summary>
        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsBlocksAndAnXlfFile()
        {
            var proxy = new Lun23ConfigurationProxy();
            // The first place keeps SIM1, code 0; SIM2 second and an unused third place give
            // ChannelPrior {0, 1, 2}.
            new PCNViewModel(proxy, null) { PanelId = "1234", SecondChannelPriority = L.Pcn_SIM2, ThirdChannelPriority = L.Pcn_Dummy };
            // Zone 3 is kept at index 2; a fire zone is stored as type 0x05, and group 2 is stored
            // as 1.
            new ZoneViewModel(proxy, 3, false) { Type = L.ZoneFire, Group = 2 };
            // This value is written straight into the struct so that the additional block carries
            // data without going through a page.
            proxy.AdditionalConfiguration.KeyboardPass[1].UserPasswords[5] = 0x31323334;

            var unpacked = new Lun23ConfigurationProxy
            {
                Configuration = proxy.Configuration.StructToByteArray().ByteArrayToStruct<Lun23Configuration>(),
                AdditionalConfiguration = proxy.AdditionalConfiguration.StructToByteArray().MyByteArrayToStruct<AdditionalLun23Configuration>()
            };
            var serializer = new XmlSerializer(typeof(Lun23ConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, unpacked);
            var reopened = (Lun23ConfigurationProxy)serializer.Deserialize(new StringReader(xlf.ToString()));
            Lun23ConfigurationProxy shipped;
            // The file is read from Defaults under the base directory, so it must sit beside the
            // test binaries.
            using (var file = File.OpenRead(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Defaults", "Lun23Default.xlf")))
                shipped = (Lun23ConfigurationProxy)serializer.Deserialize(file);

            Assert.Equal(proxy.Configuration.StructToByteArray(), reopened.Configuration.StructToByteArray());
            Assert.Equal(proxy.AdditionalConfiguration.StructToByteArray(), reopened.AdditionalConfiguration.StructToByteArray());
            // A page built on the reopened proxy must show the object number again.
            Assert.Equal("1234", new PCNViewModel(reopened, null).PanelId);
            Assert.Equal(new byte[] { 0, 1, 2 }, reopened.Configuration.ChannelPrior);
            Assert.Equal(0x05, reopened.Configuration.Zones[2].ZoneType);
            Assert.Equal(1, reopened.Configuration.Zones[2].Group);
            Assert.Equal(0x31323334u, reopened.AdditionalConfiguration.KeyboardPass[1].UserPasswords[5]);
            Assert.Equal(new Lun23ConfigurationProxy().Configuration.StructToByteArray(), shipped.Configuration.StructToByteArray());
            Assert.Equal(new Lun23ConfigurationProxy().AdditionalConfiguration.StructToByteArray(), shipped.AdditionalConfiguration.StructToByteArray());
        }
    }
}
