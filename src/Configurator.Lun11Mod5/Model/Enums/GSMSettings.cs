/*
 * Combinable byte flags at bits 0–3: enable, roaming, modem reboot report, return to main SIM.
 */
using System;

namespace NorbeRex.Lun11Mod5.Model.Enums
{
    [Flags]
    public enum GSMSettings : byte
    {
        Enable = 1,
        Roaming = 2,
        SendModemReboot = 4,
        AutoReturnToMainSim = 8
    }
}
