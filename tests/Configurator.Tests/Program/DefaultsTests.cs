/*
 * Loads the built program's device plugins in a separate AppDomain and checks that each device's
 * default file in the Defaults folder deserialises, through XmlSerializer, into the same type as
 * that device's configuration.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using NorbeRex.CommonLib.Services;
using Xunit;

namespace Configurator.Tests.Program
{
    public class DefaultsTests
    {
        /// <summary>
        /// What MainWindowViewModel.OpenConfiguration does with Defaults\&lt;DefaultFileName&gt; (load defaults, new
        /// configuration, a device connecting): the XML of the device's configuration proxy.
        /// </summary>
        [Fact]
        public void LoadDefaults_EachDevicesDefaultFileOpensAsItsConfigurationProxy()
        {
            PluginDomain.Run(() =>
            {
                var devices = new NorbeRex.DevicesSystem.DevicesSystem(new AppEventBridge())
                    .LoadDevices(ProgramOutput.Devices, new global::Configurator.Services.RemoteReadKey.RequestService())
                    .ToList();
                // An empty list would let the loop below check nothing, so at least one device has
                // to load.
                Assert.NotEmpty(devices);
                foreach (var device in devices)
                {
                    // A device without a default file makes File.OpenRead throw, and that
                    // exception fails the test from inside the domain.
                    using (var stream = File.OpenRead(Path.Combine(ProgramOutput.Defaults, device.DefaultFileName)))
                        Assert.IsType(device.Configuration.GetType(), new XmlSerializer(device.Configuration.GetType()).Deserialize(stream));
                }
            });
        }
    }
}
