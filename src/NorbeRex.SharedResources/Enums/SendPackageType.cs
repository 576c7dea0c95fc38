/*
 * Lists the commands sent to a device, numbered 0 to 6 in declaration order. Alias names map onto
 * those same values, so several names compare equal.
 */
namespace NorbeRex.SharedResources.Enums
{
    public enum SendPackageType
    {
        SendMasterPass,
        SendReadConfig,
        SendReadKeys,
        SendWriteConfig,
        SendWriteKeys,
        SendGetStatus,
        SenByeAndSaveConfig,

        // Names the package manager and the program use.
        ReadPassword = SendMasterPass,
        /// <summary>
        /// RequestPassword and ReadPassword both equal SendMasterPass (0), so one switch cannot
        /// hold them as separate cases.
        /// </summary>
        RequestPassword = SendMasterPass,
        ReadCurrentConfig = SendReadConfig,
        ReadConfig = SendReadConfig,
        ReadData = SendReadConfig,
        ReadDataForFlash = SendReadKeys,
        ReadKeys = SendReadKeys,
        WriteCurrentConfig = SendWriteConfig,
        WriteConfig = SendWriteConfig,
        WriteData = SendWriteConfig,
        WriteDataForFlash = SendWriteKeys,
        WriteKeys = SendWriteKeys,
        GetStatus = SendGetStatus,
        WriteEnd = SenByeAndSaveConfig
    }
}
