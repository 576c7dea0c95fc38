/*
 * Bit flags in one byte, combinable with bitwise OR.
 */
using System;

namespace NorbeRex.Lun23.Model.Enums
{
    [Flags]
    public enum SilentAlarmsOrFaults : byte
    {
        EnablesSilentAlarm = 0x10,
        SilentFaultSignalling = 0x40,
    }
}
