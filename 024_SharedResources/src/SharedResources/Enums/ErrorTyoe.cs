namespace NorbeRex.SharedResources.Enums
{
    public enum ErrorType
    {
        ErrorDeviceAlarm,
        ErrorWrongAddress,
        ErrorUnknownCommand,
        ErrorUnknownParameters
    }
}
