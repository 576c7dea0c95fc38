/*
 * X3 is 0 and X6 is 1 implicitly; Unknown is explicitly 2.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum WifiConnectionOut
    {
        X3,
        
        X6,
        
        Unknown = 2
    }
}
