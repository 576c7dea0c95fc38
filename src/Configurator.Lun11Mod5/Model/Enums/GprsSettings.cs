/*
 * Combinable byte flags at bits 0–2: Enable, Roaming and DestinationIP.
 */
using System;

namespace NorbeRex.Lun11Mod5.Model.Enums
{
    [Flags]
    public enum GprsSettings : byte
    {
        Enable = 1,
        Roaming = 2,
        DestinationIP = 4
    }
}
