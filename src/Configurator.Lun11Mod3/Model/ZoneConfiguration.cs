/*
 * Wired zone block: a Line value is inlined first, followed by the group and zone type bytes, with
 * no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Проводная зона
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZoneConfiguration
    {
        public Line Line;
        public byte Group;
        public byte ZoneType;
    }
}
