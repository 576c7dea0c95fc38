/*
 * Four-byte packed pair of 16-bit timings for one special-group zone.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Настройки зоны особой группы
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GrifZonesSettings
    {
        /// <summary>
        /// Each value ranges from 0 to 65535.
        /// </summary>
        public ushort TimeToPush;
        public ushort TimeToBeep;
    }
}
