/*
 * Byte-sized flag set whose only defined bit, DoubleAlarm, is 1.
 */
using System;

namespace NorbeRex.Lun23.Model.Enums
{
    [Flags]
    public enum FireSettings : byte
    {
        DoubleAlarm = 1
    }
}
