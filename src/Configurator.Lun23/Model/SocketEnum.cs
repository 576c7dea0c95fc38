/*
 * Single flag; Enable is bit value 1 within a byte.
 */
using System;

namespace NorbeRex.Lun23.Model
{
    [Flags]
    public enum SocketEnum : byte
    {
        Enable = 1,
    }
}
