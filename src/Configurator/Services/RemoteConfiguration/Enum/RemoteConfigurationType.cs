/*
 * Members take implicit values from 0 (Read) to 13 (Synchronization), so inserting or reordering
 * one renumbers every later member.
 */
namespace Configurator.Services.RemoteConfiguration.Enum
{
    public enum RemoteConfigurationType
    {
        Read,
        Write,

        ReadKeys,
        WriteKeys,

        InnitConnectReadConfig,
        InnitConnectReadKeys,
        InnitConnectWriteConfig,
        InnitConnectWriteKeys,

        ReadSimParam,
        ReadWithoutPcn,
        WriteWithoutPcn,
        ReadKeysWithoutPcn,
        WriteKeysWithoutPcn,
        Synchronization
    }
}
