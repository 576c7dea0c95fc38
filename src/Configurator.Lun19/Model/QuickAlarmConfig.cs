/*
 * Byte flags that combine: Enable | QuickArmEnable gives 0x03.
 */
using System;

namespace Configurator.Lun19.Model
{
    [Flags]
    public enum QuickAlarmConfig : byte
    {
        Enable = 0x01,
        QuickArmEnable = 0x02
    }
}
