/*
 * Bit flags stored in one byte; values combine with bitwise OR.
 */
using System;

namespace NorbeRex.SharedResources.Enums
{
    [Flags]
    public enum GPRSSettings : byte
    {
        Enable = 0x01,
        Roaming = 0x02,
        DestinationIP = 0x04                 // 1-static, 0-dynamic
    };
}
