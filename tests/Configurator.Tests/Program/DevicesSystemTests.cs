using System.IO;
using System.Linq;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources.Enums;
using Xunit;

namespace Configurator.Tests.Program
{
    public class DevicesSystemTests
    {
        [Fact]
        public void LoadDevices_FindsTheDeviceFamiliesTheProgramBuildPutInDevices()
        {
            PluginDomain.Run(() =>
            {
                var system = new NorbeRex.DevicesSystem.DevicesSystem(new AppEventBridge());

                var devices = system.LoadDevices(ProgramOutput.Devices, new global::Configurator.Services.RemoteReadKey.RequestService()).ToList();

                // every family the program's build put in Devices\ whose device view model loads without WPF
                var loaded = new[] { DeviceType.Lun11M3, DeviceType.Lun25, DeviceType.Lun11M5, DeviceType.LunTK, DeviceType.Lun27C,
                                     DeviceType.Lun25M2, DeviceType.Lun29C, DeviceType.Lun11M9, DeviceType.Granat2 };
                Assert.Equal(loaded.Select(id => (int)id), devices.Select(d => (int)d.Id).OrderBy(id => id));
                Assert.Equal("Lun27CDefault.xlf", devices.Single(d => d.Id == DeviceType.Lun27C).DefaultFileName);
                // GT Panel is made with its (IRequestService) constructor: it refuses to exist without one
                Assert.DoesNotContain(new NorbeRex.DevicesSystem.DevicesSystem(new AppEventBridge()).LoadDevices(ProgramOutput.Devices, null),
                    d => d.Id == DeviceType.Granat2);
                // their templates are made by reflection: the main window makes one of the family's main view, in the UI
                // assembly deployed beside the device's own (assembly name + ".UI")
                Assert.All(devices, d => Assert.True(File.Exists(Path.Combine(ProgramOutput.Devices, d.GetType().Assembly.GetName().Name + ".UI.dll")), d.GetType().Name));
                // the others are reported, not thrown: their device view model has a WPF field (DataTemplate), and
                // GT-Link's scan meets its WPF view (StateWindowView), whose failure Mono passes on to the view model;
                // so are the UI assemblies, whose views are WPF types
                Assert.Equal(new[] { "Configurator.GtLink.dll", "Configurator.Lun11.dll", "Configurator.Lun11M.dll", "Configurator.Lun19.dll", "Configurator.Lun23.dll" },
                             system.Errors.Select(e => Path.GetFileName(e.Key)).Where(f => !f.EndsWith(".UI.dll")).Distinct().OrderBy(f => f));
            });
        }

        [Fact]
        public void LoadDevices_SkipsWhatIsNoDeviceAssembly()
        {
            var dir = Path.Combine(Path.GetTempPath(), "devices_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Broken.dll"), "not an assembly");
            var system = new NorbeRex.DevicesSystem.DevicesSystem(new AppEventBridge());

            Assert.Empty(system.LoadDevices(dir, null));
            Assert.Single(system.Errors);
            Assert.Empty(system.LoadDevices(Path.Combine(dir, "missing"), null));
        }
    }
}
