/*
 * Packs one wired zone as its Line record followed by a group byte and a zone type byte.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Wired zone
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZoneConfiguration
    {
        public Line Line;
        public byte Group;
        public byte ZoneType;   //ZoneType
    }
}
