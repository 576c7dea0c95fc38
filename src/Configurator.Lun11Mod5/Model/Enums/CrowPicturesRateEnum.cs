/*
 * Values are implicit, so Rate0_3 is 0 through Rate5 at 5.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    using System;

    [Flags]
    public enum CrowPicturesRateEnum : int
    {
        Rate0_3,

        Rate0_5,
        
        Rate1,
        
        Rate1_4,
        
        Rate2,
        
        Rate5
    }
}
