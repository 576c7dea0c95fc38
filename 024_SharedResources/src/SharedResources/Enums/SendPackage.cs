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
        SenByeAndSaveConfig
    }
}
