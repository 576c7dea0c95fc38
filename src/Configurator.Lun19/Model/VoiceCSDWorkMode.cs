/*
 * Byte flags that combine freely, e.g. Enable | Roaming = 0x03.
 */
using System;

namespace Configurator.Lun19.Model
{
    [Flags]
    public enum VoiceCSDWorkMode : byte
    {
        Enable = 0x01,
        Roaming = 0x02,
        CSDWorkType = 0x04
    }
}
