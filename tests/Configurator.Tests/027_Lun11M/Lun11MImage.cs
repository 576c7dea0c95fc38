using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11M.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.Tests.Lun11M
{
    /// <summary>
    /// The packing calls Lun11MDeviceViewModel makes in Configurations() and in LoadFromConfigurationDto()
    /// (ProcessingLoadFromConfiguration, then Clone()). The device view model builds a WPF DataTemplate in its
    /// constructor and holds DataTemplate fields, which Mono cannot load.
    /// </summary>
    internal static class Lun11MImage
    {
        public const int MainAddress = 0x0803C000;       // Configurations()[0]
        public const int AdditionalAddress = 0x0803F000; // Configurations()[1]
        public const int FlashEnd = 0x08040000;          // end of the 256-KiB flash

        public static List<IConfigurationDto> Configurations(Lun11MConfigurationProxy proxy)
        {
            return new List<IConfigurationDto>
            {
                new ConfigurationDto(proxy.Configuration.StructToByteArray(), MainAddress, TypeConfigEnum.User),
                new ConfigurationDto(proxy.AdditionalConfiguration.StructToByteArray(), AdditionalAddress, TypeConfigEnum.Additional)
            };
        }

        public static Lun11MConfigurationProxy Load(IEnumerable<IConfigurationDto> configurations)
        {
            var proxy = new Lun11MConfigurationProxy();
            var dtos = configurations.ToList();
            object tempConf = proxy.Configuration;
            dtos[0].Buffer.ByteArrayToStruct(ref tempConf);
            proxy.Configuration = (Lun11MConfiguration)tempConf;
            object tempAddConf = proxy.AdditionalConfiguration;
            dtos[1].Buffer.ByteArrayToStruct(ref tempAddConf);
            proxy.AdditionalConfiguration = (AdditionalLun11Configuration)tempAddConf;
            proxy.Clone();
            return proxy;
        }
    }
}
