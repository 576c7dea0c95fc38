/*
 * A packed group record of 21 bytes: two uint words for the zone mask (8 bytes), LindsMask, the
 * exit and entry delays (4 bytes each) and the one-byte enable flag.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Arm group
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupConfiguration
    {
        /// <summary>
        /// The two words together give 64 mask bits, and the array must hold exactly two elements
        /// when the record is marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
        public uint[] ZonesMask;   //маска_шлейфов_группы
        public uint LindsMask;
        public uint ExitTimeout;   //Задержка_выхода
        public uint EntryTimeout;   //Задержка_входа
        public byte enable;   //группа_используется
    }
}
