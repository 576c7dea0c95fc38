// Stand-in for physical alarm panels plugged into USB: the HidSharp DeviceList that USBDeviceMonitor polls
// (set as USBDeviceMonitor.Devices instead of DeviceList.Local) and where a test plugs and unplugs panels.
using System.Collections.Generic;
using System.Linq;
using HidSharp;

namespace Stubs.StandInPanel
{
    public class PanelDeviceList : DeviceList
    {
        private readonly List<PanelHidDevice> _devices = new List<PanelHidDevice>();

        public PanelHidDevice Plug(AlarmPanel panel)
        {
            var device = new PanelHidDevice(panel);
            lock (_devices)
                _devices.Add(device);
            RaiseChanged();
            return device;
        }

        public void Unplug(PanelHidDevice device)
        {
            lock (_devices)
                _devices.Remove(device);
            device.Plugged = false;
            RaiseChanged();
        }

        public override IEnumerable<Device> GetAllDevices()
        {
            lock (_devices)
                return _devices.Cast<Device>().ToList();
        }

        public override bool AreDriversBeingInstalled
        {
            get { return false; }
        }
    }
}
