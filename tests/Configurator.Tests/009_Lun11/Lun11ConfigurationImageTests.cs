using System.IO;
using System.Xml.Serialization;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using Xunit;

namespace Configurator.Tests.Lun11
{
    [Collection("Lun11 pages")]
    public class Lun11ConfigurationImageTests
    {
        [Fact]
        public void DefaultConfiguration_PacksIntoTheFlashRegionsItsAddressesLeave()
        {
            var proxy = new Lun11ConfigurationProxy();

            Assert.InRange(Lun11Image.Main(proxy).Length, 1, Lun11Image.AdditionalAddress - Lun11Image.MainAddress);
            Assert.InRange(Lun11Image.Additional(proxy).Length, 1, Lun11Image.FlashEnd - Lun11Image.AdditionalAddress);
        }

        [Fact]
        public void PackedImage_LoadsBackWithTheValueChangedThroughAPage()
        {
            var proxy = new Lun11ConfigurationProxy();
            new ZoneViewModel(proxy, 9) { Type = Languages.Language.ZoneFire, Group = 3 };
            proxy.AdditionalConfiguration.GroupPasswords[2].AdminPassword = 0x1234;
            proxy.Configuration.Sims[1].GPRS.Apn.Name = "internet";

            var loaded = Lun11Image.Load(Lun11Image.Main(proxy), Lun11Image.Additional(proxy));

            Assert.Equal(Lun11Image.Main(proxy), Lun11Image.Main(loaded));
            Assert.Equal(Lun11Image.Additional(proxy), Lun11Image.Additional(loaded));
            Assert.Equal((byte)ZoneType.Fire, loaded.Configuration.Zones[8].ZoneType);
            Assert.Equal(2, loaded.Configuration.Zones[8].Group);
            Assert.Equal(0x1234, loaded.AdditionalConfiguration.GroupPasswords[2].AdminPassword);
            Assert.Equal("internet", loaded.Configuration.Sims[1].GPRS.Apn.Name);
        }

        [Fact]
        public void LoadedImage_BecomesTheOriginalThatPagesCompareAgainst()
        {
            var proxy = new Lun11ConfigurationProxy();
            proxy.Configuration.Zones[0].Group = 4;
            var loaded = Lun11Image.Load(Lun11Image.Main(proxy), Lun11Image.Additional(proxy));
            var zone = new ZoneViewModel(loaded, 1);

            Assert.False(zone.IsChangedGroup);
            zone.Group = 7;
            Assert.True(zone.IsChangedGroup);
            Assert.Equal(5, zone.OriginalGroup);
        }

        [Fact]
        public void ProxyXml_RoundTripsAsAnXlfFile()
        {
            var proxy = new Lun11ConfigurationProxy { Version = "1.2.3", DeviceId = 5 };
            proxy.Configuration.Ftp.ServerName = "ftp.example";
            proxy.Configuration.Lancom.IPAddres = new byte[] { 192, 168, 1, 10 };
            var serializer = new XmlSerializer(typeof(Lun11ConfigurationProxy));

            var text = new StringWriter();
            serializer.Serialize(text, proxy);
            var loaded = (Lun11ConfigurationProxy)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal("1.2.3", loaded.Version);
            Assert.Equal(Lun11Image.Main(proxy), Lun11Image.Main(loaded));
            Assert.Equal(Lun11Image.Additional(proxy), Lun11Image.Additional(loaded));
        }

        [Fact]
        public void ShippedDefaultFile_IsTheProxysOwnDefaultConfiguration()
        {
            var path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory,
                "Defaults", "Lun11Default.xlf");
            Lun11ConfigurationProxy loaded;
            using (var file = File.OpenRead(path))
                loaded = (Lun11ConfigurationProxy)new XmlSerializer(typeof(Lun11ConfigurationProxy)).Deserialize(file);

            var proxy = new Lun11ConfigurationProxy();
            Assert.Equal(Lun11Image.Main(proxy), Lun11Image.Main(loaded));
            Assert.Equal(Lun11Image.Additional(proxy), Lun11Image.Additional(loaded));
        }
    }
}
