/*
 * Byte flags: a sensitivity level can combine with Terminal, e.g. LowSensivity | Terminal = 5.
 */
using System;

namespace NorbeRex.Lun19.Model.Enum
{
    [Flags]
    public enum WlsConfigType : byte
    {
        MinSensivity = 0,
        LowSensivity = 1,
        MaxSensivity = 2,
        Terminal     = 4
    }
}
