/*
 * Lists wireless receiver types with explicit codes 5 through 11, none below 5.
 */
namespace NorbeRex.Lun11M.Model.Enums
{
    public enum WirelesRecieverTypeEnum
    {
        Roiscok = 5,
        R433ViSonic = 6,
        Crow = 7,
        Р433МJablotron = 8,
        AstraRIM = 9,
        Ajax_MRR101 = 10,
        Rielta_RK = 11
    }
}
