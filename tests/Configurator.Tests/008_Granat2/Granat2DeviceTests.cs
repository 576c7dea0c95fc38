using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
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
        public void DefaultConfiguration_PacksIntoItsFlashRegions_AndLoadsBackWithAPageChange()
        {
            var device = new Granat2DeviceViewModel(new TestRequestService());
            var groups = (GroupsViewModel)device.Categories[0].CategoryViewModel;
            groups.Groups[4].EntryDelay = 45;

            var blocks = device.Configurations().ToList();

            Assert.Equal(DeviceType.Granat2, device.Id);
            Assert.Equal(new[] { 0, 65536 }, blocks.Select(b => b.BaseAddress));
            Assert.Equal(Marshal.SizeOf(typeof(Granat2Configuration)), blocks[0].Length);
            Assert.True(blocks[0].BaseAddress + blocks[0].Length <= blocks[1].BaseAddress, "main block overlaps the params block");
            Assert.Equal(Marshal.SizeOf(typeof(AdditionalGranat2Configuration)), blocks[1].Length);

            var loaded = new Granat2DeviceViewModel(new TestRequestService());
            loaded.LoadFromConfigurationDto(blocks);
            var reloaded = loaded.Configurations().ToList();

            Assert.Equal(blocks[0].Buffer, reloaded[0].Buffer);
            Assert.Equal(blocks[1].Buffer, reloaded[1].Buffer);
            var proxy = (Granat2ConfigurationProxy)loaded.Configuration;
            Assert.Equal(45u, proxy.Configuration.Groups[4].EntryTimeout);
            Assert.Equal(0xFF, proxy.Configuration.Res00);
            Assert.Equal(0xFFFFFFFFu, proxy.Configuration.Equipment[127].w_id);
            Assert.Equal(0xFF, proxy.Configuration.EquipmentExtra[0].KeyfobButons[3].out_num);
        }

        [Fact]
        public void ShippedDefaultsFile_PassesTheProgramsHashCheck_AndIsTheDefaultConfiguration()
        {
            var path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Defaults", "GTPanelDefault.xlf");
            var doc = new System.Xml.XmlDocument();
            doc.Load(path);
            var md5Node = doc.SelectSingleNode("//md5Hash");
            var fromFile = md5Node.InnerText;
            md5Node.ParentNode.RemoveChild(md5Node);

            Granat2ConfigurationProxy settings;
            using (var stream = File.OpenRead(path))
                settings = (Granat2ConfigurationProxy)new XmlSerializer(typeof(Granat2ConfigurationProxy)).Deserialize(stream);
            var device = new Granat2DeviceViewModel(settings, new TestConnectedDevice(), new TestRequestService());

            Assert.Equal(Md5(Sha256(doc.OuterXml)), fromFile);
            Assert.Equal(new Granat2DeviceViewModel(new TestRequestService()).Configurations().Select(b => b.Buffer),
                device.Configurations().Select(b => b.Buffer));
        }

        // MainWindowViewModel.OpenConfiguration: doc.OuterXml.ToSHA256Hash().ToMD5Hash() (ASCII, lower-case hex)
        private static string Sha256(string s) => Hex(System.Security.Cryptography.SHA256.Create().ComputeHash(System.Text.Encoding.ASCII.GetBytes(s)));
        private static string Md5(string s) => Hex(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.ASCII.GetBytes(s)));
        private static string Hex(byte[] data) => string.Concat(data.Select(b => b.ToString("x2")));

        [Fact]
        public void LoadFromFile_ReadsTheBlocksWithoutConnectedDevice_AndRejectsASingleBlock()
        {
            var source = new Granat2DeviceViewModel(new TestRequestService());
            ((Granat2ConfigurationProxy)source.Configuration).Configuration.Wifi.APN = "home";
            var blocks = source.Configurations().ToList();
            var target = new Granat2DeviceViewModel(new TestRequestService());

            target.LoadFromConfigurationDto(blocks, LocalOperation.OC_LOAD_FILE);

            Assert.Equal("home", ((Granat2ConfigurationProxy)target.Configuration).Configuration.Wifi.APN);
            Assert.Throws<System.ArgumentException>(() => target.LoadFromConfigurationDto(blocks.Take(1)));
        }
    }
}
