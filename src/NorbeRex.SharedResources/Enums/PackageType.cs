/*
 * Names the package kinds exchanged with the device; every member after DeviceInfo reuses an
 * earlier numeric value, so several names stand for one value and compare equal.
 */
namespace NorbeRex.SharedResources.Enums
{
    public enum PackageType
    {
        /// <summary>
        /// Members without an initializer count up from the previous value, so these twelve take 0
        /// through 11.
        /// </summary>
        PackageDeviceData,
        PackageDevicePasswordAccept,
        PackageDevicePasswordDeny,
        PackageDeviceReadConfig,
        PackageDeviceReadKeys,
        PackageDeviceWriteConfig,
        PackageDeviceWriteKeys,
        PackageDeviceReadStatus,
        PackageDeviceFinishSession,
        PackageDeviceError,
        PackageDevicePasswordNeed,
        PackageDeviceTypeNotFound,

        // Names the package manager and the servers use.
        DeviceInfo,
        /// <summary>
        /// DeviceInfo follows PackageDeviceTypeNotFound and so equals 12; Connect shares that
        /// value.
        /// </summary>
        Connect = DeviceInfo,
        ReadPasswordAccept = PackageDevicePasswordAccept,
        PasswordAnswerTrue = PackageDevicePasswordAccept,
        ReadPasswordDenied = PackageDevicePasswordDeny,
        PasswordAnswerFalse = PackageDevicePasswordDeny,
        ConfigCurrent = PackageDeviceReadConfig,
        ConfigDataBlock = PackageDeviceReadConfig,
        ConfigFlash = PackageDeviceReadKeys,
        ConfigKeysDataBlock = PackageDeviceReadKeys,
        ConfigCurrentForWrite = PackageDeviceWriteConfig,
        WriteConfigDataBlockResponce = PackageDeviceWriteConfig,
        ConfigFlashForWrite = PackageDeviceWriteKeys,
        WriteConfigKeysDataBlockResponce = PackageDeviceWriteKeys,
        GetStatus = PackageDeviceReadStatus,
        GetStatusResponce = PackageDeviceReadStatus,
        ConfigurationEnded = PackageDeviceFinishSession,
        Disconnect = PackageDeviceFinishSession,
        ComError = PackageDeviceError,
        ErrorData = PackageDeviceError,
        /// <summary>
        /// Unknown takes one more than the last member before it, ErrorData (9), so it is 10, the
        /// same value as PackageDevicePasswordNeed; a switch cannot list both names, and ToString
        /// on 10 may print either.
        /// </summary>
        Unknown,
        None = Unknown
    }
}
