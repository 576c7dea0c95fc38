/*
 * Holds two 16-bit siren durations, secure then fire, packed into four bytes with no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Siren sound durations
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SirenTimeouts
    {
        public ushort Secure;
        public ushort Fire;
    }
}
