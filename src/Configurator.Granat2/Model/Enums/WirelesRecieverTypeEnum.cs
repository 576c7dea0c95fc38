/*
 * Values come from declaration order alone, starting at Unused = 0, so LunAir is 15 and inserting
 * or reordering a member renumbers everything after it.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    public enum WirelesRecieverTypeEnum
    {
        Unused = 0,
        ViSonic,
        Ajax,
        Astra,
        Rielta,
        Roiscok,
        R433ViSonic,
        Crow,
        Р433МJablotron,
        AstraRIM,
        Ajax_MRR101,
        Rielta_RK,    //Приёмник RK
        Rielta_RK_Axsem,    //Приёмник RK с улучшенной защищённостью
        AstraRimNew,
        ProtectionAndSecurity,
        LunAir
    }
}
