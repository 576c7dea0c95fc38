using System.Collections.Generic;
using Configurator.Lun19.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.Tests.Lun19
{
    /// <summary>
    /// The packing calls Lun19DeviceViewModel makes in Configurations() and ProcessingLoadFromConfiguration()
    /// (the device view model builds a WPF DataTemplate in its constructor, which Mono cannot load).
    /// </summary>
    internal static class Lun19Image
    {
        /// <summary> Configurations(): the main block and the users block, each at address 0 of its own region. </summary>
        public static List<IConfigurationDto> Configurations(Lun19ConfigurationProxy proxy)
        {
            return new List<IConfigurationDto>
            {
                new ConfigurationDto(proxy.Configuration.StructToByteArray(), 0, TypeConfigEnum.MainConfig),
                new ConfigurationDto(proxy.AdditionalConfiguration.StructToByteArray(), 0, TypeConfigEnum.AddictConfig)
            };
        }

        /// <summary> The unpacking of ProcessingLoadFromConfiguration, then the proxy's Clone() as LoadFromConfigurationDto does. </summary>
        public static Lun19ConfigurationProxy Load(byte[] main, byte[] additional)
        {
            var proxy = new Lun19ConfigurationProxy();
            object config = proxy.Configuration;
            main.ByteArrayToStruct(ref config);
            proxy.Configuration = (Lun19Configuration)config;
            object additionalConfig = proxy.AdditionalConfiguration;
            additional.ByteArrayToStruct(ref additionalConfig);
            proxy.AdditionalConfiguration = (Lun19AdditionalConfiguration)additionalConfig;
            proxy.Clone();
            return proxy;
        }
    }
}
