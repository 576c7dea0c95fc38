/*
 * Combinable byte flags at values 4, 8 and 16 (bits 2–4).
 */
using System;

namespace NorbeRex.Lun11Mod5.Model.Enums
{
    [Flags]
    public enum CallSettings : byte
    {
        LineBusy = 4,
        Wait425 = 8,
        DtmfDial = 16
    }
}
