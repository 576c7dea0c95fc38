/*
 * Byte flags: Enable | EnableRoaming = 0x03, with both bits set.
 */
using System;

namespace Configurator.Lun19.Model
{
    [Flags]
    public enum WorkType : byte
    {
        Enable        = 0x01,
        EnableRoaming = 0x02
    }
}
