using NorbeRex.SharedResources.Enums;

namespace Configurator.Model
{
    /// <summary>
    /// Parameters of one connected device, kept per device type (a device can be connected by USB and RS-232 at once).
    /// </summary>
    public struct ParamsConnectedDevice
    {
        public DeviceType DeviceId { get; set; }
        public bool Status { get; set; }
        public string AppVersion { get; set; }
        public int BootVersion { get; set; }
        public int BootId { get; set; }

        /// <summary>
        /// Connection the device came by (1 - USB, 2 - RS-232, ...).
        /// </summary>
        public byte Attribute { get; set; }

        /// <summary>
        /// Device has a boot loader and no application.
        /// </summary>
        public bool CleanBoot { get; set; }

        public byte StatusPcnLock { get; set; }
    }
}
