/*
 * Contract for a device's name, version, boot version and type identifiers, all read-write.
 */
using NorbeRex.SharedResources.Enums;

namespace NorbeRex.SharedResources.Interfaces
{
    public interface IDevice
    {
        string Name { get; set; }

        string Version { get; set; }
        
        int BootVersion { get; set; }
        
        DeviceType ID { get; set; }

        DeviceType RealAppId { get; set; }
        DeviceType RealBootId { get; set; }
    }

}
