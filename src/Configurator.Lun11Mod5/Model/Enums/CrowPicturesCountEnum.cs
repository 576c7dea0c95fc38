/*
 * Values are implicit, so OneShoot is 0 through FiveShoot at 4.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    using System;

    [Flags]
    public enum CrowPicturesCountEnum : int
    {
        OneShoot,
    
        TwoShoot,
        
        ThreeShoot,
        
        FourShoot,
        
        FiveShoot
    }
}
