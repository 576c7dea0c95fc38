/*
 * Byte flags for a socket, with only bit 0 defined.
 */
using System;

namespace NorbeRex.Lun27C.Model.Enums
{
    [Flags]
    public enum SocketEnum : byte
    {
        Enable = 1,
    }
}
