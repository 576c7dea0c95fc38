using System.IO;
using System.Xml.Serialization;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.ViewModel;
using NorbeRex.SharedResources;
using Xunit;

namespace Configurator.Tests.Lun11M
{
    [Collection("Lun11 pages")]
    public class Lun11MConfigurationImageTests
    {
        [Fact]
        public void DefaultConfiguration_PacksIntoTheFlashRegionsItsAddressesLeave()
        {
            var blocks = Lun11MImage.Configurations(new Lun11MConfigurationProxy());

            Assert.Equal(Lun11MImage.MainAddress, blocks[0].BaseAddress);
            Assert.InRange(blocks[0].Length, 1, Lun11MImage.AdditionalAddress - Lun11MImage.MainAddress);
            Assert.InRange(blocks[1].Length, 1, Lun11MImage.FlashEnd - Lun11MImage.AdditionalAddress);
            // the LUN-11M fields follow the LUN-11 layout instead of moving it
            Assert.True(blocks[0].Length > new Lun11ConfigurationProxy().Configuration.StructToByteArray().Length);
        }

        [Fact]
        public void PackedImage_LoadsBackWithTheValueChangedThroughAPage()
        {
            var proxy = new Lun11MConfigurationProxy();
            proxy.Clone(); // the snapshot stamps ConfiguratorCapatibility 0x05, as every load does
            var tk17 = new Lun11MTK17ViewModel(proxy, 1, null);
            tk17.FirstPCNOrlan = "0951234567";
            tk17.WaitPreDial = 7;
            proxy.Configuration.CrowVideoConfiguration[3].CameraSettings = 0x12345678;
            proxy.AdditionalConfiguration.GroupPasswords[2].AdminPassword = 0x1234;

            var blocks = Lun11MImage.Configurations(proxy);
            var loaded = Lun11MImage.Load(blocks);

            Assert.Equal(blocks[0].Buffer, Lun11MImage.Configurations(loaded)[0].Buffer);
            Assert.Equal(blocks[1].Buffer, Lun11MImage.Configurations(loaded)[1].Buffer);
            Assert.Equal("0951234567", loaded.Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial);
            Assert.Equal(7, loaded.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial);
            Assert.Equal(0x12345678u, loaded.Configuration.CrowVideoConfiguration[3].CameraSettings);
            Assert.Equal(0xFF, loaded.Configuration.QuickZoneDisable[15]);
            Assert.Equal(new ushort[] { 1590, 2461, 2588, 2800 }, loaded.Configuration.ExtendedFireLineLevels_EOL2NC);
            Assert.Equal(0x1234, loaded.AdditionalConfiguration.GroupPasswords[2].AdminPassword);
            Assert.Equal(0x05, loaded.Configuration.ConfiguratorCapatibility);
        }

        [Fact]
        public void LoadedImage_BecomesTheOriginalThatPagesCompareAgainst()
        {
            var proxy = new Lun11MConfigurationProxy();
            proxy.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial = 9;
            var loaded = Lun11MImage.Load(Lun11MImage.Configurations(proxy));
            var tk17 = new Lun11MTK17ViewModel(loaded, 1, null);

            Assert.False(tk17.IsChangedWaitPreDial);
            tk17.WaitPreDial = 3;
            Assert.True(tk17.IsChangedWaitPreDial);
            Assert.Equal(9, loaded.GetOriginalLunConfigurationProxy() is Lun11MConfigurationProxy original
                ? original.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial : -1);
        }

        [Fact]
        public void ProxyXml_RoundTripsThroughTheSerializersTheProgramUses()
        {
            var proxy = new Lun11MConfigurationProxy { Version = "2.0.1", DeviceId = 108 };
            proxy.Configuration.ritm_enable = 1;
            proxy.Configuration.WifiConfig.APN = "home-ap";
            // OpenConfiguration reads Lun11M (108) with the part types added; others with XmlSerializer(type)
            var serializers = new[]
            {
                new XmlSerializer(typeof(Lun11MConfigurationProxy)),
                new XmlSerializer(typeof(Lun11MConfigurationProxy), new[]
                {
                    typeof(Lun11MConfiguration), typeof(AdditionalLun11Configuration), typeof(GroupPasswords)
                })
            };

            foreach (var serializer in serializers)
            {
                var text = new StringWriter();
                serializer.Serialize(text, proxy);
                var loaded = (Lun11MConfigurationProxy)serializer.Deserialize(new StringReader(text.ToString()));

                Assert.Equal("2.0.1", loaded.Version);
                Assert.Equal(Lun11MImage.Configurations(proxy)[0].Buffer, Lun11MImage.Configurations(loaded)[0].Buffer);
                Assert.Equal(Lun11MImage.Configurations(proxy)[1].Buffer, Lun11MImage.Configurations(loaded)[1].Buffer);
            }
        }

        [Fact]
        public void ShippedDefaultFile_IsTheProxysOwnDefaultConfiguration()
        {
            var path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Defaults", "Lun11MDefault.xlf");
            Lun11MConfigurationProxy loaded;
            using (var file = File.OpenRead(path))
                loaded = (Lun11MConfigurationProxy)new XmlSerializer(typeof(Lun11MConfigurationProxy)).Deserialize(file);

            var proxy = new Lun11MConfigurationProxy();
            Assert.Equal(Lun11MImage.Configurations(proxy)[0].Buffer, Lun11MImage.Configurations(loaded)[0].Buffer);
            Assert.Equal(Lun11MImage.Configurations(proxy)[1].Buffer, Lun11MImage.Configurations(loaded)[1].Buffer);
        }
    }
}
