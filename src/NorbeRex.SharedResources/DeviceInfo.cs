/*
 * Settable data holder implementing IDeviceInfo, with application and boot identity fields.
 */
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace NorbeRex.SharedResources
{
    public class DeviceInfo : IDeviceInfo
    {
        public DeviceType AppDeviceId { get; set; }

        public string AppVersion { get; set; }

        public int AppConfigurator { get; set; }

        /// <summary>
        /// Returns a copy of the struct; set fields on a local and assign it back.
        /// </summary>
        public DeviceHeader BootParameters { get; set; }

        public byte Locked { get; set; }

        public byte PcnLock { get; set; }


        public DeviceType RealAppId { get; set; }       
        public DeviceType RealBootId { get; set; }
    }
}
