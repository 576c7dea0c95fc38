namespace NorbeRex.SharedResources.Enums
{
    public enum TypeConfigEnum
    {
        MainConfig,
        UsersConfig,
        FirmWare,
        Journal,
        None
    }
}
