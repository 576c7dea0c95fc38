/*
 * Carries a raw byte buffer together with its base address and the kind of configuration area it
 * holds, exposed through IConfigurationDto.
 */
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace NorbeRex.SharedResources
{
    public class ConfigurationDto : IConfigurationDto
    {
        public int BaseAddress { get; private set; }

        public byte[] Buffer { get; set; }

        public int Length
        {
            // Reads Buffer directly, so Length throws if Buffer has been set to null.
            get { return Buffer.Length; }
        }

        public TypeConfigEnum TypeConfig { get; set; }


        public ConfigurationDto(byte[] buffer, int baseAddress, TypeConfigEnum typeConfig)
        {
            Buffer = buffer;
            BaseAddress = baseAddress;
            TypeConfig = typeConfig;
        }
    }
}
