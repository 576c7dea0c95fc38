using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.Model
{
    /// <summary>
    /// The device connected to this computer (USB HID, RS-232, serial port) as the main window sees it.
    /// </summary>
    public class LocalConnectedDevice : IConnectedDevice
    {
        public LocalConnectedDevice(IDeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
                return;
            ID = deviceInfo.AppDeviceId;
            Version = deviceInfo.AppVersion;
            AppConfigurator = deviceInfo.AppConfigurator;
            BootParameters = deviceInfo.BootParameters;
            BootVersion = deviceInfo.BootParameters.BootVersion;
            RealAppId = deviceInfo.RealAppId;
            RealBootId = deviceInfo.RealBootId;
            if (deviceInfo is DeviceInfo info)
            {
                Locked = info.Locked;
                StatusPcnLock = info.PcnLock;
            }
        }

        public string Name { get; set; }
        public string Version { get; set; }
        public int BootVersion { get; set; }
        public DeviceType ID { get; set; }
        public DeviceType RealAppId { get; set; }
        public DeviceType RealBootId { get; set; }
        public bool? Status { get; set; }
        public byte Locked { get; set; }
        public bool WrongDevice { get; set; }
        public bool RemoteDeviceStatus { get; set; }

        /// <summary>
        /// Boot loader parameters read from the device.
        /// </summary>
        public DeviceHeader BootParameters { get; set; }

        /// <summary>
        /// PCN lock state: 0 - none, 0x55 banned, 0xAA locked, 0xBB locked, voice off.
        /// </summary>
        public byte StatusPcnLock { get; set; }

        /// <summary>
        /// Configurator compatibility version the device firmware needs.
        /// </summary>
        public int AppConfigurator { get; set; }
    }
}
