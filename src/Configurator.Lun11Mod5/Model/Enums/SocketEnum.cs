/*
 * A single byte flag; value 1 is Enable.
 */
using System;

namespace NorbeRex.Lun11Mod5.Model.Enums
{
    [Flags]
    public enum SocketEnum : byte
    {
        Enable = 1
    }
}
