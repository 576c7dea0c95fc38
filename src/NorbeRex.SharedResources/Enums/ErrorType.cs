namespace NorbeRex.SharedResources.Enums
{
    public enum ErrorType
    {
        ErrorDeviceAlarm,
        ErrorWrongAddress,
        ErrorUnknownCommand,
        ErrorUnknownParameters,

        // Names the package manager uses (an error byte cast to ErrorType).
        DeviceArmed = ErrorDeviceAlarm,
        WrongAddress = ErrorWrongAddress,
        UnknownCommand = ErrorUnknownCommand,
        UnknownParameters = ErrorUnknownParameters
    }
}
