using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Выход
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OutConfiguration
    {
        /// <summary> Тип выхода (<see cref="OutputType"/>) </summary>
        public byte Type;
        /// <summary> Маска групп </summary>
        public ushort GroupMask;
        /// <summary> Зона (для ретранслятора) </summary>
        public byte Zone;
    }
}
