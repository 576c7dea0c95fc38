using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Проводная зона
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZoneConfiguration
    {
        /// <summary> Тип зоны (младшая тетрада), 0x10 - тихая, 0x40 - подтип </summary>
        public byte ZoneType;
        /// <summary> Группа (с 0) </summary>
        public byte Group;
        /// <summary> Шлейф </summary>
        public Line Line;
    }
}
