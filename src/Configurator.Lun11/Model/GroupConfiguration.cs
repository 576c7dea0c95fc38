using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Конфигурация соединения с пультом
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct GroupConfiguration
    {
        /// <summary>
        /// Битовая маска шлейфов 1 - 256, ON - 1, OFF - 0 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U4)]
        public uint[] ZonesMask;
        /// <summary>
        /// Битовая маска выносов СКС
        /// </summary>
        public ushort ExtendersMask;
        /// <summary>
        /// Битовая маска выносов индикации и управления
        /// </summary>
        public ushort KeyboardsMask;
        /// <summary>
        /// Битовая маска Linda
        /// </summary>
        public uint LindsMask;
        /// <summary>
        /// Битовая маска основных групп
        /// </summary>
        public ushort MasterGroupMask;
        /// <summary>
        /// Битовая маска сирен
        /// </summary>
        public ushort SirenMask;
        /// <summary>
        /// Время задержки на выход
        /// </summary>
        public uint ExitTimeout;
        /// <summary>
        /// Время задержки на вход
        /// </summary>
        public uint EntryTimeout;
        /// <summary>
        /// Зависимости работы группы 
        /// </summary>
        public byte GroupDepended;
        /// <summary>
        /// Показатель, использован ли шлейф с грифом "Тревожная"
        /// </summary>
        public byte Griff;
        /// <summary>
        /// Тип группы (основная или мастер группа)
        /// </summary>
        public byte GroupType;
    }
}
