/*
 * Checks that a LUN-11M configuration survives both storage paths. Its two structs are packed to
 * bytes and unpacked with StructToByteArray and ByteArrayToStruct, then the rebuilt proxy goes
 * through XmlSerializer and back, and the byte images are compared with the starting proxy's. The
 * same serializer reads the default .xlf from the test output folder, which must match a freshly
 * built proxy.
 */
using System.IO;
using System.Xml.Serialization;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.ViewModel;
using NorbeRex.SharedResources;
using Xunit;

namespace Configurator.Tests.Lun11M
{
    /// <summary>
    /// Sharing the LUN-11 collection keeps this test from running in parallel with the page tests.
    /// </summary>
    [Collection("Lun11 pages")]
    public class Lun11MConfigurationImageTests
    {
        /// <summary>
        /// The proxy's two structs packed to bytes and back, written as an .xlf and reopened: every value survives,
        /// and the shipped default file is the proxy's own default configuration.
        /// </summary>
        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsBlocksAndAnXlfFile()
        {
            var proxy = new Lun11MConfigurationProxy();
            // A TK17 page edit and a direct password write give the round trip some values other
            // than the defaults to carry.
            var tk17 = new Lun11MTK17ViewModel(proxy, 1, null);
            tk17.FirstPCNOrlan = "0951234567";
            tk17.WaitPreDial = 7;
            proxy.AdditionalConfiguration.GroupPasswords[2].AdminPassword = 0x1234;

            var unpacked = new Lun11MConfigurationProxy
            {
                Configuration = proxy.Configuration.StructToByteArray().ByteArrayToStruct<Lun11MConfiguration>(),
                AdditionalConfiguration = proxy.AdditionalConfiguration.StructToByteArray().ByteArrayToStruct<AdditionalLun11Configuration>()
            };
            var serializer = new XmlSerializer(typeof(Lun11MConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, unpacked);
            var reopened = (Lun11MConfigurationProxy)serializer.Deserialize(new StringReader(xlf.ToString()));
            Lun11MConfigurationProxy shipped;
            // The path is built from the run's base directory, so the Defaults folder has to sit
            // next to the test assembly.
            using (var file = File.OpenRead(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Defaults", "Lun11MDefault.xlf")))
                shipped = (Lun11MConfigurationProxy)serializer.Deserialize(file);

            // Comparing whole byte images catches any field lost by packing or XML, not only the
            // three fields checked by name below.
            Assert.Equal(proxy.Configuration.StructToByteArray(), reopened.Configuration.StructToByteArray());
            Assert.Equal(proxy.AdditionalConfiguration.StructToByteArray(), reopened.AdditionalConfiguration.StructToByteArray());
            Assert.Equal("0951234567", reopened.Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial);
            Assert.Equal(7, reopened.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial);
            Assert.Equal(0x1234, reopened.AdditionalConfiguration.GroupPasswords[2].AdminPassword);
            Assert.Equal(new Lun11MConfigurationProxy().Configuration.StructToByteArray(), shipped.Configuration.StructToByteArray());
            Assert.Equal(new Lun11MConfigurationProxy().AdditionalConfiguration.StructToByteArray(), shipped.AdditionalConfiguration.StructToByteArray());
        }
    }
}
