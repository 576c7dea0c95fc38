namespace NorbeRex.SharedResources.Enums
{
    public enum PackageType
    {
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
        PackageDeviceTypeNotFound
    }
}
