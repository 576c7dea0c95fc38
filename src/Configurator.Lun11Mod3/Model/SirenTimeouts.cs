/*
 * Holds siren run times for security and fire alarms as two packed 16-bit values.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Время работы сирены (охрана/пожар)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SirenTimeouts
    {
        /// <summary>
        /// Secure comes first and Fire second, four bytes in total.
        /// </summary>
        public ushort Secure;
        public ushort Fire;
    }
}
