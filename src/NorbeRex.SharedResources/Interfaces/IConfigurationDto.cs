/*
 * Contract for a configuration block: a byte buffer with a base address, length and type.
 */
using NorbeRex.SharedResources.Enums;

namespace NorbeRex.SharedResources.Interfaces
{
    public interface IConfigurationDto
    {
        int BaseAddress { get; }

        byte[] Buffer { get; set; }

        int Length { get; }

        TypeConfigEnum TypeConfig { get; set; }
    }
}
