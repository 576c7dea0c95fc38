/*
 * Combinable byte flags: value 1 is Enabled, value 2 is Resolution.
 */
using System;

namespace NorbeRex.Lun11Mod5.Model.Enums
{
    [Flags]
    public enum CameraSettings : byte
    {
        Enabled = 1,
        Resolution = 2
    }
}
