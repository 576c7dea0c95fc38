/*
 * Fire subsystem settings: three timeouts and one settings byte, marshalled in this order as
 * exactly 4 bytes with no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Пожарная подсистема
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FireConfiguration
    {
        public byte ResetTimeout;
        public byte WaitTimeout;
        public byte WaitForSecondAlarmTimeout;
        public byte FireSettings;   //FireSettings
    }
}
