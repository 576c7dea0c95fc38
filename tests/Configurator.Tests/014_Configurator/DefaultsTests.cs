using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Configurator.Core.Extensions;
using NorbeRex.CommonLib.Services;
using Xunit;

namespace Configurator.Tests.Program
{
    public class DefaultsTests
    {
        /// <summary>
        /// What MainWindowViewModel.OpenConfiguration does with Defaults\&lt;DefaultFileName&gt; (load defaults, new
        /// configuration, a device connecting): the XML of the device's configuration proxy, signed with
        /// &lt;md5Hash&gt; = MD5(SHA256(the document without that node)); an unsigned file is refused as an old version.
        /// </summary>
        [Fact]
        public void LoadDefaults_EachDevicesDefaultFileOpensAndPassesTheSignatureCheck()
        {
            PluginDomain.Run(() =>
            {
                var devices = new NorbeRex.DevicesSystem.DevicesSystem(new AppEventBridge())
                    .LoadDevices(ProgramOutput.Devices, new global::Configurator.Services.RemoteReadKey.RequestService())
                    .ToList();
                Assert.NotEmpty(devices);
                foreach (var device in devices)
                {
                    using (var stream = File.OpenRead(Path.Combine(ProgramOutput.Defaults, device.DefaultFileName)))
                        Assert.IsType(device.Configuration.GetType(), new XmlSerializer(device.Configuration.GetType()).Deserialize(stream));
                }
            });

            // the default file of each of the 14 device families, also of those whose device view model needs WPF
            var files = Directory.GetFiles(ProgramOutput.Defaults, "*Default.xlf");
            Assert.Equal(14, files.Length);
            foreach (var file in files)
            {
                var doc = new XmlDocument();
                doc.Load(file);
                var md5 = doc.SelectSingleNode("//md5Hash");
                Assert.True(md5 != null, "no <md5Hash>: " + file);
                md5.ParentNode.RemoveChild(md5);
                Assert.True(md5.InnerText == doc.OuterXml.ToSHA256Hash().ToMD5Hash(), file);
            }
        }
    }
}
