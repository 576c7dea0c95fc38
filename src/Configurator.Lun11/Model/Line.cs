using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Информация по линиям
    /// </summary>
       [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Line
    {
        /// <summary>
        /// Тип линии
        /// </summary>
        public byte Type;   // —  тип линии (NL, NO)
        /// <summary>
        /// Трехуровневая характеристика сопротивлений
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U2)]
        public ushort[] Level;   // —  трехуровневая характеристика сопротивлений
        /// <summary>
        /// Порог перехода линии в состояние «Тревога»
        /// </summary>
        public ushort Treshold; // —  порог перехода шлейфа в состояние «Тревога» (ток в мкА)
        /// <summary>
        /// Длительность дребезга контактов
        /// </summary>
        public ushort DebounceValue;   // —  длительность дребезга контактов  (в мс)
        /// <summary>
        /// Длительность режима Вход в норму
        /// </summary>
        public uint ReturnToNormaDebounce;   // — длительность режима «Вход в норму» (в мс)
    }
}
