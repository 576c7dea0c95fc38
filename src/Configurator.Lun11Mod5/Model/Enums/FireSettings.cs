/*
 * A single byte flag; value 1 sets the DoubleAlarm bit.
 */
using System;

namespace NorbeRex.Lun11Mod5.Model.Enums
{
    [Flags]
    public enum FireSettings : byte
    {
        DoubleAlarm = 1
    }
}
