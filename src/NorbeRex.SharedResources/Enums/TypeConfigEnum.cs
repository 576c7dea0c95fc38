/*
 * Names the configuration areas: five base values and many aliases, each of which shares one of
 * the first four values, so aliases compare and switch as the same value.
 */
namespace NorbeRex.SharedResources.Enums
{
    public enum TypeConfigEnum
    {
        /// <summary>
        /// Values count from 0: MainConfig 0, UsersConfig 1, FirmWare 2, Journal 3, None 4.
        /// </summary>
        MainConfig,
        UsersConfig,
        FirmWare,
        Journal,
        None,

        // Names the code uses for the values above.
        Configuration = MainConfig,
        CurrentConfig = MainConfig,
        MainConfiguration = MainConfig,
        Basic = MainConfig,
        Base = MainConfig,
        Config = MainConfig,
        Device = MainConfig,
        DeviceTypeConfig = MainConfig,
        KKM = MainConfig,
        Lun11 = MainConfig,
        Setting = MainConfig,
        Additional = UsersConfig,
        Params = UsersConfig,
        DataForFlash = UsersConfig,
        Passwords = UsersConfig,
        User = UsersConfig,
        UserTypeConfig = UsersConfig,
        UserAccountsConfiguration = UsersConfig,
        AddictConfig = UsersConfig,
        Lun11Additional = UsersConfig,
        ConfigurationGroupPasswords = UsersConfig,
        Firmware = FirmWare,
        OPERATIVE = FirmWare,
        /// <summary>
        /// No alias maps to None, so 4 is reached only by that name.
        /// </summary>
        Registration = Journal
    }
}
