using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.ViewModel;
using Xunit;
using L = Languages.Language;

namespace Configurator.Tests.Lun23
{
    [Collection("Lun23 pages")]
    public class Lun23ConfigurationImageTests
    {
        [Fact]
        public void DefaultConfiguration_PacksIntoTheFlashRegionsItsAddressesLeave()
        {
            var proxy = new Lun23ConfigurationProxy();

            Assert.InRange(Lun23Image.Main(proxy).Length, 1, Lun23Image.AdditionalAddress - Lun23Image.MainAddress);
            Assert.InRange(Lun23Image.Additional(proxy).Length, 1, Lun23Image.AdditionalEnd - Lun23Image.AdditionalAddress);
            // ProcessingLoadFromConfiguration reads the PCN domain names of an erased panel at 0x5C2, 0x5E2, 0x602
            Assert.Equal(0x5C2, (int)Marshal.OffsetOf(typeof(Lun23Configuration), "GsmSockets"));
            Assert.Equal(0x20, Marshal.SizeOf(typeof(DomainNameConfig)));
        }

        [Fact]
        public void PackedImage_LoadsBackWithTheValuesChangedThroughPages()
        {
            var proxy = new Lun23ConfigurationProxy();
            var pcn = new PCNViewModel(proxy, null) { PanelId = "1234", SecondChannelPriority = L.Pcn_SIM2, ThirdChannelPriority = L.Pcn_Dummy };
            new ZoneViewModel(proxy, 3, false) { Type = L.ZoneFire, Group = 2 };
            proxy.AdditionalConfiguration.KeyboardPass[1].UserPasswords[5] = 0x31323334;
            proxy.Configuration.GsmSockets[1].PCNDomainName[0].IP = "pcn.example".PadRight(32, '\0').ToCharArray();

            var loaded = Lun23Image.Load(Lun23Image.Main(proxy), Lun23Image.Additional(proxy));

            Assert.Equal(Lun23Image.Main(proxy), Lun23Image.Main(loaded));
            Assert.Equal(Lun23Image.Additional(proxy), Lun23Image.Additional(loaded));
            var loadedPcn = new PCNViewModel(loaded, null);
            Assert.Equal("1234", loadedPcn.PanelId);
            Assert.Equal(new byte[] { 0, 1, 2 }, loaded.Configuration.ChannelPrior);
            Assert.Equal(0x05, loaded.Configuration.Zones[2].ZoneType);
            Assert.Equal(1, loaded.Configuration.Zones[2].Group);
            Assert.Equal(0x31323334u, loaded.AdditionalConfiguration.KeyboardPass[1].UserPasswords[5]);
            Assert.Equal("pcn.example", new string(loaded.Configuration.GsmSockets[1].PCNDomainName[0].IP).TrimEnd('\0'));
            Assert.True(pcn.IsChangedPanelId);        // against the snapshot taken when the page opened
            Assert.False(loadedPcn.IsChangedPanelId); // loading makes the read values the original
        }

        [Fact]
        public void ProxyXml_RoundTripsAsAnXlfFile()
        {
            var proxy = new Lun23ConfigurationProxy { Version = "2.0.1", DeviceId = 23 };
            proxy.Configuration.Ftp.ServerName = "ftp.example";
            proxy.Configuration.zone_name[4].Text = "Hall";
            var serializer = new XmlSerializer(typeof(Lun23ConfigurationProxy));

            var text = new StringWriter();
            serializer.Serialize(text, proxy);
            var loaded = (Lun23ConfigurationProxy)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal("2.0.1", loaded.Version);
            Assert.Equal(Lun23Image.Main(proxy), Lun23Image.Main(loaded));
            Assert.Equal(Lun23Image.Additional(proxy), Lun23Image.Additional(loaded));
        }

        [Fact]
        public void ShippedDefaultFile_IsTheProxysOwnDefaultConfiguration()
        {
            var path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Defaults", "Lun23Default.xlf");
            Lun23ConfigurationProxy loaded;
            using (var file = File.OpenRead(path))
                loaded = (Lun23ConfigurationProxy)new XmlSerializer(typeof(Lun23ConfigurationProxy)).Deserialize(file);

            var proxy = new Lun23ConfigurationProxy();
            Assert.Equal(Lun23Image.Main(proxy), Lun23Image.Main(loaded));
            Assert.Equal(Lun23Image.Additional(proxy), Lun23Image.Additional(loaded));
        }
    }
}
