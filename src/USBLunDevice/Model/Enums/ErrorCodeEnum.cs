/*
 * Names device error conditions 1 to 7; zero, default(ErrorCodeEnum), matches no member.
 */
namespace usbdevice.Model.Enums
{
    public enum ErrorCodeEnum
    {
        SYSTEM_ARMED = 1,
        UNKNOWN_ADDRESS =  2,
        UNKNOWN_COMMAND = 3,
        UNKNOWN_PARAMS = 4,
        CRC_NOT_VALID = 5,
        FILESYSTEM_ERROR = 6,
        ACCES_DENIED = 7
    }
}
