/*
 * Holds one wired output in a packed 4-byte layout: a 16-bit group mask, then a type byte and a
 * zone byte.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Wired output
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OutConfiguration
    {
        public ushort GroupMask;
        public byte Type;   //OutType
        public byte Zone;
    }
}
