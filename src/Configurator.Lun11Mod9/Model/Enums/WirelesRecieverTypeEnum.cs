namespace NorbeRex.Lun11Mod9.Model.Enums
{
    public enum WirelesRecieverTypeEnum
    {
        /// <summary>
        ///     Не используется
        /// </summary>
        Unused = 0,

        /// <summary>
        ///    ViSonic
        /// </summary>
        ViSonic = 1,

        Ajax = 2,

        /// <summary>
        ///     Протокол А.С.Т.Р.А.
        /// </summary>
        Astra = 3,

        /// <summary>
        ///     Протокол А.С.Т.Р.А. РИМ
        /// </summary>
        AstraRIM = 9,

        Rielta = 4,

        Rielta_RK = 11,

        Rielta_RK_Axsem = 12,
        
        /// <summary>
        ///     Протокол 433 "Роиск"
        /// </summary>
        Roiscok = 5,

        /// <summary>
        ///     Протокол 433 "ViSonic"
        /// </summary>
        R433ViSonic = 6,

        /// <summary>
        ///     Протокол Crow
        /// </summary>
        Crow = 7,

        /// <summary>
        ///     Протокол 433 M Jablotron
        /// </summary>
        Р433МJablotron = 8,
 
        Ajax_MRR101 = 10,

        AstraRimNew = 13,

        ProtectionAndSecurity = 14,

        LunAir = 15,
    }
}
