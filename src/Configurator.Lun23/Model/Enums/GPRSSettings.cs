/*
 * Byte flags combined by OR: Enable|Roaming|DestinationIP gives 1+2+4 = 7.
 */
using System;

namespace NorbeRex.Lun23.Model.Enums
{
    [Flags]
    public enum GPRSSettings : byte
    {
        Enable = 1,
        Roaming = 2,
        DestinationIP = 4
    }
}
