using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Stubs.StandInPanel;
using usbdevice;
using Xunit;

namespace Configurator.Tests.Program
{
    /// <summary>
    /// The path MainWindowViewModel takes when a panel is plugged in (LoadDeviceUI: the plugin whose Id is the
    /// connected device's, a fresh instance, the USB monitor) and when it writes and reads (USBDoWork: each
    /// configuration block by its address); the main window itself needs WPF, which Mono lacks.
    /// </summary>
    public class UsbWorkspaceTests
    {
        [Fact]
        public void ConnectedPanel_GetsTheWorkspaceOfItsPluginWhichWritesAndReadsItsConfiguration()
        {
            PluginDomain.Run(() =>
            {
                // a LUN-11 mod. 5 on the USB HID bus: 512 KB of flash (its configuration lives at 0x0805B000)
                var panel = new AlarmPanel(AlarmPanel.Lun11ProductId, DeviceType.Lun11M5, DeviceType.Lun11M5);
                panel.AddMemory(0x08000000, 512 * 1024);
                var bus = new PanelDeviceList();
                bus.Plug(panel);
                var devices = new NorbeRex.DevicesSystem.DevicesSystem(new AppEventBridge())
                    .LoadDevices(ProgramOutput.Devices, new global::Configurator.Services.RemoteReadKey.RequestService()).ToList();
                using (var monitor = new USBDeviceMonitor(AlarmPanel.UsbVendorId, new[] { 22352, 22353, 22354, 22355 }, 20, false, "en-US") { Devices = bus })
                {
                    var connected = new ManualResetEventSlim();
                    var events = new List<string>();
                    monitor.OnConnected += (s, e) => connected.Set();
                    // the main window's handlers (the monitor raises these without checking for subscribers)
                    monitor.OnCorrectDevice += (s, e) => events.Add("correct");
                    monitor.OnWrongDevice += (s, e) => events.Add("wrong device");
                    monitor.OnWrongCapatibility += (s, e) => events.Add("wrong capatibility");
                    monitor.Start();
                    Assert.True(connected.Wait(5000));

                    var plugin = devices.Single(d => d.Id == monitor.GetDeviceInfo().AppDeviceId);
                    var workspace = (global::Configurator.CommonViewModel.ConfigurationViewModel)System.Activator.CreateInstance(plugin.GetType());
                    workspace.Monitor = monitor;

                    // the main block (page-aligned at 0x0805B000) as WriteMainConfig writes it and Read reads it back
                    var written = workspace.Configurations().First();
                    monitor.Write(written.BaseAddress, written.Buffer, p => { }, 1024, workspace.Id, written.TypeConfig);
                    var read = workspace.Configurations().ToList();
                    read[0].Buffer = monitor.Read(read[0].BaseAddress, read[0].Length, p => { }, workspace.Id, read[0].TypeConfig);
                    workspace.LoadFromConfigurationDto(read);

                    Assert.Equal(written.Buffer, read[0].Buffer);
                    Assert.Equal(written.Buffer, panel.Peek(written.BaseAddress, written.Length));
                    Assert.Equal(DeviceType.Lun11M5, workspace.Id);
                    Assert.DoesNotContain("wrong device", events);
                }
            });
        }
    }
}
