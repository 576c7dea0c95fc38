namespace Configurator.Services.RemoteConfiguration.Enum
{
    public enum RemoteConfigurationError
    {
        Success,
        DatabaseException,
        SendTrouble,
        EmptyCommand,
        SharingViolation,
        AddressNotAllowed,
        DeviceNotPresent,
        DeviceArmed,
        DeviceHasAlarms,
        DeviceHasEvents,
        WriteAccepted,
        RemoteConfigDisabled,
        WriteKeysCriticalFail,
        FTPConnectionTrouble,
        GroupArmed,
        CantReadConfigDeviceHasEvents,
        CurrentChannelLan,
        WrongCapatibility,
        WrongDevice,
        RemoteConfigNonSet,
        DeviceAlreadyConfig,
        DeviceArmedRead,
        ErrorWritingToDevice,
        ForbiddenInConfiguration,
        LossCommunicationWithDevice,
        WriteErrUnknownCode,
        Lun25M2_smaller_v29,

        MyErrTest00,
        MyErrTest01,
        MyErrTest02,
        MyErrTest03,
    }
}
