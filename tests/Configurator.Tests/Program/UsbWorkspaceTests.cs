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
                // a LUN-27C on the USB HID bus: 512 KB of flash in 2 KB pages (its blocks live at 0x08071000 and 0x08079000)
                var panel = new AlarmPanel(AlarmPanel.Lun11ProductId, DeviceType.Lun27C, DeviceType.Lun27C);
                panel.AddMemory(0x08000000, 512 * 1024);
                panel.PageSize = 2048;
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

                    // Write, then Read, as USBDoWork runs them for a loaded family: every block at its address, 2 KB pages
                    var written = workspace.Configurations().ToList();
                    foreach (var x in written)
                        monitor.Write(x.BaseAddress, x.Buffer, p => { }, 2048, workspace.Id, x.TypeConfig);
                    var read = workspace.Configurations().ToList();
                    foreach (var x in read)
                        x.Buffer = monitor.Read(x.BaseAddress, x.Length, p => { }, workspace.Id, x.TypeConfig);
                    workspace.LoadFromConfigurationDto(read);

                    Assert.Equal(2, read.Count);
                    Assert.Equal(written.Select(x => x.Buffer), read.Select(x => x.Buffer));
                    Assert.Equal(written.Select(x => x.Buffer), written.Select(x => panel.Peek(x.BaseAddress, x.Length)));
                    Assert.Equal(DeviceType.Lun27C, workspace.Id);
                    Assert.DoesNotContain("wrong device", events);
                }
            });
        }
    }
}
