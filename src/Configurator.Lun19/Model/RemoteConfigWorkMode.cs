/*
 * A single-bit byte flag. A zero byte means Enable is clear.
 */
using System;

namespace Configurator.Lun19.Model
{
    [Flags]
    public enum RemoteConfigWorkMode : byte
    {
        Enable = 0x01
    }
}
