/*
 * Byte bit flags for GSM options, so Enable|Roaming gives 3.
 */
using System;

namespace NorbeRex.Lun27C.Model.Enums
{
    [Flags]
    public enum GsmSettings : byte
    {
        Enable = 1,
        Roaming = 2,
        SendModemReboot = 4,
        AutoReturnToMainSim = 8
    }
}
