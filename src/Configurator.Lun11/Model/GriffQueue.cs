using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Элемент очереди снятия зон (ведётся прибором, конфигуратор только сохраняет)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GriffQueue
    {
        /// <summary> Зона </summary>
        public byte Zone;
        /// <summary> Группа </summary>
        public byte Group;
    }
}
